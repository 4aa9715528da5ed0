/*
 * Runs one match as a state machine that Update polls every frame. m_state picks the step, and
 * callbacks, delayed coroutines and tween checks move it on. In a round the human's touch calls
 * Lead, every CPU leads too, and the lead cards flip face up. They are then laid onto the Layout
 * one by one in ascending card order, and each card's owner gets its points once that card's
 * animation ends. When the smallest lead card is below every queue's last card, its owner first
 * picks a queue to replace. After Constants.INITIAL_CARD_NUM rounds the scores go to the
 * SceneManager and the End scene is requested.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Update acts only in Initialize, WaitLeadCard, OpenCard, WaitOpenCard, Layout and WaitLayout.
    /// In every other state it does nothing and waits for a callback or a delayed coroutine to set
    /// the next state.
    /// </summary>
    public enum PlayState : int
    {
        Initialize = 0,  //初期化直後
        Deal,            //ディール直後
        SelectLeadCard,  //出すカードの選択状態
        WaitLeadCard,    //出すカードが動いているのを待つ（今はDeal直後に使ってない）
        OpenCard,        //カードを公開する
        WaitOpenCard,    //カードが公開されるのを待つ
        SelectQueue,     //マイナス１のカードの時にどのキューの後に配置するか選択
        Layout,          //場札にカードを配置する
        WaitLayout,      //配置が終わるのを待つ(手札の移動が終わるのを待つ)
        Waiting,         //幕間的な時間（カードが動いているわけでもなく、ディール直後でもない）
        GameEnd,         //１０回終了
    }

    /// <summary>
    /// All three are seconds, passed to DelayMethod as WaitForSeconds delays.
    /// </summary>
    private const float m_waitTimeToDealLength = 1.0f;     //ディール直後、待つ時間 
    private const float m_waitTimeToScoreLength = 1.0f;     //スコア表示直後
    private const float m_waitTimeToNextLayout = 0.5f;      //カード移動から次のカード移動までの時間
    public PlayState m_state;                               //現在のプレイ状態
    public Deck m_deck;                                     //デッキ
    public Layout m_layout;                                 //場札
    public Player m_player;
    public List<PlayerCPU> m_playerCpuList = new List<PlayerCPU>();
    public GameObject m_playerCpuPrefab;                    //対戦相手のプレハブ
    public GameObject m_cardObjPrefab;
    public bool m_initialized;
    public bool m_dealed;            //Dealが呼ばれたら
    /// <summary>
    /// Set by Lead when the smallest lead card is lower than every queue's last card. The first
    /// card laid that round then replaces a queue instead of being appended, and LayoutCard clears
    /// the flag.
    /// </summary>
    private bool m_replaceQueue;

    //リード
    public int m_leadNum;
    /// <summary>
    /// Values[i] is the owner of the i-th smallest lead card: 0 is the human and k is
    /// m_playerCpuList[k-1]. SortedList.Add throws on a repeated key.
    /// </summary>
    public SortedList<int, int> m_playerLeadCardsList = new SortedList<int, int>(); //key:カード番号, val:プレイヤー番号, リードによって出されるカード番号とプレイヤー番号、数の関係が逆だがこうしておくことでキーから検索できるようにしておく
    /// <summary>
    /// Holds the lead cards in insertion order (human first, then CPUs). It is used for the flip
    /// and the tween checks, not for the laying order.
    /// </summary>
    public List<Card> m_playerLeadCardsObjList = new List<Card>();

    private int m_SelectQueue = -1;                         //ー１のカードを表示した行
    private int m_minCardId = -1;                           //最小のカード番号、場に並ぶ番号の一番小さいやつがここに入る
    /// <summary>
    /// Indexes m_playerLeadCardsList.Values in ascending card order. It is set to 0 once the flip
    /// ends, advanced by WaitToEndLayout after each card settles, and -1 between rounds.
    /// </summary>
    private int m_nextLayoutCardIndex = -1;                    //次に場札に追加するカード番号(PlayerId) これによって、どのプレイヤーがどのカードをリードしてきたか参照する
    /// <summary>
    /// Holds the points from the last Layout placement until that card's animation ends;
    /// WaitToEndLayout then gives them to the card's owner.
    /// </summary>
    private int m_addPoint;

    public GameObject m_sceneManagerPrefab;
    private SceneManager m_sceneManager;

    //通知
    public GameObject m_frontCanvas;
    public GameObject m_notationPrefab;
    
    /// <summary>
    /// Only logs each missing inspector reference; it assigns nothing.
    /// </summary>
    void Awake()
    {
        if (!m_deck)
            Debug.LogError("[UIGameController] can't find m_deck.");

        if (!m_layout)
            Debug.LogError("[UIGameController] can't find m_layout.");

        if(!m_frontCanvas)
            Debug.LogError("[UIGameController] can't find notationCanvasObj.");

        if(!m_notationPrefab)
            Debug.LogError("[UIGameController] can't find notationPrefab.");

        if(!m_cardObjPrefab)
            Debug.LogError("[UIGameController] can't find cardObjPrefab.");

        if (m_playerCpuPrefab == null)
            Debug.LogError("[UIGameController] can't find playerCpuPrefab.");

        if (m_player == null)
            Debug.LogError("[UIGameController] can't find player.");

        if (!m_sceneManagerPrefab)
            Debug.LogError("[UIGameController] can't find m_sceneManagerPrefab");
    }

    /// <summary>
    /// Start runs before the first Update, so m_sceneManager is set before the Initialize state
    /// calls Init, which reads it. Lead is registered here as the human player's touch callback,
    /// and that callback is how SelectLeadCard is left.
    /// </summary>
    void Start()
    {
        Application.targetFrameRate = 60;

        // プレイヤーのカードがタッチされたときの処理の受付
        m_player.RegisterTouchPlayer(this.Lead);

        // SceneManagerが生成されていない場合
        if (!SingletonMonoBehaviour<SceneManager>.Instance)
        {
            // m_sceneManagerPrefabを元にSceneManagerを生成
            var sceneManagerObj = Instantiate(m_sceneManagerPrefab);
            sceneManagerObj.name = "SceneManager";
            SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene(SceneManager.Scene.Game);
        }

        // 取得
        m_sceneManager = SingletonMonoBehaviour<SceneManager>.Instance;
    }

    void Update()
    {
        // Wait states re-check tweens every frame. Action states change m_state at once, so each
        // runs a single time.
        switch (m_state)
        {
            //初め
            case PlayState.Initialize:
                Init(); //初期化
                // Deal runs m_waitTimeToDealLength seconds after Init, and switching to Deal right
                // away keeps Initialize from running again on the next frame.
                StartCoroutine(DelayMethod(m_waitTimeToDealLength, () =>
                {
                    Deal(); //カード配布
                })); //ディールする前に待つ
                m_state = PlayState.Deal;
                break;

            //dealの動きに入ったらここ
            case PlayState.Deal:
                break;

            //手札選択状態ここ
            case PlayState.SelectLeadCard:
                break;

            // カードが出るの待ち
            case PlayState.WaitLeadCard:
                WaitToEndMovingLeadCard();
                break;

            // カードが公開される瞬間
            case PlayState.OpenCard:
                Open();
                break;
            
            // 公開が終わるのを待つ
            case PlayState.WaitOpenCard:
                WaitToEndOpenCard();
                break;

            // －１をどこに置くか見てるところ
            case PlayState.SelectQueue:
                break;

            // レイアウトへ追加
            case PlayState.Layout:
                CheckLayout();
                break;

            // レイアウトへ追加が終わるのを待つ
            case PlayState.WaitLayout:
                WaitToEndLayout();
                break;

            // ゲーム終了
            case PlayState.GameEnd:
                break;

            case PlayState.Waiting:
                break;
        }
    }

    //ゲーム開始時に呼ぶ（デッキの生成）
    public void Init() {
        // Creates OpponentsNum CPU players under the human player's parent, giving CPU i the index
        // i and its colour. It also hooks every layout queue touch to SelectQueue, and
        // m_initialized then lets Deal proceed.
        m_leadNum = 0;
        m_deck.Initialize(); //デッキの初期化
        m_player.Init("プレイヤー", m_sceneManager.getPlayerColor());
        var playerControllerTrans = m_player.transform.parent;
        for(int i = 0; i < m_sceneManager.OpponentsNum; i++) {
            var playerCpuObj = Instantiate(m_playerCpuPrefab);
            playerCpuObj.transform.SetParent(playerControllerTrans);
            var playerCpu = playerCpuObj.GetComponent<PlayerCPU>();
            playerCpu.Init(i, m_sceneManager.m_difficulty, m_sceneManager.OpponentsNum, m_sceneManager.getOpponentsColor(i));
            m_playerCpuList.Add(playerCpu);
        }

        //レイアウトへのタッチイベント登録
        m_layout.RegisterTouchEvent(m_player, () =>
        {
            SelectQueue();
        });
        m_initialized = true;
    }

    public void Clear() {
        // Undoes Init and Deal. It empties the layout and the hand, destroys each CPU object and
        // resets both flags, so Init and Deal can run again.
        m_layout.Clear();
        m_player.Clear();
        for(int i = 0; i < m_sceneManager.OpponentsNum; i++) {
            m_playerCpuList[i].Clear();
            Destroy(m_playerCpuList[i].gameObject);
        }
        m_playerCpuList.Clear();
        m_initialized = false;
        m_dealed = false;
    }

    //最初にカードを５枚ずつ配って、カードを４つ引いて置く
    public void Deal()
    {
        // A second call, or a call before Init, does nothing.
        if(m_initialized && !m_dealed) {
            m_player.Deal(m_deck, m_cardObjPrefab);

            for (int i = 0; i < m_sceneManager.OpponentsNum; ++i)
            {
                m_playerCpuList[i].Deal(m_deck);
            }

            // 山札から4枚引いてキューに配置
            for (int i = 0; i < Constants.LAYOUT_NUM; ++i)
            {
                // Each seed card starts at x = -20, and AddCard with a queue index animates it
                // into queue i.
                int cardId = m_deck.drawCard();
                GameObject cardObj = Instantiate(m_cardObjPrefab);
                cardObj.transform.position = new Vector3(-20.0f, 0.0f, 0.0f);
                Card card = cardObj.GetComponent<Card>();
                card.Initialize(cardId);
                m_layout.AddCard(i, cardObj);
            }

            m_dealed = true;
            // From here Update idles until the player's touch calls Lead.
            m_state = PlayState.SelectLeadCard;
            m_player.showMyCards();

            //通知
            var notation = Instantiate(m_notationPrefab);
            // A Japanese system language selects Jp and any other selects En, so the LangNum start
            // value is always overwritten.
            var lang = LocalizationData.Lang.LangNum;
            if (Application.systemLanguage == SystemLanguage.Japanese) { lang = LocalizationData.Lang.Jp; }
            else { lang = LocalizationData.Lang.En; }
            var text = LocalizationConstants.GetText(lang, LocalizationConstants.TextLabel.Turn);
            // Round 1 notice; CheckLayout shows later rounds as m_leadNum+1.
            notation.GetComponent<UINotation>().SetText(text+":1", m_frontCanvas, 1.0f);

        }
    }

    /// <summary>
    /// 場札の並び替えをする名前が分かりにくいが、TouchEventとしてレイアウトのタッチを登録しており、
    /// レイアウトがタッチされた場合ここが呼ばれる。ー１カードの並び替え対象キューを選ぶという使い方。
    /// これで、－１カードがどこに配置するか決める。
    /// ここで回収する選択されたキューの要素番号はm_playerに記憶する。Playerはその必要がないのでそちらに記憶する。
    /// </summary>
    public void SelectQueue()
    {
        // A layout touch in any other state only logs an error.
        if (m_state == PlayState.SelectQueue)
        {
            // キュー選択 （たぶんー１のカードがタッチされているときに使う）
            m_SelectQueue = m_player.m_selectQueue;
            // プレイヤーが選択したインデックスを初期化してる
            m_player.m_selectQueue = -1;

            // Layoutへ状態移行
            m_state = PlayState.Layout;

            // レイアウトの背景を消す
            m_layout.CloseCardQueueTouch();

            // 背景カードを消す
            m_player.HideBg();

            m_layout.ShowLine();
        }
        else
        {
            Debug.LogError("[Script]GameController::SelectQueue unexpected state.");
        }
    }

    //もしリードするカードが1ならレイアウトのキューがタッチ可能になる
    public void Lead()
    {
        //リードするカードを取得
        GameObject playerLeadCard = m_player.Lead();
        m_player.m_leadCard = playerLeadCard;

        //リードしたプレイヤーたちのカード配列を生成
        m_playerLeadCardsList.Clear();
        // Both lists are rebuilt each round, with the human entered as owner 0 and CPU i as owner
        // i+1.
        m_playerLeadCardsObjList.Clear();

        //実際にプレイヤーがリードしたカード取得
        Card playerLeadCardObj = m_player.LeadCardObject().GetComponent<Card>();

        //プレイヤーがリードしたカード情報をリストに追加
        m_playerLeadCardsList.Add(playerLeadCardObj.ID, 0);
        m_playerLeadCardsObjList.Add(playerLeadCardObj);

        //対戦相手もカードをリードしてそれを取得する
        for (int i = 0; i < m_sceneManager.OpponentsNum; ++i)
        {
            // Each CPU gets the current layout when choosing its card.
            int leadId = m_playerCpuList[i].Lead(m_cardObjPrefab, m_layout);
            m_playerLeadCardsList.Add(leadId, i+1);
            m_playerLeadCardsObjList.Add(m_playerCpuList[i].LeadCardObject.GetComponent<Card>());
        }

        //リードしたカードの中で最も小さいカード
        m_minCardId = m_playerLeadCardsList.Keys[0];
        // Keys[0] is the smallest lead card. Example: leads 12, 30, 55 and queue last cards 20,
        // 41, 33, 60 give minCardId 20 > 12, so the owner of 12 must replace a queue before
        // anything is laid.
        int minCardId, minQueueId;
        m_layout.GetMinCardId(out minCardId, out minQueueId);
        
        //リードしたカードの中で最も小さいカードが場のカードの中で最も小さいカードより小さかったら置く位置を選択する必要がある
        if(minCardId > m_minCardId)
        {
            m_replaceQueue = true;
        }

        m_state = PlayState.WaitLeadCard;

        m_player.hideMyCards();

        m_layout.ShowLine();
    }

    // Every lead card has finished its tween.
    private bool AreLeadCardsStopped()
    {
        foreach (var card in m_playerLeadCardsObjList)
        {
            if (card.isTween()) return false;
        }
        return true;
    }

    //リードしたカードの移動が終わるのを待つ
    private void WaitToEndMovingLeadCard()
    {
        if (AreLeadCardsStopped())
        {
            m_state = PlayState.OpenCard;
        }
    }

    //捲る動作
    private void Open()
    {
        foreach (var card in m_playerLeadCardsObjList)
        {
            // Multiplying by the current rotation turns the card 180° about its own up axis over
            // 0.5 s. startTween and endTween mark it busy, so WaitToEndOpenCard holds until every
            // flip is done.
            card.transform.DORotate((card.transform.rotation * Quaternion.AngleAxis(180, Vector3.up)).eulerAngles, 0.5f, RotateMode.Fast)
            .SetEase(Ease.InOutQuad)
            .OnStart(() =>
            {
                card.startTween();
            })
            .OnComplete(() =>
            {
                card.endTween();
            });
        }
        m_state = PlayState.WaitOpenCard;
    }

    //カードの公開が終わるのを待つ
    private void WaitToEndOpenCard()
    {
        if (AreLeadCardsStopped())
        {
            // Laying starts with the smallest lead card. Only that card can need a replacement, so
            // only its owner, Values[0], decides whether the human must pick a queue.
            m_nextLayoutCardIndex = 0;
            if (m_replaceQueue && m_playerLeadCardsList.Values[m_nextLayoutCardIndex] == 0)
            {
                //プレイヤーがキューを選択する
                m_state = PlayState.SelectQueue;

                // -1カードに対応したキュー前に背景のカード配置
                m_layout.OpenCardQueueTouch();

                // プレイヤーにベース（背景
                m_player.ShowBg();
            }
            else
            {
                // A CPU-owned or ordinary first card goes to Layout after m_waitTimeToNextLayout
                // seconds.
                StartCoroutine(DelayMethod(m_waitTimeToNextLayout, () =>
                {
                    m_state = PlayState.Layout;
                }));
                //レイアウトで状態待ってるからここじゃあ動かないよ
                m_state = PlayState.Waiting;
            }

        }
    }

    private void WaitToEndLayout()
    {
        // Only the card placed last is checked, and it is found through its owner id in Values.
        int id = m_playerLeadCardsList.Values[m_nextLayoutCardIndex];
        GameObject card = (id == 0) ? m_player.LeadCardObject() : m_playerCpuList[id - 1].LeadCardObject;
        bool bIsAnimating = card.GetComponent<Card>().IsAnimating();
        if (bIsAnimating)
        {
            return;
        }

        int nextPlayerId = m_playerLeadCardsList.Values[m_nextLayoutCardIndex];
        if(nextPlayerId == 0) {
            // Once the animation has ended, the owner receives the points LayoutCard stored.
            m_player.AddPoint(m_addPoint);
        } else {
            m_playerCpuList[nextPlayerId - 1].AddPoint(m_addPoint);
        }
        m_addPoint = 0;

        StartCoroutine(DelayMethod(m_waitTimeToNextLayout, () =>
        {
            m_state = PlayState.Layout;
        }));

        m_state = PlayState.Waiting;

        // Advanced last, so the next Layout step places the next-larger lead card. When the index
        // reaches the card count, CheckLayout ends the round.
        ++m_nextLayoutCardIndex;
    }

    //順番にカードを置く、追加したやつによってスコアが変動
    public void CheckLayout()
    {
        // Each Layout state either places the next card or, once all are placed, closes the round;
        // m_leadNum counts the finished rounds.
        if (m_nextLayoutCardIndex < m_playerLeadCardsObjList.Count)
        {
            LayoutCard();
        }
        else
        {
            ++m_leadNum;
            // When the finished rounds reach Constants.INITIAL_CARD_NUM, GameEnd keeps Update
            // idle. After m_waitTimeToScoreLength seconds the scores are copied and the End scene
            // is requested.
            if (m_leadNum == Constants.INITIAL_CARD_NUM)
            {
                StartCoroutine(DelayMethod(m_waitTimeToScoreLength, () =>
                {
                    //スコア情報の更新
                    m_sceneManager.m_playerScore = m_player.GetScore();
                    for(int i = 0; i < m_sceneManager.OpponentsNum; i++) {
                        m_sceneManager.setOpponentsScore(m_playerCpuList[i].Score, i);
                    }
                    m_sceneManager.ChangeScene(SceneManager.Scene.End);
                }));
                m_state = PlayState.GameEnd;

                //ゲーム終わりの通知
                var notation = Instantiate(m_notationPrefab);
                var lang = LocalizationData.Lang.LangNum;
                if (Application.systemLanguage == SystemLanguage.Japanese) { lang = LocalizationData.Lang.Jp; }
                else { lang = LocalizationData.Lang.En; }
                var text = LocalizationConstants.GetText(lang, LocalizationConstants.TextLabel.GameEnd);
                notation.GetComponent<UINotation>().SetText(text, m_frontCanvas, 0.0f);
            }
            else
            {
                // Resets the per-round state and returns to SelectLeadCard; the next Lead rebuilds
                // m_playerLeadCardsObjList.
                m_nextLayoutCardIndex = -1;
                m_playerLeadCardsList.Clear();
                m_SelectQueue = -1;
                m_player.m_leadCard = null;
                m_state = PlayState.SelectLeadCard;
                m_player.showMyCards();

                //背景を暗くする
                m_layout.ShowLine();

                //ターン通知
                var notation = Instantiate(m_notationPrefab);
                var lang = LocalizationData.Lang.LangNum;
                if (Application.systemLanguage == SystemLanguage.Japanese) { lang = LocalizationData.Lang.Jp; }
                else { lang = LocalizationData.Lang.En; }
                var text = LocalizationConstants.GetText(lang, LocalizationConstants.TextLabel.Turn);
                // m_leadNum already counts this round, so after the first round the notice reads
                // turn 2.
                notation.GetComponent<UINotation>().SetText(text+":"+(m_leadNum+1).ToString(), m_frontCanvas, 0.5f);

            }
        }
    }

    private void LayoutCard()
    {
        // The flag is set only for the first card laid in a replacement round. That card replaces
        // the queue chosen by the human in SelectQueue or by the CPU's own SelectQueue, and the
        // flag is then cleared so the rest are appended.
        if (m_replaceQueue)
        {
            if (m_playerLeadCardsList.Values[m_nextLayoutCardIndex] == 0)
            {
                //プレイヤー選択
                var playerLeadCardObj = m_player.LeadCardObject();
                m_addPoint = m_layout.ReplaceCardQueue(m_SelectQueue, playerLeadCardObj, m_player.transform.position);
            }
            else
            {        //その他
                int id = m_playerLeadCardsList.Values[m_nextLayoutCardIndex]-1;
                var playerCpuLeadCardObj = m_playerCpuList[id].LeadCardObject;
                m_SelectQueue = m_playerCpuList[id].SelectQueue(m_layout);
                m_addPoint = m_layout.ReplaceCardQueue(m_SelectQueue, playerCpuLeadCardObj, m_playerCpuList[id].transform.position);
            }
            m_replaceQueue = false;
        }
        else
        {
            int id = m_playerLeadCardsList.Values[m_nextLayoutCardIndex];
            if (id == 0)
            {
                var playerLeadCardObj = m_player.LeadCardObject();
                // AddCard picks the queue itself and reports the points through m_addPoint.
                m_layout.AddCard(playerLeadCardObj, m_player.transform.position, out m_addPoint);
            }
            else
            {
                int playerCpuId = id - 1;
                var playerCpuLeadCardObj = m_playerCpuList[playerCpuId].LeadCardObject;
                m_layout.AddCard(playerCpuLeadCardObj, m_playerCpuList[playerCpuId].transform.position, out m_addPoint);
            }
        }
        // WaitToEndLayout then waits for this card's animation before scoring.
        m_state = PlayState.WaitLayout;
    }


    //waitTime秒だけ待ってactionを実行する
    IEnumerator DelayMethod(float waitTime, System.Action action)
    {
        // Runs action once after waitTime seconds of scaled time. Callers set a holding state in
        // the same frame, so Update does not repeat the step meanwhile.
        yield return new WaitForSeconds(waitTime);
        action();
    }
}
