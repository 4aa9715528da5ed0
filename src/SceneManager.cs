/*
 * Persistent singleton that holds the match setup and moves between the title, game and end
 * scenes. ChangeScene records the target in m_scene, draws fresh opponents when a game starts, and
 * hands the load to the FadeManager. After each load, OnLevelWasLoaded reads m_scene to wire that
 * scene's buttons, and on the end scene it waits before checking achievements against the
 * UIScoreList. Other scripts read the player and opponent data through Instance, and the cleared
 * count and play speed persist in PlayerPrefs. Achievement reports and the achievements UI go
 * through Unity's Social API, which Awake points at Google Play Games.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityEngine.Advertisements;

[RequireComponent(typeof(FadeManager))]
public class SceneManager : SingletonMonoBehaviour<SceneManager>{
	/// <summary>
	/// ChangeScene passes these integer values to the fade manager as the level to load, so Title,
	/// Game and End are 0, 1 and 2; SceneNum only counts them.
	/// </summary>
	public enum Scene{
		Title = 0,
		Game,
		End,

		SceneNum,
	}
	/// <summary>
	/// PlayerColorNum (6) counts the colors, and getColor has no case for it, so it gives white.
	/// </summary>
	public enum PlayerColor{
		Blue = 0,
		Green,
		Pink,
		Red,
		Yellow,
		Purple,

		PlayerColorNum
	};
	public Scene m_scene = Scene.Title;
	public PlayerColor m_playerColor = PlayerColor.Blue;
	public string m_playerName = "プレイヤー";
	public int m_playerScore = 0;
	/// <summary>
	/// PlayersNum adds one for the local player; the opponent lists are rebuilt to this length only
	/// by ChangeScene(Scene.Game).
	/// </summary>
	private int m_opponentsNum = 3;
	public int OpponentsNum{
		get{return m_opponentsNum;}
		set{m_opponentsNum = value;}
	}
	public int PlayersNum {
		get{ return m_opponentsNum + 1; }
	}
	public int m_difficulty = 1;
	/// <summary>
	/// These three lists run in parallel, indexed by opponent; UIScoreList reads them by index up
	/// to OpponentsNum.
	/// </summary>
	public List<string> m_opponentsName = new List<string>();
	public List<int> m_opponentsScore = new List<int>();
	public List<PlayerColor> m_opponentsColor = new List<PlayerColor>();

	private FadeManager m_fadeManager;
	/// <summary>
	/// Clear count. For Achievement Method
	/// </summary>
	public int m_clearedCount = 0;
	/// <summary>
	/// PlayerPrefs key for m_clearedCount, read in Awake and written each time a win is counted.
	/// </summary>
	private string m_clearedCountMsg = "ClearedCount";

	public float m_playSpeed = 1;
	/// <summary>
	/// PlayerPrefs key for m_playSpeed, read here with 1 as the default.
	/// </summary>
	public string m_playSpeedMsg = "PlaySpeed";

	void Awake () {
		// A second SceneManager, made when a scene that holds one is loaded again, destroys itself here.
		if (!CheckInstance ()) return;

		m_fadeManager = GetComponent<FadeManager> ();
		// Keeps this object, and so all match state, alive across scene loads.
		DontDestroyOnLoad (this);

		m_clearedCount = PlayerPrefs.GetInt (m_clearedCountMsg, 0);
		m_playSpeed = PlayerPrefs.GetFloat (m_playSpeedMsg, 1);

		// OnLevelWasLoaded does not run for the scene the app starts in, so the title buttons are
		// wired here as well; each path must exist, or the chained GetComponent call throws.
		Button startBtn = GameObject.Find ("Canvas/Config1/Start").GetComponent<Button> ();
		startBtn.onClick.AddListener (() => {
			ChangeScene(Scene.Game);
		});
		Button advertiseBtn = GameObject.Find ("Canvas/Config1/Advertise").GetComponent<Button> ();
		advertiseBtn.onClick.AddListener (() => {
			ShowUnityAds();
		});
		Button achivementBtn = GameObject.Find ("Canvas/Config1/Achivement").GetComponent<Button> ();
		achivementBtn.onClick.AddListener (() => {
			ShowAchivement();
		});

		// GooglePlayGamesの実装
		GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder ().Build ();
		// Activate the Google Play Games platform
		GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
		// Once Activate runs, Play Games is the active Social platform, so every later Social call
		// in this class goes to it.
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
		GooglePlayGames.PlayGamesPlatform.Activate ();
	}
	void Start(){
		// Runs after Awake has activated Play Games; the result is only logged, and achievement
		// reports are made later whether or not sign-in succeeded.
		Social.localUser.Authenticate (success => {
			Debug.Log ("login:" + success);
		});
	}

	/// <summary>
	/// sceneが更新されたときに、呼び出される
	/// </summary>
	void OnLevelWasLoaded() {
		// m_scene was set by ChangeScene before the load, so it names the scene just loaded; its
		// buttons are new objects, so listeners are added on every load, and the Game scene needs
		// nothing here.
		switch (m_scene) {
		case Scene.Title:
			// titleのbtn
			Button startBtn = GameObject.Find ("Canvas/Config1/Start").GetComponent<Button> ();
			startBtn.onClick.AddListener (() => {
				ChangeScene (Scene.Game);
			});
			Button advertiseBtn = GameObject.Find ("Canvas/Config1/Advertise").GetComponent<Button> ();
			advertiseBtn.onClick.AddListener (() => {
				ShowUnityAds();
			});
			Button achivementBtn = GameObject.Find ("Canvas/Config1/Achivement").GetComponent<Button>();
			achivementBtn.onClick.AddListener (() => {
				ShowAchivement();
			});
			break;
		case Scene.End:
			Button backTitleBtn = GameObject.Find ("Canvas/BackTitle").GetComponent<Button> ();
			backTitleBtn.onClick.AddListener (() => {
				ChangeScene (Scene.Title);
			});
			Button reStartBtn = GameObject.Find ("Canvas/ReStart").GetComponent<Button> ();
			reStartBtn.onClick.AddListener (() => {
				ChangeScene (Scene.Game);
			});

			// resultが表示出来ていることを確認しててから
			StartCoroutine(DelayMethod(SceneConstants.CHECK_ACHIVEMENT_DELAY_TIME, () => {
				CheckAchivement();
			}));
			break;
		}
	}

	/// <summary>
	/// SceneManagerの主要関数
	/// </summary>
	/// <param name="newScene">New scene.</param>
	public void ChangeScene(Scene newScene){
		// Only entering Game draws new opponents; Title and End keep the last match's lists, so
		// the end scene can still rank them.
		switch (newScene) {
		case Scene.Title:
			break;
		case Scene.Game:
			// 対戦相手の色と名前を決める
			m_opponentsColor = GetOpponentsColorList();
			m_opponentsName = GetOpponentsNameList();
			m_opponentsScore = GetOpponentsScoreList();
			break;
		case Scene.End:
			break;
		}

		// m_scene must be set before the load starts, because OnLevelWasLoaded switches on it.
		m_scene = newScene;
		m_fadeManager.LoadLevel ((int)newScene, SceneConstants.FADE_INTERVAL);
	}

	/// <summary>
	/// 対戦相手のカードの色リストを返す
	/// 後々に色を決めれるように
	/// </summary>
	/// <returns>The color list.</returns>
	public List<PlayerColor> GetOpponentsColorList(){
		if (m_opponentsNum >= 6) {
			Debug.LogError ("[SceneManager] opponentsNum is over.");
		}
		// 返すリスト
		List<PlayerColor> opponentsColorList = new List<PlayerColor> ();

		// 全てのリスト。NumOfColor分
		List<PlayerColor> colorList = new List<PlayerColor>();
		// Walks color indices upward, skipping the player's color, until the list holds
		// PlayerColorNum entries; with the player on Green it starts Blue, Pink, Red, Yellow,
		// Purple.
		for (int colorIndex = 0; colorList.Count < (int)PlayerColor.PlayerColorNum; colorIndex++) {
			if (colorIndex != (int)m_playerColor) {
				colorList.Add ((PlayerColor)colorIndex);
			}
		}

		// 残りのリストをランダムに入れる
		for (int opponentsIndex = 0; opponentsIndex < m_opponentsNum; opponentsIndex++) {
			int NumOfList = (int)PlayerColor.PlayerColorNum - opponentsIndex - 1;		// -1は自分の
			// Random.Range with ints excludes its upper bound, so with 3 opponents the draws use
			// bounds 5, 4 and 3; each pick is removed, so no color repeats.
			int colorIndex = UnityEngine.Random.Range (0, NumOfList);
			opponentsColorList.Add (colorList [colorIndex]);
			colorList.RemoveAt (colorIndex);
		}
		return opponentsColorList;
	}

	/// <summary>
	/// 対戦相手のリストを返す
	/// 今は自動的に「CPU1～」と決める。
	/// </summary>
	/// <returns>The opponents name list.</returns>
	List<string> GetOpponentsNameList(){
		List<string> opponentsNameList = new List<string> ();
		// Names run CPU1 to CPUn, and UIScoreList treats any name containing CPU as an opponent
		// when it decides whether the player ranked top.
		for (int i = 1; i < m_opponentsNum + 1; i++) {
			opponentsNameList.Add ("CPU" + i);
		}
		return opponentsNameList;
	}
	/// <summary>
	/// 対戦相手のスコアリストを返す
	/// 今は自動的に初期の0をスコア
	/// </summary>
	/// <returns>The opponents score list.</returns>
	List<int> GetOpponentsScoreList(){
		List<int> opponentsScoreList = new List<int> ();
		// Gives one zero per opponent, so the list length matches m_opponentsNum.
		for (int i = 1; i < m_opponentsNum + 1; i++) {
			opponentsScoreList.Add (0);
		}
		return opponentsScoreList;
	}

	/// <summary>
	/// 対戦相手のスコアを受け取ってメンバーに設定する
	/// </summary>
	/// <param name="score">Score.</param>
	/// <param name="opponentsIndex">Opponents index.</param>
	public void setOpponentsScore(int score, int opponentsIndex){
		// Indices at or above the opponent count are ignored.
		if (m_opponentsNum > opponentsIndex) {
			m_opponentsScore [opponentsIndex] = score;
		}
	}

	/// <summary>
	/// カードのカラーを返す
	/// </summary>
	/// <returns>The color.</returns>
	public static Color getColor(PlayerColor color){
		// Each channel is a 0–255 value scaled to 0–1, so Blue is (51, 132, 245)/255; a value with
		// no case, such as PlayerColorNum, gives white.
		switch (color) {
		case PlayerColor.Blue:
			return new Color (51 / 255f, 132 / 255f, 245 / 255f);
		case PlayerColor.Green:
			return new Color (51 / 255f, 245 / 255f, 104 / 255f);
		case PlayerColor.Pink:
			return new Color (245 / 255f, 51 / 255f, 158 / 255f);
		case PlayerColor.Red:
			return new Color (245 / 255f, 51 / 255f, 51 / 255f);
		case PlayerColor.Yellow:
			return new Color (245 / 255f, 194 / 255f, 51 / 255f);
		case PlayerColor.Purple:
			return new Color (145 / 255f, 51 / 255f, 245 / 255f);
		}
		return Color.white;
	}
	/// <summary>
	/// User定義のカラー
	/// </summary>
	/// <returns>The player color.</returns>
	public Color getPlayerColor(){
		return getColor (m_playerColor);
	}
	/// <summary>
	/// 対戦者のカラー
	/// </summary>
	/// <returns>The opponents color.</returns>
	/// <param name="opponentsIndex">Opponents index.</param>
	public Color getOpponentsColor(int opponentsIndex){
		// An index at or above the opponent count gives white without reading the list.
		if (opponentsIndex < m_opponentsNum) {
			return getColor (m_opponentsColor [opponentsIndex]);
		}
		return Color.white;
	}
		
	public void ShowUnityAds()
	{
		// When no ad is ready, nothing is shown and no callback runs; only a fully watched ad
		// reports the watch-ad achievement, and skipped or failed ads report nothing.
		if (Advertisement.IsReady()) {
			ShowOptions options = new ShowOptions ();
			options.resultCallback = result => {
				switch (result) {
				case ShowResult.Finished:
					Social.ReportProgress("YOUR_ACHIEVEMENT_ID_WATCH_AD", 100.0, success => {});
					break;
				case ShowResult.Skipped:
					break;
				case ShowResult.Failed:
					break;
				}
			};
			Advertisement.Show(null, options);
		}
	}

	/// <summary>
	/// 指定した時間ごとに呼ぶ時に。ただのCoroutineではすぐに処理されてしまう
	/// </summary>
	/// <returns>The method.</returns>
	IEnumerator  DelayMethod(float waitTime, System.Action action){
		// WaitForSeconds counts scaled time, so the action runs after waitTime seconds of game
		// time and stays paused while Time.timeScale is 0.
		yield return new WaitForSeconds (waitTime);
		action ();
	}
	/// <summary>
	/// アチーブメントを表示する
	/// </summary>
	public void ShowAchivement(){
		Social.ShowAchievementsUI ();
	}
	public void CheckAchivement(){
		// Expects the end scene's score list at this path, already filled in by its own
		// OnLevelWasLoaded.
		UIScoreList scorelist = GameObject.Find ("Canvas/ScoreList").GetComponent<UIScoreList>();
		if (!scorelist) {
			Debug.LogError ("no scorelist.");
		}
		if (scorelist.m_isInitialized) {
			// Reported after every finished match, whatever the rank, once the list is
			// initialized.
			Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_CLEARED_FIRST", 100.0, success => {});
			// 1位のプレイヤーだったら
			if (scorelist.m_isTopPlayer) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_WINNING_THE_GAME", 100.0, success => {});
				// Difficulties 1, 2 and 3 each have their own win achievement; any other value
				// reports none.
				switch (m_difficulty) {
				case 1:
					Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_WINNING_THE_EASY_GAME", 100.0, success => {});
					break;
				case 2:
					Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_WINNING_THE_NORMAL_GAME", 100.0, success => {});
					break;
				case 3:
					Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_WINNING_THE_HARD_GAME", 100.0, success => {});
					break;
				}
				// The count rises only on wins and is saved at once, so it survives restarts.
				m_clearedCount++;
				PlayerPrefs.SetInt (m_clearedCountMsg, m_clearedCount);
				PlayerPrefs.Save ();
				// From the tenth win on, for example a saved 9 becoming 10, the ten-clear
				// achievement is reported again after every win.
				if (m_clearedCount > 9) {
					Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_CLEARED_10_TIMES", 100.0, success => {});
				}
			}
		}
	}

}
