/*
 * Represents the human player. Start finds the MyCards hand and the TouchBg background among the
 * children, Init creates and names the score UI under the back canvas, and Deal fills the hand
 * with card objects drawn from the deck. Lead takes the card selected in MyCards out of the hand,
 * animates it flipping onto the player's own position and returns it. The score lives on the UI
 * object, so Init must run before AddPoint, GetScore or Clear.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Player : MonoBehaviour
{
    bool m_initialized = false;
    MyCards m_myCards;

    public GameObject m_uiPlayerPrefab;
    UIPlayer m_uiPlayer;
    TouchBg m_touchBg;
    public GameObject m_leadCard;

    public int m_selectQueue = -1;

    #region MonoBehaviour

    void Start()
    {
        // m_myCards and m_touchBg are only set here, so Deal, Lead and the show and hide calls
        // need Start to have run first.
        m_myCards = this.transform.GetComponentInChildren<MyCards>();
        if (!m_myCards)
        {
            Debug.LogError("[Player] can't find m_myCards.");
        }

        m_touchBg = this.transform.GetComponentInChildren<TouchBg>();
        if (!m_touchBg)
        {
            Debug.LogError("[Player] can't find touchBg");
        }
        
    }

    #endregion MonoBehaviour

    public void Init(string name, Color iconColor)
    {
        m_uiPlayer = Instantiate(m_uiPlayerPrefab).GetComponent<UIPlayer>();
        RectTransform recUiPlayer = m_uiPlayer.GetComponent<RectTransform>();
        // Both canvases are found by name, so a missing "bCanvas/Player" or "fCanvas" object makes
        // Init throw.
        RectTransform recPlayer = GameObject.Find("bCanvas/Player").GetComponent<RectTransform>();
        recUiPlayer.SetParent(recPlayer);
        recUiPlayer.localScale = Vector3.one;
        this.gameObject.name = "You";
        m_uiPlayer.name = "You";
        m_uiPlayer.m_id = 0;
        m_uiPlayer.m_name = name;
        m_uiPlayer.m_frontCanvas = GameObject.Find("fCanvas").GetComponent<Canvas>();
        m_uiPlayer.Init(iconColor);
        m_initialized = true;
    }

    void ClearMyCards()
    {
        // This only logs. The hand is still cleared.
        if (!m_initialized)
        {
            Debug.LogError("[Player] not initialized.");
        }

        m_myCards.Clear();
    }

    public void Clear()
    {
        ClearMyCards();
        // Destroying the UI object ends the score, so Init has to run again before scoring
        // resumes.
        Destroy(m_uiPlayer.gameObject);
        m_initialized = false;
    }

    public bool Deal(Deck deck, GameObject cardObjPrefab)
    {
        // Dealing first empties the hand, so a second Deal replaces the cards rather than adding
        // to them.
        ClearMyCards();

        for (int i = 0; i < Constants.INITIAL_CARD_NUM; i++)
        {
            int cardId = deck.drawCard();

            GameObject cardObj = Instantiate(cardObjPrefab);
            Card card = cardObj.GetComponent<Card>();
            card.Initialize(cardId);
            m_myCards.AddCard(cardObj);
        }
        return true;
    }

    public GameObject Lead()
    {
        GameObject cardObj = m_myCards.m_selectedCard;
        if (!cardObj)
        {
            Debug.LogError("[Player] not selected card.");
            return null;
        }

        // The card leaves the hand before it is reparented to the player.
        m_myCards.RemoveCard(cardObj);

        cardObj.transform.SetParent(this.transform);
        cardObj.transform.position += new Vector3(0f, 0f, PlayerConstants.CARD_OFFSET_Z);
        cardObj.transform.DOMove(this.transform.position, PlayerConstants.ANIMATION_INTERVAL).SetEase(Ease.InOutCubic);

        // Right-multiplying turns the card 180 degrees about its own up axis, showing its other
        // face. RotateMode.Fast takes the shortest route there.
        Quaternion invRot = cardObj.transform.rotation * Quaternion.AngleAxis(180f, Vector3.up);
        cardObj.transform.DORotate(invRot.eulerAngles, PlayerConstants.ANIMATION_INTERVAL, RotateMode.Fast).SetEase(Ease.InOutCubic);

        // startTween and endTween bracket the scale tween, which runs as long as the move and the
        // rotation.
        cardObj.transform.DOScale(new Vector3(PlayerConstants.SCALE, PlayerConstants.SCALE, 1.0f), PlayerConstants.ANIMATION_INTERVAL).SetEase(Ease.InOutCubic).OnStart(() => {
            cardObj.GetComponent<Card>().startTween();
        }).OnComplete(()=>{
            cardObj.GetComponent<Card>().endTween();
        });

        return cardObj ;
    }

    public GameObject LeadCardObject()
    {
        return m_leadCard;
    }

    public void AddPoint(int point)
    {
        // The 2 is the period handed to the UI for the points display.
        m_uiPlayer.AddPoint(point, 2f);
    }

    public int GetScore()
    {
        return m_uiPlayer.m_score;
    }

    public void RegisterTouchPlayer(UnityEngine.Events.UnityAction callback)
    {
        // Each call adds another listener, so registering the same callback twice runs it twice on
        // each lead.
        m_myCards.m_leadEvent.AddListener(callback);
    }

    public void showMyCards()
    {
        this.m_myCards.showMyCards();
        this.m_touchBg.showBg();
    }

    public void hideMyCards()
    {
        this.m_myCards.hideMyCards();
        this.m_touchBg.hideBg();
    }

    public void ShowBg()
    {
        this.m_touchBg.showBg();
    }

    public void HideBg()
    {
        this.m_touchBg.hideBg();
    }
}
