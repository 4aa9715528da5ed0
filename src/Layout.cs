/*
 * Owns the row of Constants.LAYOUT_NUM card queues that cards are laid onto. It builds the queues
 * in Start and finds where a card fits by comparing it with each queue's last card id. Placement,
 * replacement, touch registration and highlight calls are passed on to every CardQueue. A card
 * fits the queue whose last card is the largest one still below it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Layout : MonoBehaviour
{

    public GameObject m_cardQueuePrefab;
    private MyCardsIcon m_selectQueueIcon;

    public List<CardQueue> m_cardQueues = new List<CardQueue>();

    // Use this for initialization
    void Start()
    {
        if (!m_cardQueuePrefab)
            Debug.LogError("[Layout] cant find cardQueuePrefab.");

        // Queue i sits at offset + interval * i on both axes, so the row steps diagonally when
        // both intervals are non-zero.
        for (int i = 0; i < Constants.LAYOUT_NUM; ++i)
        {
            var cardQueueObj = Instantiate(m_cardQueuePrefab);
            cardQueueObj.name = "CardQueue" + i.ToString();
            cardQueueObj.transform.SetParent(transform);
            cardQueueObj.transform.localPosition = new Vector3(LayoutConstants.OFFSET_HORIZONTAL+LayoutConstants.INTERVAL_HORIZONTAL*i, LayoutConstants.OFFSET_VERTICAL + LayoutConstants.INTERVAL_VERTICAL*i, 0.0f);
            cardQueueObj.transform.localScale = Vector3.one;
            m_cardQueues.Add(cardQueueObj.GetComponent<CardQueue>());
        }
        m_selectQueueIcon = transform.FindChild("IconSelectQueue").GetComponent<MyCardsIcon>();
    }

    public void Clear() {
        for(int i = 0; i < Constants.LAYOUT_NUM; i++) {
            m_cardQueues[i].DeleteAllCards();
            m_cardQueues[i].UnregisterTouchEvent();
        }
    }

    public void GetMinCardId(out int minCardId, out int minQueueId)
    {
        // Starts from CARD_NUM as an upper bound and keeps the smallest last-card id over all
        // queues. minQueueId stays -1 if no queue's last card is below CARD_NUM.
        minCardId = Constants.CARD_NUM;
        minQueueId = -1;
        for (int i=0; i< Constants.LAYOUT_NUM; ++i)
        {
            int id = m_cardQueues[i].GetLastCardId();
            if (minCardId > id)
            {
                minCardId = id;
                minQueueId = i;
            }
        }
    }

    //どのキューに追加すべきかを返す
    //戻り値はどこのキューに挿入すべきか
    /*
    関数名 GetQueueIndexToAdd
    説明 指定カードと、各キューを比べて差分が最も小さくなるキューの添え字を返す
    引数 指定カード
    戻り値 どのキューに置くべきか

    カードと各キューを比較して
    差分が最小になるキューの添え字を返す
    */
    private int GetQueueIndexToAdd(GameObject cardObj)
    {
        int minDiff = Constants.CARD_NUM;      //差分最小値
        int queueIndex = -1;    //キューの添え字
        //一旦差分の目安を決める
        for (int i = 0; i < Constants.LAYOUT_NUM; ++i)
        {
            Card card = cardObj.GetComponent<Card>();
            // Only a positive difference counts, and the smallest one wins; -1 is returned when
            // the card is below every last card. Example: last cards 10, 25, 40, 7 and card 30
            // give 20, 5, -10, 23, so queue 1.
            int diff = card.ID - m_cardQueues[i].GetLastCardId(); //自分のIDから、キューの最後に置かれてるカードの番号を引く
            if (diff > 0)                   //最後のカード番号より差分が大きいか
            {
                if (minDiff > diff)
                {
                    queueIndex = i;             //キューの添え字を記録
                    minDiff = diff;
                }
            }
        }
        return queueIndex;
    }

    public int GetQueueIndexToAdd(int cardId, out int minDiff, out int lastCardId)
    {
        // Makes the same choice as the private overload for a bare id, and also reports the
        // winning difference and that queue's last card id. If no queue fits they stay CARD_NUM
        // and -1.
        minDiff = Constants.CARD_NUM;      //差分最小値
        lastCardId = -1;   //最後に置いたIDを記録（ー１の表示バグ対策）
        int queueIndex = -1;    //キューの添え字
        //一旦差分の目安を決める
        for (int i = 0; i < Constants.LAYOUT_NUM; ++i)
        {
            int diff = cardId - m_cardQueues[i].GetLastCardId(); //自分のIDから、キューの最後に置かれてるカードの番号を引く
            if (diff > 0)                   //最後のカード番号より差分が大きいか
            {
                if (minDiff > diff)
                {
                    queueIndex = i;             //キューの添え字を記録
                    minDiff = diff;
                    lastCardId = m_cardQueues[i].GetLastCardId();  //IDも記録
                }
            }
        }
        return queueIndex;
    }

    //指定したキューにカードを追加する
    public int AddCard(int queueIndex, GameObject cardObj)
    {
        // Deal uses this to seed queue queueIndex directly in the Animating state, with no fit
        // check.
        return m_cardQueues[queueIndex].AddCard(cardObj, Vector3.zero, CardAnimation.CardAnimState.Animating);
    }

    //最も適したキューにカードを追加する
    public bool AddCard(GameObject cardObj, Vector3 playerPosition, out int point)
    {
        //上のGetQueueIndexToAddを使って添え字を取得
        int queueIndex = GetQueueIndexToAdd(cardObj);

        //追加してポイントを記録
        point = m_cardQueues[queueIndex].AddCard(cardObj, playerPosition, CardAnimation.CardAnimState.LayoutAnimating);

        if (point > 0) {
            return true;
        }
        return false;
    }

    public int ReplaceCardQueue(int queueIndex, GameObject cardObj, Vector3 playerPosition)
    {
        // Used for a card below every queue's last card, with the queue chosen by the caller. The
        // returned value is what GameController awards to the card's owner.
        return m_cardQueues[queueIndex].ReplaceBySelect(cardObj, playerPosition);
    }

    public void RegisterTouchEvent(Player player, UnityEngine.Events.UnityAction callback)
    {
        foreach (var item in m_cardQueues)
        {
            item.RegisterTouchEvent(player, callback);
        }
    }

    public void OpenCardQueueTouch()
    {
        foreach (var item in m_cardQueues)
        {
            item.OpenCardQueueTouch();
        }
        m_selectQueueIcon.ShowIcon();
    }

    public void CloseCardQueueTouch()
    {
        foreach (var item in m_cardQueues)
        {
            item.CloseCardQueueTouch();
        }
        m_selectQueueIcon.HideIcon();
    }

    public void ShowLine()
    {   
        foreach(var item in m_cardQueues)
        {
            item.ShowLine();
        }
    }
}
