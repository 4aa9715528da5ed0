/*
 * Builds the end scene's ranking from SceneManager's player and opponent data. After the load it
 * sorts everyone by score and adds one row per player from the top down. Rows that tie the top
 * score get a delayed rank icon. Finally it sets m_isTopPlayer and m_isInitialized for
 * SceneManager.CheckAchivement to read.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using DG.Tweening;

public class UIScoreList : MonoBehaviour {
	struct UserInfo{
		public int score;
		public string name;
		public Color color;

		public UserInfo(string name, Color color, int score){
			this.name = name;
			this.color = color;
			this.score = score;
		}
	}

	public GameObject m_scoreObjPrefab;
	public List<GameObject> m_scoreList = new List<GameObject> ();
	public float m_topScore;
	public float m_offset = 0.2f;

	public bool m_isTopPlayer = false;

	public bool m_isInitialized = false;

	// Use this for initialization
	void Start () {
		if (!m_scoreObjPrefab) {
			Debug.LogError ("[UIScoreList] can't find prefab.");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	static int CompareByScore(UserInfo x, UserInfo y){
		// Sorts in descending order by score: with x=-5 and y=-12 the result is -7, so x sorts
		// first.
		return y.score - x.score;
	}

	void OnLevelWasLoaded(){
		if (SceneManager.Instance) {
			List<UserInfo> UserInfoList = new List<UserInfo> ();
			UserInfoList.Add (new UserInfo (SceneManager.Instance.m_playerName,
				SceneManager.Instance.getPlayerColor (),
				SceneManager.Instance.m_playerScore));
			// Reads the opponent lists by index up to OpponentsNum, so each list must hold that
			// many entries, as ChangeScene(Scene.Game) leaves them.
			for (int i = 0; i < SceneManager.Instance.OpponentsNum; i++) {
				UserInfoList.Add (new UserInfo (SceneManager.Instance.m_opponentsName [i],
					SceneManager.Instance.getOpponentsColor (i),
					SceneManager.Instance.m_opponentsScore [i]));
			}
			UserInfoList.Sort(CompareByScore);
			m_topScore = UserInfoList [0].score;

			foreach (var user in UserInfoList) {
				GameObject obj = AddScore (user.name, user.color, user.score);
				// AddScore has already counted this row, so the delays run 0.5, 1.0, 1.5 s and so
				// on, and the rank icon's PlayersNum × 0.5 delay matches the last row; UIMove
				// reads m_delay in its Start, which runs after this.
				obj.GetComponent<UIMove> ().m_delay = m_scoreList.Count * 0.5f;
			}

			m_isInitialized = true;
		}
	}

	GameObject AddScore(string name, Color iconColor, int score){
		GameObject obj = Instantiate (m_scoreObjPrefab);
		obj.name = "Score_" + m_scoreList.Count;
		obj.transform.SetParent (transform);	// この要素の下に置く

		RectTransform rt = obj.GetComponent<RectTransform>();
		// Rows stack downward by m_offset: with 0.2, row 0 spans 0.8–1.0 and row 1 spans 0.6–0.8.
		rt.anchorMin = new Vector2 (0, 1 - (m_scoreList.Count * m_offset) - m_offset);
		rt.anchorMax = new Vector2 (1, 1 - (m_scoreList.Count * m_offset));
		rt.anchoredPosition = Vector2.zero;
		rt.sizeDelta = Vector2.zero;
		// Sets the scale back to one in case reparenting changed it.
		rt.localScale = Vector3.one;

		// Topにはアイコン表示
		if (score == m_topScore) {
			Image rankIcon = obj.transform.FindChild ("RankIcon").GetComponent<Image> ();
			rankIcon.enabled = true;
			rankIcon.color = new Color (rankIcon.color.r, rankIcon.color.g, rankIcon.color.b, 0);
			rankIcon.DOFade (1.0f, 1.0f).SetEase(Ease.OutExpo).SetDelay(SceneManager.Instance.PlayersNum * 0.5f);

			// tにいるプレイヤーがトッパー
			if (!name.Contains ("CPU")) {
				m_isTopPlayer = true;
			}
		}
		// 名前
		Text nameText = obj.transform.FindChild ("PlayerName").GetComponent<Text> ();
		nameText.text = name;
		// アイコン
		Image icon = obj.transform.FindChild ("PlayerIcon").GetComponent<Image> ();
		icon.color = iconColor;
		// スコア
		Text scoreText = obj.transform.FindChild ("PlayerScore").GetComponent<Text> ();
		scoreText.text = score.ToString();

		m_scoreList.Add (obj);

		return obj;
	}
}
