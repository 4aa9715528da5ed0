/*
 * Shows one player's score beside an icon. Update redraws the score text and its color every
 * frame, and AddPoint takes points off the score, spawns a floating label and shakes the icon and
 * score.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIPlayer : MonoBehaviour {
	public int m_id;
	public string m_name = "Player0";

	public int m_score;
	private Text m_scoreText;
	private Image m_icon;

	public Canvas m_frontCanvas;
	public GameObject m_uiAddedScorePrefab;

	void Start () {
		m_scoreText = transform.FindChild ("Score").GetComponent<Text>();
		m_icon = transform.FindChild ("Image").GetComponent<Image>();
	}

	public void Init(Color iconColor){
		// Looks up the image itself, so Init works even before Start has cached m_icon.
		Image icon = transform.FindChild ("Image").GetComponent<Image>();
		icon.color = iconColor;
	}

	void Update () {
		m_scoreText.text = m_score.ToString();
		// Red rises and green and blue fall as the score drops, so score 0 gives (123,183,183)/255
		// and score -20 gives (143,123,123)/255; each channel is clamped to 0–1.
		m_scoreText.color = new Color (Mathf.Clamp ((123 - m_score) / 255f, 0, 1),
										Mathf.Clamp ((183 + m_score * 3) / 255f, 0, 1),
										Mathf.Clamp ((183 + m_score * 3) / 255f, 0, 1)) ;
	}

	/// <summary>
	/// ポイントを加算する
	/// </summary>
	/// <param name="point">Point.</param>
	/// <param name="period">Period.</param>
	public void AddPoint(int point, float period){
		// Zero or negative points do nothing; positive points are subtracted from the score.
		if (point > 0) {
			m_score -= point;

			// 減点をプレイヤーUIの横にperiodの間表示する
			GameObject addedScore = Instantiate (m_uiAddedScorePrefab);
			addedScore.transform.SetParent (m_frontCanvas.transform);
			// The label sits on the front canvas at this player's world position and gets the
			// points and the display period.
			addedScore.transform.position = transform.position;
			addedScore.GetComponent<UIAddScore> ().AddScore (point, period);

			RectTransform iconTrans = m_icon.GetComponent<RectTransform> ();
			iconTrans.DOShakeAnchorPos (
				UIConstants.PLAYER_SHAKE_INTERVAL,
				new Vector2 (UIConstants.PLAYER_SHAKE_STRENGTH, UIConstants.PLAYER_SHAKE_STRENGTH), // 振動幅
				10,					// 振動回数
				90					// 振動方向:90で縦揺れ
			);

			RectTransform scoreTrans = m_scoreText.GetComponent<RectTransform> ();
			scoreTrans.DOShakeAnchorPos (
				UIConstants.PLAYER_SHAKE_INTERVAL,
				new Vector2 (UIConstants.PLAYER_SHAKE_STRENGTH, UIConstants.PLAYER_SHAKE_STRENGTH), // 振動幅
				10,					// 振動回数
				90					// 振動方向:90で縦揺れ
			);
		}
	}
}
