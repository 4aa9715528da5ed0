/*
 * Logs each pointer event on a 2D collider and measures drags. OnBeginDrag records the start,
 * OnDrag queues each step since the previous event, and OnEndDrag shows the summed steps in
 * m_text, then empties the queue for the next drag. OnDrop appends a line to the same text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(BoxCollider2D))]
public class TouchTest : MonoBehaviour, IPointerClickHandler, IEventSystemHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
{
    public Text m_text;

    /// <summary>
    /// This holds per-event drag steps, not absolute positions.
    /// </summary>
    Queue<Vector2> m_posQueue = new Queue<Vector2>();
    int m_queueSize = TouchConstants.CARD_QUEUE_SIZE;

    Vector2 m_prevPosition = Vector2.zero;

    // Start is called before the first frame update
    void Start()
    {
        if (!m_text)
        {
            Debug.LogError("no text");
        }
    }

    public void ClearText()
    {
        m_text.text = string.Empty;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("OnPointerEnter");
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Debug.Log("OnPointerExit");
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("OnPointerDown");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log("OnPointerUp");
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("OnPointerClick");
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Taking the start here makes the first OnDrag step run from where the drag began.
        m_prevPosition = eventData.position;
        Debug.Log("OnBeginDrag : " + m_prevPosition);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The dequeue happens before the enqueue and only when the count exceeds the size, so the
        // queue holds up to CARD_QUEUE_SIZE + 1 steps.
        if (m_posQueue.Count > m_queueSize)
        {
            m_posQueue.Dequeue();
        }
        // Each entry is the step since the previous drag event.
        m_posQueue.Enqueue(eventData.position - m_prevPosition);
        m_prevPosition = eventData.position;

        Debug.Log("OnDrag : " + m_posQueue);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // The steps telescope, so the sum is the movement over the kept steps only. On a long drag
        // that is the recent motion, not the whole distance.
        Vector2 sum = Vector2.zero;
        foreach(Vector2 pos in m_posQueue)
        {
            sum += pos;
        }

        m_text.text = sum.ToString();
        m_posQueue.Clear();
        
        Debug.Log("OnEndDrag");
    }

    public void OnDrop(PointerEventData eventData)
    {
        m_text.text += "OnDrop\n";
        Debug.Log("OnDrop");
    }
}
