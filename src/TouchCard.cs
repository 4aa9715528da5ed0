/*
 * Handles taps and upward swipes on a card. A tap on a card in the hand selects it through
 * MyCards; once it is selected, a drag whose recent steps add up to more than the swipe threshold
 * upward calls MyCards.Lead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Card))]
[RequireComponent(typeof(BoxCollider2D))]
public class TouchCard : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler{
	private Card m_card;

	/// <summary>
	/// この親要素であるMyCardsのリストに入ってるか
	/// </summary>
	public bool m_isSelected;

	private Queue<Vector2> m_posQueue = new Queue<Vector2>();
	private Vector2 m_prevPosition = Vector2.zero;

	private float m_swipeThresh;	// 場を出す為に必要なスワイプの距離
	void Start () {
		m_card = GetComponent<Card> ();

		// The threshold scales with screen height, so a swipe must cover the same fraction of the
		// screen on any device.
		m_swipeThresh = Screen.height * TouchConstants.CARD_SWIPE_THRESH_RATE;
	}

	public void OnPointerClick(PointerEventData eventData){
		switch (m_card.m_location) {
		// 手札にあるとき
		case Card.CardLocation.InMyCards:
			MyCards myCards = transform.parent.GetComponent<MyCards> ();
			myCards.SelectInMyCards (gameObject);
			m_isSelected = true;
			break;
		}
	}
	public void OnDrag(PointerEventData eventData){
		if (m_isSelected) {
			// At most 11 entries are kept. Each is the step since the previous drag event.
			if (m_posQueue.Count > TouchConstants.CARD_QUEUE_SIZE) {
				m_posQueue.Dequeue ();
			}
			// Stores the step since the last event rather than the position, so summing the queue
			// gives the net recent movement.
			m_posQueue.Enqueue (eventData.position - m_prevPosition);
			m_prevPosition = eventData.position;
		}
	}
	public void OnBeginDrag(PointerEventData eventData){
		if (m_isSelected) {
			// Resets the reference point, so the first step is measured from where this drag
			// began.
			m_prevPosition = eventData.position;
		}
	}
	public void OnEndDrag(PointerEventData eventData){
		if (m_isSelected) {
			Vector2 sumPos = Vector2.zero;
			foreach (var position in m_posQueue) {
				sumPos += position;
			}
			m_posQueue.Clear ();

			// Screen y grows upward, so a positive sum is an upward swipe; for example, steps
			// (0,40), (0,60) and (5,-10) add up to y 90.
			if (sumPos.y > m_swipeThresh) {
				MyCards myCards = transform.parent.GetComponent<MyCards> ();
				myCards.Lead();
			}
		}
	}
}
