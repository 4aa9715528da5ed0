/*
 * Drives a computer opponent whose hand is a list of card ids rather than card objects. Deal fills
 * the list from the deck, and Lead picks an index by level, builds a card object for it, animates
 * it onto the player and removes the id. Level 1 plays the smallest card above the last card of an
 * open queue, while levels 2 and 3 score every card through CandidateInfo and play the best.
 * SelectQueue and the replace path both take the lowest-point queue. Init must run before Clear or
 * AddPoint, which use the UI object it creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerCPU : MonoBehaviour
{
    /// <summary>
    /// Describes playing one hand card: the queue it would join, its difference from that queue's
    /// last card, the queue's length and points, and whether it would replace a queue instead.
    /// CalcCandidateScore folds these into candidateScore, and a higher score is better.
    /// </summary>
    struct CandidateInfo
    {
        public int cardIndex;
        public int cardId;
        public int lastCardId;
        public int diff;
        public int queueIndex;
        public int queueLength;
        public int queuePoint;
        public bool isReplace;

        public int candidateScore;
        public void CalcCandidateScore()
        {
            int tmpCandidateScore = 0;

            // When replacing, only the queue's points count. Zero or one point adds 5, two add 3,
            // three add 1, and four or more add nothing.
            if (this.isReplace)
            {
                // how to select cardQueue
                if (this.queuePoint < 2)
                {
                    tmpCandidateScore += 5;
                }
                else if (this.queuePoint < 3)
                {
                    tmpCandidateScore += 3;
                }
                else if (this.queuePoint < 4)
                {
                    tmpCandidateScore += 1;
                }
            }
            else
            {
                // how to select lastCardId
                if (this.lastCardId > 99)
                {
                    // The bonus is 5 minus the distance from Constants.CARD_NUM. It counts double
                    // above 99 and single from 95 to 99.
                    tmpCandidateScore += (5 - (Constants.CARD_NUM - this.lastCardId)) * 2;
                }
                else if (this.lastCardId > 94)
                {
                    tmpCandidateScore += (5 - (Constants.CARD_NUM - this.lastCardId)) * 1;
                }

                // how to select diff
                if (this.diff == 1)
                {
                    tmpCandidateScore += 50;
                }
                else if (this.diff < 3)
                {
                    tmpCandidateScore += 25;
                }
                else if (this.diff < 5)
                {
                    tmpCandidateScore += 10;
                }
                else if (this.diff < 10)
                {
                    tmpCandidateScore += 10 - this.diff;
                }
                else if (this.diff > 15 && this.diff <= 20)
                {
                    // 16 to 20 subtract 1 to 5; above 20 the next branch subtracts more, e.g. 25
                    // subtracts 15.
                    tmpCandidateScore -= diff - 15;
                }
                else if (this.diff > 20)
                {
                    tmpCandidateScore -= diff - 10;
                }

                // how to select queueIndex
                if (this.queueLength == Constants.LAYOUT_MAX_CARD)
                {
                    // A full queue forces -1000 and returns before the other parts apply. That is
                    // below getMaxScoreCandidate's floor of -100, so such a card is never picked.
                    this.candidateScore = -1000;
                    return;
                }
                else
                {
                    // Shorter queues score higher: length 1 adds 30 and length 3 adds 10.
                    tmpCandidateScore += (4 - this.queueLength) * 10;
                }

                // how to select queuePoint
                if (this.queuePoint > 5)
                {
                    // A queue worth more than 5 points costs its points times its length, so 6
                    // points in a 3-card queue subtracts 18.
                    tmpCandidateScore -= this.queuePoint * this.queueLength;
                }
            }

            // Storing only at the end is what lets the early return leave -1000 in place.
            this.candidateScore = tmpCandidateScore;
        }
    }

    /// <summary>
    /// This is only read by ClearMyCards, which logs when it is false.
    /// </summary>
    private bool m_initialized = false;

    public int m_level;
    /// <summary>
    /// Indexes returned by the selection methods point into this list and stay valid only until it
    /// changes.
    /// </summary>
    public List<int> m_cardList = new List<int>();    
    /// <summary>
    /// This holds the card object last created by Lead. Clear destroys it.
    /// </summary>
    GameObject m_leadCard = null;
    
    public GameObject m_uiPlayerPrefab;
    UIPlayer m_uiPlayer;

    #region Accessor

    public GameObject LeadCardObject
    {
        get { return m_leadCard; }
    }

    public int Score
    {
        get { return m_uiPlayer.m_score; }
    }

    #endregion

    void ClearMyCards()
    {
        if (!m_initialized)
        {
            Debug.LogError("[Player] not initialized.");
        }

        m_cardList.Clear();
    }

    public void Init(int id, int level, int cpuNum, Color iconColor)
    {
        m_uiPlayer = Instantiate(m_uiPlayerPrefab).GetComponent<UIPlayer>();
        RectTransform recUiPlayer = m_uiPlayer.GetComponent<RectTransform>();
        // Both canvases are found by name, so a missing "bCanvas/CPUs" or "fCanvas" object makes
        // Init throw.
        RectTransform recPlayer = GameObject.Find("bCanvas/CPUs").GetComponent<RectTransform>();
        recUiPlayer.SetParent(recPlayer);
        recUiPlayer.localScale = Vector3.one;


        m_uiPlayer.m_id = id;
        this.gameObject.name = "CPU" + id.ToString();
        m_uiPlayer.name = this.gameObject.name;
        m_uiPlayer.m_name = this.gameObject.name;
        m_uiPlayer.m_frontCanvas = GameObject.Find("fCanvas").GetComponent<Canvas>();
        m_uiPlayer.Init(iconColor);

        m_level = level;

        // CPUを横に並べたときのレイアウトを計算する
        float playerWidth = PlayerConstants.CPU_AREA_SIZE / cpuNum;
        // Each CPU gets an equal slot of CPU_AREA_SIZE and sits at its slot's centre. Id 0 is half
        // a slot right of CPU_CENTER_OFFSET_X, and id 1 is one and a half slots right of it.
        this.transform.localPosition = new Vector3(
            PlayerConstants.CPU_CENTER_OFFSET_X + playerWidth / 2f + playerWidth * id,
            0f,
            PlayerConstants.CPU_OFFSET_Z
            );
        this.transform.localScale = Vector3.one;

        m_initialized = true;
    }

    public void Clear()
    {
        ClearMyCards();
        // This also drops the score, so Init has to run again before AddPoint.
        Destroy(m_uiPlayer.gameObject);
        if (m_leadCard)
        {
            Destroy(m_leadCard);
        }
        m_leadCard = null;
        m_initialized = false;
    }

    public bool Deal(Deck deck)
    {
        // Dealing first empties the list, so a second Deal replaces the hand.
        ClearMyCards();

        for (int i = 0; i < Constants.INITIAL_CARD_NUM; i++)
        {
            int cardId = deck.drawCard();
            m_cardList.Add(cardId);
        }
        return true;
    }

    /// <returns>カードのid(もとのリストから削除したもの)</returns>
    public int Lead(GameObject cardObjectPrefab, Layout layout)
    {
        // The index is read before anything changes the list, because the removal at the end would
        // shift later indexes.
        int cardIndex = SelectLeadCard(layout);
        int cardId = m_cardList[cardIndex];

        GameObject cardObj = Instantiate(cardObjectPrefab);
        Card card = cardObj.GetComponent<Card>();
        card.Initialize(cardId);

        cardObj.transform.SetParent(this.transform);
        cardObj.transform.position += new Vector3(0f, 0f, PlayerConstants.CARD_OFFSET_Z);
        // The card is placed 10 units above the player and turned 180 degrees about Y, then moves
        // to the player's world position while scaling.
        cardObj.transform.localPosition = Vector3.up * 10f;
        cardObj.transform.localRotation = Quaternion.AngleAxis(180f, Vector3.up);
        cardObj.transform.DOMove(this.transform.position, PlayerConstants.ANIMATION_INTERVAL).SetEase(Ease.InOutCubic);
        cardObj.transform.DOScale(new Vector3(PlayerConstants.SCALE, PlayerConstants.SCALE, 1.0f), PlayerConstants.ANIMATION_INTERVAL).SetEase(Ease.InOutCubic)
        .OnStart(() => {
            cardObj.GetComponent<Card>().startTween();
        })
        .OnComplete(() => {
            cardObj.GetComponent<Card>().endTween();
        });

        m_leadCard = cardObj;
        // Remove drops the first entry equal to cardId, which is the one just read. The -1 result
        // covers the case where it is not found.
        if (m_cardList.Remove(cardId))
        {
            return cardId;
        }
        Debug.LogError("[PlayerCPU] can't find card.");

        return -1;
    }

    public int SelectQueue(Layout layout)
    {
        int selectedQueue;
        // The lowest-point queue is chosen, and ties are settled at random by getMinimumCardQueue.
        getMinimumCardQueue(layout, out selectedQueue);
        return selectedQueue;
    }

    public int SelectLeadCard(Layout layout)
    {
        int cardIndex = 0;

        // Levels other than 1, 2 and 3 match no case and keep index 0.
        switch(m_level)
        {
            case 1: 

                getClosestCardIndex(layout, out cardIndex); // レイアウトにあるカードで一番近いもの
                // A negative index means no hand card is above the last card of any open queue.
                if (cardIndex < 0)
                {
                    cardIndex = getMinimumCardIndex(); // レイアウトにカードナシ
                }

                break;

            case 2:

                CandidateInfo maxScoreCandidate = getMaxScoreCandidate(layout);

                // With no candidate above -100 the lowest card is played.
                if (maxScoreCandidate.cardIndex < 0)
                {
                    cardIndex = getMinimumCardIndex(); // レイアウトにカードナシ
                }

                else
                {
                    cardIndex = maxScoreCandidate.cardIndex;
                }

                break;


            case 3:

                // Level 3 starts like level 2, then may swap in the lowest card based on the best
                // score.
                CandidateInfo maxScoreCandidateL3 = getMaxScoreCandidate(layout);
                if (maxScoreCandidateL3.cardIndex < 0)
                {
                    cardIndex = getMinimumCardIndex(); // レイアウトにカードナシ
                }
                else
                {
                    cardIndex = maxScoreCandidateL3.cardIndex;
                }

                // lv3固有
                if (maxScoreCandidateL3.candidateScore < 10)
                {
                    // When even the best card scores under 10 and some queue is under 5 points,
                    // the lowest card is played instead. With no candidate the default score of 0
                    // also lands in this branch.
                    int minimumQueuePoint = getMinimumCardQueue(layout, out _);
                    if(minimumQueuePoint < 5)
                    {
                        cardIndex = getMinimumCardIndex();
                    }
                }
                else if (maxScoreCandidateL3.candidateScore < 15)
                {
                    // Best scores from 10 to 14 switch to the lowest card only when some queue is
                    // under 3 points.
                    int minimumQueuePoint = getMinimumCardQueue(layout, out _);
                    if (minimumQueuePoint < 3)
                    {
                        cardIndex = getMinimumCardIndex();
                    }
                }

                break;
        }

        return cardIndex;
    }

    CandidateInfo getCandidateInfo(Layout layout, int cardIndex)
    {
        CandidateInfo cand = new CandidateInfo();

        cand.cardIndex = cardIndex;
        cand.cardId = m_cardList[cardIndex];
        // GetQueueIndexToAdd fills diff and lastCardId through out parameters. A negative queue
        // index sends the card down the replace path.
        cand.queueIndex = layout.GetQueueIndexToAdd(cand.cardId, out cand.diff, out cand.lastCardId);

        if (cand.queueIndex < 0) // queueIndex < 0 : 置き換え判定
        {
            // On the replace path the target is the lowest-point queue. diff and lastCardId keep
            // what GetQueueIndexToAdd wrote, but CalcCandidateScore ignores them when isReplace is
            // set.
            cand.queuePoint = getMinimumCardQueue(layout, out cand.queueIndex);
            cand.queueLength = layout.m_cardQueues[cand.queueIndex].m_cardQueue.Count;
            cand.isReplace = true;
        }
        else
        {
            cand.queueLength = layout.m_cardQueues[cand.queueIndex].m_cardQueue.Count;
            cand.queuePoint = layout.m_cardQueues[cand.queueIndex].GetPoint();
            cand.isReplace = false;
        }

        cand.CalcCandidateScore();

        return cand;
    }

    /// <summary>
    /// Candidates scoring -100 or less are never picked, and only a strictly higher score replaces
    /// the best, so the first of equal scores wins. With no pick the cardIndex is -1.
    /// </summary>
    CandidateInfo getMaxScoreCandidate(Layout layout)
    {
        int maxCandidateScore = -100;
        // The fallback has cardIndex -1 and a default candidateScore of 0, and callers test
        // cardIndex to see that nothing was picked.
        CandidateInfo maxScoreCandidate = new CandidateInfo { cardIndex = -1 };

        for (int i = 0; i < m_cardList.Count; i++)
        {
            CandidateInfo cand = getCandidateInfo(layout, i);

            // select lead card logic ="score"
            if(maxCandidateScore < cand.candidateScore)
            {
                maxScoreCandidate = cand;
                maxCandidateScore = cand.candidateScore;
            }
        }
        return maxScoreCandidate;
    }

    /// <summary>
    /// 置けるキューの最後のカードに一番近い手札のインデックスを candidateCardIndex に返し、その差を返す
    /// </summary>
    int getClosestCardIndex(Layout layout, out int candidateCardIndex)
    {
        // If no queue yields a card, CARD_NUM is returned and the index stays -1.
        int minDiff = Constants.CARD_NUM;
        candidateCardIndex = -1;

        for (int i = 0; i < layout.m_cardQueues.Count; i++)
        {
            // 置けるキューのみ判定
            if (layout.m_cardQueues[i].m_cardQueue.Count <= 4)
            {
                int lastCardId = layout.m_cardQueues[i].GetLastCardId();
                int candidateIndex;
                int diff = getClosestCardIndex(lastCardId, out candidateIndex);
                
                if (minDiff > diff)
                {
                    candidateCardIndex = candidateIndex;
                    minDiff = diff;
                }
            }
        }
        return minDiff;
    }

    /// <summary>
    /// cardId より大きい手札のうち一番近いカードのインデックスを candidateCardIndex に返し、その差を返す
    /// </summary>
    int getClosestCardIndex(int cardId, out int candidateCardIndex)
    {
        candidateCardIndex = -1;
        int minDiff = Constants.CARD_NUM;

        if (m_cardList.Count == 0)
        {
            return minDiff;
        }

        for (int i = 0; i < m_cardList.Count; i++)
        {
            // Only cards strictly above cardId count. For hand {12, 30, 8} and cardId 10 the
            // differences are 2, 20 and -2, so index 0 and 2 are returned.
            int diff = m_cardList[i] - cardId;
            if (diff > 0 && minDiff > diff)
            {
                candidateCardIndex = i;
                minDiff = diff;
            }
        }
        return minDiff;
    }

    /// <summary>
    /// Returns -1 for an empty hand.
    /// </summary>
    int getMinimumCardIndex()
    {
        if (m_cardList.Count == 0)
        {
            return -1;
        }

        // CARD_NUM + 1 is a start value that any card up to CARD_NUM beats. Strict comparison
        // keeps the first of equal ids.
        int minimumCardId = Constants.CARD_NUM + 1;
        int minimumCardIndex = -1;

        for (int i = 0; i < m_cardList.Count; i++)
        {
            int cardId = m_cardList[i];
            if(minimumCardId > cardId)
            {
                minimumCardIndex= i;
                minimumCardId = cardId;
            }
        }

        return minimumCardIndex;
    }

    private int getMinimumCardQueue(Layout layout, out int cardQueueIndex)
    {
        // With no queues this returns 100 and leaves the index at -1.
        int minimumQueuePoint = 100;
        cardQueueIndex = -1;

        for (int i = 0; i < layout.m_cardQueues.Count; i++)
        {
            int queuePoint = layout.m_cardQueues[i].GetPoint();
            if(queuePoint < minimumQueuePoint)
            {
                minimumQueuePoint = queuePoint;
                cardQueueIndex = i;
            }
            else if(queuePoint == minimumQueuePoint)
            {
                // Each tie replaces the current choice on a coin flip, so later queues are
                // favoured. With three equal queues the third wins half the time, and the first
                // and second a quarter each.
                if(UnityEngine.Random.Range(0,2) == 0)
                {
                    minimumQueuePoint = queuePoint;
                    cardQueueIndex = i;
                }
            }
        }

        return minimumQueuePoint;
    }

    public void AddPoint(int point)
    {
        // The 2 is the period handed to the UI for the points display.
        m_uiPlayer.AddPoint(point, 2f);
    }
}
