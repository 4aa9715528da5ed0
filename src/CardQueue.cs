/*
 * Keeps an ordered row of cards laid out side by side under this object and scores it as the sum
 * of their points. The row is cleared when a card arrives at a full row, or through
 * ReplaceBySelect. Clearing returns the total and animates every held card to a given player
 * position, where it is destroyed; the new card then becomes the row's first. Start must run
 * before cards are added, because animation times divide by the scene manager's play speed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class CardQueue : MonoBehaviour
{
	public int							m_id;
	public List<Card>					m_cardQueue = new List<Card>();
	private SceneManager				m_sceneManager;
	private CardQueueTouch				m_touchQueue;
	private SpriteRenderer				m_lineSpriteRenderer;
	
	void Start()
	{
		// Removes every non-digit from the object name and parses the rest, so "Queue12" gives 12.
		// A name with no digits makes int.Parse throw.
		m_id = int.Parse(System.Text.RegularExpressions.Regex.Replace(gameObject.name, "[^\\d]", string.Empty));
		m_touchQueue = GetComponentInChildren<CardQueueTouch>();
		m_lineSpriteRenderer = transform.FindChild("Line").GetComponent<SpriteRenderer>();
		// Hidden at start; ShowLine enables it only when the row is exactly full.
		m_lineSpriteRenderer.enabled = false;
		m_sceneManager = SingletonMonoBehaviour<SceneManager>.Instance;
	}
	
	public int GetPoint()
	{
		int point=0;
		foreach(Card card in m_cardQueue)
		{
			point += card.Point;
		}
		return point;
	}
	
	public int GetLastCardId()
	{
		//cardqueue内にカードが追加されていないときは-1を返す
		if(m_cardQueue.Count>0)
		{
			// SetCard appends, so the last entry is the newest card.
			return m_cardQueue[m_cardQueue.Count-1].ID;
		}else{
			return -1;
		}
	}
	
	public void DeleteAllCards()
	{
		// Destroys every card at once, with no animation.
		while(m_cardQueue.Count>0)
		{
			GameObject delObj;
			delObj = m_cardQueue[0].gameObject;
			m_cardQueue.RemoveAt(0);
			Destroy(delObj);
		}
		m_cardQueue.Clear();
	}
	
	public void RemoveAllCards(Vector3 playerPosition)
	{
		// Each card goes from where it sits to a pile pose in front of the queue, whose depth
		// grows with its index. It is then flipped 180 degrees about the up axis, shrunk and moved
		// to playerPosition. All legs and holds equal takeTime, so this lasts five takeTime, after
		// which the card destroys itself.
		for(int i=0;i<m_cardQueue.Count;i++)
		{
			// A higher play speed shortens the time; a speed of 2 halves TIME_PLAYER_TAKE.
			float takeTime = CardQueueConstants.TIME_PLAYER_TAKE/m_sceneManager.m_playSpeed;
			GameObject delObj;
			delObj = m_cardQueue[i].gameObject;
			Card delCard = delObj.GetComponent<Card>();
			Vector3 shrinkScale = new Vector3(CardQueueConstants.SCALE_PLAYER_TAKE,CardQueueConstants.SCALE_PLAYER_TAKE,1.0f);
			//起点
			CardAnimation.AnimInfo startInfo	= new CardAnimation.AnimInfo(transform);
			startInfo.position					= delObj.transform.position;
			startInfo.rotation					= delObj.transform.rotation;
			startInfo.scale						= delObj.transform.localScale;
			//カードキューの前へ
			CardAnimation.AnimInfo keepInfo 	= new CardAnimation.AnimInfo(transform);
			keepInfo.position 					= transform.position + new Vector3(0.0f,0.0f,CardQueueConstants.OFFSET_PILED_DEPTH + i*CardQueueConstants.INTERVAL_PILED_DEPTH);
			keepInfo.rotation 					= Quaternion.identity;
			keepInfo.scale						= Vector3.one;
			//終点
			CardAnimation.AnimInfo targetInfo	= new CardAnimation.AnimInfo(transform);
			targetInfo.position					= playerPosition;
			targetInfo.rotation					= Quaternion.AngleAxis(180,Vector3.up);
			targetInfo.scale					= shrinkScale;
			delCard.StartRemoveAnimation(startInfo,keepInfo,targetInfo,takeTime,takeTime,takeTime,takeTime,takeTime,true);
		}
		// The list is emptied while the cards are still animating, so GetPoint and the count treat
		// the row as empty from here on.
		m_cardQueue.Clear();
	}

	//新しいカードを追加するとき
	private void SetCard(GameObject cardObj, CardAnimation.CardAnimState useAnim, bool wait = false)
	{
		// The new card's slot index is the count before the Add at the end. With 2 cards held, it
		// lands OFFSET_HORIZONTAL + 2*INTERVAL_HORIZONTAL across and OFFSET_DEPTH +
		// 2*INTERVAL_DEPTH deep from the queue.
		Card card = cardObj.GetComponent<Card>();
		
		// Parenting first makes the card follow the queue. The depth nudge shifts its world
		// position before any animation captures that position as its start.
		cardObj.transform.SetParent(transform);
		cardObj.transform.position += new Vector3(0.0f,0.0f,CardQueueConstants.OFFSET_CARD_DEPTH);
		Vector3 targetPos = new Vector3(CardQueueConstants.OFFSET_HORIZONTAL+CardQueueConstants.INTERVAL_HORIZONTAL*m_cardQueue.Count,0.0f,CardQueueConstants.OFFSET_DEPTH+CardQueueConstants.INTERVAL_DEPTH*m_cardQueue.Count);
		Vector3 targetScale = Vector3.one;
		
		switch(useAnim)
		{
		case CardAnimation.CardAnimState.Animating:
			CardAnimation.AnimInfo plainTargetInfo = new CardAnimation.AnimInfo(transform);
			plainTargetInfo.position	= transform.position + targetPos;
			plainTargetInfo.rotation	= Quaternion.identity;
			plainTargetInfo.scale		= targetScale;
			// Uses the frame-driven overload with a fixed time that play speed does not scale.
			// Identity becomes the card's own rotation inside Card.StartAnimation.
			card.StartAnimation(plainTargetInfo,CardQueueConstants.TIME_ANIMATION);
			break;
			
		case CardAnimation.CardAnimState.LayoutAnimating:
			// The card goes to a centre pose at SCALE_CARD_CENTER, holds, then slides into its
			// slot; each leg and the hold last layoutTime.
			float layoutTime = CardQueueConstants.TIME_LAYOUT_ANIMATION/m_sceneManager.m_playSpeed;
			CardAnimation.AnimInfo initTargetInfo = new CardAnimation.AnimInfo(transform);
			initTargetInfo.position			= new Vector3(0.0f,0.0f,CardQueueConstants.OFFSET_CARD_DEPTH);
			initTargetInfo.rotation			= Quaternion.identity;
			initTargetInfo.scale			= Vector3.one*CardQueueConstants.SCALE_CARD_CENTER;
			CardAnimation.AnimInfo endTargetInfo = new CardAnimation.AnimInfo(transform);
			endTargetInfo.position	= transform.position + targetPos;
			endTargetInfo.rotation	= Quaternion.identity;
			endTargetInfo.scale		= targetScale;
			card.StartLayoutAnimation(initTargetInfo,endTargetInfo,layoutTime,layoutTime,layoutTime);
			break;
			
		case CardAnimation.CardAnimState.RemoveAnimating:
			float removeTime = CardQueueConstants.TIME_REMOVE_ANIMATION/m_sceneManager.m_playSpeed;
			if(wait)
			{
				// With wait, the card stays where it is, nudged in depth, through two legs and two
				// holds. Its only visible move is the last leg onto the queue origin.
				CardAnimation.AnimInfo startInfo	= new CardAnimation.AnimInfo(card.transform.position + new Vector3(0.0f,0.0f,CardQueueConstants.OFFSET_CARD_DEPTH),Quaternion.identity,targetScale);
				CardAnimation.AnimInfo middleInfo	= new CardAnimation.AnimInfo(card.transform.position + new Vector3(0.0f,0.0f,CardQueueConstants.OFFSET_CARD_DEPTH),Quaternion.identity,targetScale);
				CardAnimation.AnimInfo endInfo		= new CardAnimation.AnimInfo(transform.position,Quaternion.identity,targetScale);
				card.StartRemoveAnimation(startInfo,middleInfo,endInfo,removeTime,removeTime,removeTime,removeTime,removeTime);
			}else{
				// The first AnimInfo is the first target, not a start pose; CardAnimation always
				// starts from the card's current transform.
				targetPos = new Vector3(20.0f,0.0f,CardQueueConstants.OFFSET_CARD_DEPTH);
				//起点上にいる
				CardAnimation.AnimInfo startInfo	= new CardAnimation.AnimInfo(new Vector3(0.0f,0.0f,CardQueueConstants.OFFSET_CARD_DEPTH),Quaternion.identity,Vector3.one*CardQueueConstants.SCALE_CARD_CENTER);
				//起点から１回大きくなる
				CardAnimation.AnimInfo middleInfo	= new CardAnimation.AnimInfo(transform.position + targetPos,Quaternion.identity,targetScale);
				//大きくなったら、縮小
				CardAnimation.AnimInfo endInfo		= new CardAnimation.AnimInfo(transform.position,Quaternion.identity,targetScale);
				card.StartRemoveAnimation(startInfo,middleInfo,endInfo,removeTime,removeTime,removeTime,removeTime,removeTime);
			}
			break;
		}
		m_cardQueue.Add(card);
	}
	
	// カードを追加し、得点を返す
	public int AddCard(GameObject cardObj, Vector3 playerPosition, CardAnimation.CardAnimState useAnim)
	{
		// A full row is scored, cleared and restarted with this card; otherwise the card is placed
		// and 0 is returned.
		if(m_cardQueue.Count>=Constants.LAYOUT_MAX_CARD)		//cardqueueが５枚なら
		{
			return ReplaceByOver(cardObj, playerPosition);
		}else{
			SetCard(cardObj,useAnim);
			return 0;
		}
	}
	public int ReplaceByOver(GameObject cardObj, Vector3 playerPosition)
	{
		int point = GetPoint();
		RemoveAllCards(playerPosition);
		SetCard(cardObj,CardAnimation.CardAnimState.RemoveAnimating);
		return point;
	}
	public int ReplaceBySelect(GameObject cardObj, Vector3 playerPosition)
	{
		int point = GetPoint();
		RemoveAllCards(playerPosition);
		// Differs from ReplaceByOver only by taking the wait path. It works on a row of any size,
		// and an empty row scores 0.
		SetCard(cardObj,CardAnimation.CardAnimState.RemoveAnimating,true);
		return point;
	}
	
	public void RegisterTouchEvent(Player player,UnityAction callback)
	{
		// Looks the touch component up on each call rather than using the one cached in Start.
		CardQueueTouch cardQueueTouch = GetComponentInChildren<CardQueueTouch>();
		cardQueueTouch.RegisterTouchEvent(player,callback);
	}
	
	public void UnregisterTouchEvent()
	{
		CardQueueTouch cardQueueTouch = GetComponentInChildren<CardQueueTouch>();
		cardQueueTouch.UnregisterTouchEvent();
	}
	
	public void OpenCardQueueTouch()
	{
		m_touchQueue.ShowUI();
	}
	
	public void CloseCardQueueTouch()
	{
		m_touchQueue.HideUI();
	}
	
	public void ShowLine()
	{
		// The line shows only at exactly LAYOUT_MAX_CARD cards; the enabled checks skip writes
		// that would change nothing.
		if(m_cardQueue.Count==Constants.LAYOUT_MAX_CARD)
		{
			if(!m_lineSpriteRenderer.enabled)
			{
				m_lineSpriteRenderer.enabled = true;
			}
		}else{
			if(m_lineSpriteRenderer.enabled)
			{
				m_lineSpriteRenderer.enabled = false;
			}
		}
	}
}
