/*
 * Holds the human's hand as a singleton. Cards are parented under this object, kept in a
 * SortedList keyed by card ID, and tweened into a fanned row in ascending ID order whenever the
 * hand changes. Selecting a card raises and enlarges it, shrinks the rest and swaps the touch hint
 * icon for the swipe icon. Lead fires the serialized m_leadEvent, and showMyCards and hideMyCards
 * slide the whole hand up or down by a fixed offset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MyCards : SingletonMonoBehaviour<MyCards> {
    public enum MyCardsState
    {
        Show = 0,   // 表示していて操作可
        Showing,    // 表示遷移中
        Hide,       // 隠している
        Hiding,     // 隠している遷移中
    }

    // キーにIDを使用することで自動ソート
    public SortedList<int, GameObject> m_cardList; // key:ID, value:CardObj
    public GameObject m_selectedCard;
    MyCardsIcon m_touchIcon;
    MyCardsIcon m_swipeIcon;

    [SerializeField]
    public UnityEngine.Events.UnityEvent m_leadEvent;

    public MyCardsState m_state = MyCardsState.Hiding;

    // Use this for initialization
    void Start () {
        // IconTouch and IconSwipe must be siblings of this object.
        m_cardList = new SortedList<int, GameObject>();
        m_touchIcon = transform.parent.FindChild("IconTouch").GetComponent<MyCardsIcon>();
        m_swipeIcon = transform.parent.FindChild("IconSwipe").GetComponent<MyCardsIcon>();
    }

    public void Clear() {
        m_selectedCard = null;
        // Destroys every card object before emptying the list. m_cardList is created in Start, so
        // Clear works only after Start.
        foreach(var c in m_cardList) {
            Destroy(c.Value);
        }
        m_cardList.Clear();
    }

    /*
     関数名 MyCards.AddCard
     説明   MyCardsの配下に指定したカードを追加する
     引数   カードのオブジェクト
     戻り値 なし
    */
    public void AddCard(GameObject cardObj)
    {
        // MyCards配下に親子付け
        cardObj.transform.SetParent(transform);

        // カード取得
        Card card = cardObj.GetComponentInChildren<Card>();

        // 引数のカードをリストに追加
        m_cardList.Add(card.ID, cardObj);

        // カードの情報を手札にする
        card.m_location = Card.CardLocation.InMyCards;

        // カード位置を手札領域画外へ
        card.transform.position = new Vector3(MyCardsConstants.CARD_INIT_OFFSET_X, 0, 0);

        //レイヤーを変更
        card.SetOrderInLayer(2);

        // 手札のカード位置アライメント
        AlignmentCardList();
    }

    /*
     関数名 MyCards.RemoveCard
     説明 MyCardsの配下に指定したカードを削除する
     引数 カードのオブジェクト
     戻り値 カードのID
     */
    public int RemoveCard(GameObject cardObj)
    {
        // Removal is keyed by the card's ID after checking that the object is in the list. A card
        // not in the hand is only logged, yet the hand is still realigned, the selection cleared
        // and the card's sort order reset to 1.
        Card card = cardObj.GetComponentInChildren<Card>();

        // 引数のカードを削除
        if (m_cardList.ContainsValue(cardObj) == true)
        {
            // カードの情報をプレイヤーの特定の位置に変え
            m_cardList.Remove(card.ID);
            card.m_location = Card.CardLocation.InPlayerSet;
        }
        else
        {
            Debug.LogError("[MyCards] no target in myCards.");
        }

        //手札アライメント直してきます
        AlignmentCardList();

        //アライメント要求が来たら選択解除なのでここで伝える
        UnselectInMyCards();

        //レイヤーをもとに戻す
        card.SetOrderInLayer(1);

        // カードのIDを返す
        return card.ID;

    }
    
    /*
     関数名 MyCards.AlignmentCardList
     説明   手札のカードを均等に並べてゆく
     引数   なし
     戻り値 なし
    */
    void AlignmentCardList()
    {
        // Card k (from 0) tweens over 0.5 s to local x = CARD_OFFSET_X + CARD_INTERVAL_X * k, y 0,
        // z = CARD_OFFSET_Z + CARD_INTERVAL_Z * k. startTween and endTween mark it as tweening
        // while it moves.
        int index = 0;
        foreach (var card in m_cardList)
        {
            Transform cardTrans = card.Value.transform;
            cardTrans.DOLocalMove(new Vector3(MyCardsConstants.CARD_OFFSET_X + (MyCardsConstants.CARD_INTERVAL_X * index), 0, MyCardsConstants.CARD_OFFSET_Z + (MyCardsConstants.CARD_INTERVAL_Z * index)), 0.5f)
            .SetEase(Ease.OutCubic)
            .OnStart(() => 
            {
                cardTrans.GetComponent<Card>().startTween();
            })
            .OnComplete(() => 
            {
                cardTrans.GetComponent<Card>().endTween();
            });
            ++index;
        }
    }

    public void Lead() 
    { 
        // Listeners come from the serialized event, not from this class.
        m_leadEvent.Invoke();
    }

    /*
    関数名 MyCards.SelectInMyCards
    説明   Playerクラスから呼ばれる
            手札で使うカードを選択したやつ、押し出すやつ(TouchCardから引数をもらい、Playerから渡される。MyCardsクラスはそのタッチカードに操作する。なんか回りくどい)
    引数   押されたすべてのオブジェクトから最も前に押されているオブジェクト(選択されたカード
    戻り値 なし
    */
    public void SelectInMyCards(GameObject selectedGameobject)
    {
        // Cards are matched by GameObject name, so each card in the hand needs a distinct name.
        // The chosen card rises to local y 1.5 at SELECTED_SCALE, and all others return to the
        // unselected scale and height.
        for (int index = 0; index < this.transform.childCount; ++index)
        {
            Transform child = this.transform.GetChild(index).transform;

            // 選択されたカードが来たときに
            if (child.name == selectedGameobject.name)
            {
                // その要素を浮かす
                child.DOScale(new Vector3(MyCardsConstants.SELECTED_SCALE, MyCardsConstants.SELECTED_SCALE, 1.0f), MyCardsConstants.SELECT_ANIMATION_INTERVAL).SetEase(Ease.OutBack);
                child.DOLocalMoveY(1.5f, MyCardsConstants.SELECT_ANIMATION_INTERVAL).SetEase(Ease.OutBack);
            }
            else
            {
                // それ以外を戻す
                child.DOScale(Vector3.one * MyCardsConstants.UNSELECTED_SCALE, MyCardsConstants.SELECT_ANIMATION_INTERVAL).SetEase(Ease.OutExpo);
                child.DOLocalMoveY(MyCardsConstants.UNSELECTED_OFFSET_Y, MyCardsConstants.SELECT_ANIMATION_INTERVAL).SetEase(Ease.OutExpo);
            }
        }
        m_selectedCard = selectedGameobject;
        m_touchIcon.HideIcon();
        m_swipeIcon.ShowIcon();
    }

    public void UnselectInMyCards(bool touchFromBg = false)
    {
        // Does nothing when no card is selected. The touch hint returns only when the background
        // was touched; RemoveCard passes the default false.
        if (m_selectedCard)
        {
            // 選択中のカードを戻す
            m_selectedCard.transform.DOScale(Vector3.one * MyCardsConstants.UNSELECTED_SCALE, MyCardsConstants.SELECT_ANIMATION_INTERVAL).SetEase(Ease.OutExpo);
            m_selectedCard.transform.DOLocalMoveY(MyCardsConstants.UNSELECTED_OFFSET_Y, MyCardsConstants.SELECT_ANIMATION_INTERVAL).SetEase(Ease.OutExpo);
            m_selectedCard.GetComponent<TouchCard>().m_isSelected = false;
            m_selectedCard = null;
            if (touchFromBg)
            {
                m_touchIcon.ShowIcon();
            }
            m_swipeIcon.HideIcon();
        }
    }

    public void showMyCards()
    {
        // The hand moves relative to its current position, so show and hide must alternate to keep
        // it between the same two spots.
        transform.DOLocalMove(transform.localPosition + (Vector3.up * MyCardsConstants.OFFSET_Y), 0.5f).SetEase(Ease.InOutBack);
        //show touch icon.
        m_touchIcon.ShowIcon();
    }

    public void hideMyCards()
    {
        transform.DOLocalMove(transform.localPosition + (Vector3.down * MyCardsConstants.OFFSET_Y), 0.5f).SetEase(Ease.InOutBack);
        //hide touch icon.
        m_touchIcon.HideIcon();
    }
}
