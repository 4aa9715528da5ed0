/*
 * Holds a card's id, point value and location, and passes movement requests to the CardAnimation
 * on the same object. Initialize must run first: it names the object after the id and has the
 * "front" child's CardSprite draw the face. It also looks up the point and caches the
 * CardAnimation, which IsAnimating and every animation method call through.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent (typeof (CardAnimation))]
public class Card : MonoBehaviour
{
	[System.Serializable]
	public enum CardLocation
	{
		InMyCards,
		InCpuCards,
		InPlayerSet,
		InCardQueue,
		CardLocationNum
	};
	CardAnimation	m_cardAnim;
	/// <summary>
	/// Becomes true only at the end of Initialize.
	/// </summary>
	public bool		m_initialized = false;
	private int		m_id;
	/// <summary>
	/// Toggled only by startTween and endTween; this class never reads it for its own work.
	/// </summary>
	private bool	m_isTween = false;
	private Constants.CardPoint	m_point;
	public CardLocation m_location = CardLocation.CardLocationNum;

	public bool IsAnimating()
	{
		return m_cardAnim.IsAnimating();
	}

	public int ID
	{
		get
		{
			return m_id;
		}
	}

	public void startTween()
	{
		m_isTween=true;
	}

	public void endTween()
	{
		m_isTween=false;
	}

	public bool isTween()
	{
		return m_isTween;
	}

	public int Point
	{
		get
		{
			return (int)m_point;
		}
	}

	public Constants.CardPoint CardPoint
	{
		get
		{
			return m_point;
		}
	}

	public void Initialize( int cardId )
	{
		m_id = cardId;
		//各カードにIDに応じたスプライトを入れる
		gameObject.name = m_id.ToString();
		CardSprite sprite = transform.FindChild("front").GetComponent<CardSprite>();
		sprite.GenerateCard(cardId);
		m_point = Constants.GetPoint(m_id);
		m_cardAnim = GetComponent<CardAnimation>();
		m_cardAnim.m_state = CardAnimation.CardAnimState.Idle;
		m_initialized = true;
	}

	public void SetOrderInLayer(int newLayer)
	{
		transform.GetComponent<SpriteRenderer>().sortingOrder = newLayer;
	}

	//アニメーション
	public void StartAnimation(CardAnimation.AnimInfo targetInfo, float animTime, Ease easeType, bool destroyMyself = false)
	{
		//角度は親の角度込み
		targetInfo.rotation = transform.rotation * targetInfo.rotation;
		// This overload hands off to the DOTween-driven path in CardAnimation. The target rotation
		// is made relative to the card's current rotation, so identity keeps the present
		// orientation.
		m_cardAnim.StartAnimation(targetInfo, animTime, easeType, destroyMyself);
	}

	public void StartAnimation(CardAnimation.AnimInfo targetInfo, float animTime, bool destroyMyself = false)
	{
		//角度は親の角度込み
		targetInfo.rotation = transform.rotation * targetInfo.rotation;
		// This overload uses CardAnimation's frame-by-frame interpolation instead of DOTween.
		m_cardAnim.StartAnimation(targetInfo, animTime, destroyMyself);
	}

	public void StartLayoutAnimation(CardAnimation.AnimInfo targetInfo1, CardAnimation.AnimInfo targetInfo2, float animTime1, float animTime2, float pauseTime1, bool destroyMyself = false)
	{
		//角度は親の角度込み
		targetInfo1.rotation = transform.rotation * targetInfo1.rotation;
		targetInfo2.rotation = transform.rotation * targetInfo2.rotation;
		m_cardAnim.StartLayoutAnimation(targetInfo1, targetInfo2, animTime1, animTime2, pauseTime1, destroyMyself);
	}

	public void StartRemoveAnimation(CardAnimation.AnimInfo targetInfo1, CardAnimation.AnimInfo targetInfo2, CardAnimation.AnimInfo targetInfo3, 
		float animTime1, float animTime2, float animTime3, float pauseTime1, float pauseTime2, bool destroyMyself = false)
	{
		// Unlike the other starters, the targets pass through unchanged, so their rotations are
		// absolute.
		m_cardAnim.StartRemoveAnimation(targetInfo1, targetInfo2, targetInfo3, animTime1, animTime2, animTime3, pauseTime1, pauseTime2, destroyMyself);
	}
}
