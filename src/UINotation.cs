/*
 * Shows a notation text that slides in, stays for a while, slides out the other way and then
 * destroys its own object. SetText sets the text and parent and schedules the whole timeline in
 * one call.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;

/// <summary>
/// プレイの書きと明日を伝えるUI
/// オブジェクトの詳しい設計はプレファブに記載。ここではそプレファブに付いているスクリプトで
/// 表示と消すのを担当する
/// </summary>
public class UINotation : MonoBehaviour {
	private Text m_notationText;
	private float m_horizontalDir = 2;
	public Ease m_easeIn = Ease.OutExpo;
	public Ease m_easeOut = Ease.InExpo;

	/// <summary>
	/// UI表示が終わったら削除する
	/// </summary>
	void EndTween(){
		Destroy (gameObject);
	}

	/// <summary>
	/// プレイに実行後呼ばれるメソッド
	/// </summary>
	/// <param name="notationText">Notation text.</param>
	/// <param name="newParentObj">New parent object.</param>
	/// <param name="delayTime">Delay time.</param>
	public void SetText(string notationText, GameObject newParentObj, float delayTime){
		// UIの表示とアニメーション処理
		m_notationText = transform.GetChild (0).GetComponent<Text>();
		m_notationText.text = notationText;

		// 親のObjectを設定
		transform.SetParent (newParentObj.transform);

		RectTransform rt = GetComponent<RectTransform> ();
		rt.localPosition = Vector3.zero;
		// Zero position and size delta make the rect fill its anchors inside the new parent.
		rt.sizeDelta = Vector2.zero;

		float width = (rt.anchorMax.x - rt.anchorMin.x) * Screen.width;
		// Starts two widths to the right; both tweens are created now.
		rt.anchoredPosition = new Vector2 (width * m_horizontalDir, 0);
		rt.DOAnchorPos(new Vector2 (0, 0), UIConstants.MOVE_NOTION_INTERVAL, false).SetDelay(delayTime).SetEase(m_easeIn);
		// The exit tween waits for the delay, the entry interval and the keep interval, so with
		// delayTime 1 it starts once both intervals have passed after the first second; then it
		// moves two widths left and destroys the object.
		rt.DOAnchorPos (new Vector2 (width * -m_horizontalDir, 0), UIConstants.MOVE_NOTION_INTERVAL, false)
			.SetDelay (delayTime + UIConstants.MOVE_NOTION_INTERVAL + UIConstants.MOVE_NOTION_KEEP_INTERVAL)
			.SetEase (m_easeOut)
			.OnComplete(EndTween);	// ここでUIを削除する
	}
}
