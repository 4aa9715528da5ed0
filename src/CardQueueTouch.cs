/*
 * Gives a card queue a tappable overlay that starts invisible and unclickable. ShowUI fades it in
 * and enables the collider only when that fade completes; HideUI fades it out and disables the
 * collider at once. A tap first writes the parent queue's id into the registered player's
 * m_selectQueue and then invokes the listeners, so a callback can read the choice.
 * RegisterTouchEvent must come before any tap, because the click handler uses the stored player.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(BoxCollider2D))]
public class CardQueueTouch : MonoBehaviour, IPointerClickHandler
{

    Player m_player;
    CardQueue m_cardQueue;
    SpriteRenderer m_spriteRenderer;
    BoxCollider2D m_collider;

    [SerializeField]
    public UnityEvent m_evQueueSelect;

    void Start()
    {
        m_cardQueue = transform.GetComponentInParent<CardQueue>();
        m_spriteRenderer = transform.GetComponent<SpriteRenderer>();
        m_spriteRenderer.color = new Color(1f, 1f, 1f, 0f);
        m_collider = transform.GetComponent<BoxCollider2D>();
        m_collider.enabled = false;
    }
	
    public void RegisterTouchEvent(Player player, UnityAction callback)
    {
        m_player = player;
        // Listeners accumulate, so registering twice without UnregisterTouchEvent makes one tap
        // invoke both callbacks.
        m_evQueueSelect.AddListener(callback);
    }

    public void UnregisterTouchEvent()
    {
        m_player = null;
        m_evQueueSelect.RemoveAllListeners();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        m_player.m_selectQueue = m_cardQueue.m_id;
        m_evQueueSelect.Invoke();
    }

    private void EndAnimationCallback(bool isEnableCollider)
    {
        m_collider.enabled = isEnableCollider;
    }

    public void ShowUI()
    {
        m_spriteRenderer.DOFade(1.0f, CardQueueConstants.TOUCH_DURATION_SHOW).SetEase(Ease.OutExpo).SetDelay(CardQueueConstants.TOUCH_DELAY).OnComplete(() => EndAnimationCallback(true));
    }

    public void HideUI()
    {
        // A fade-in still under way is stopped, so that its OnComplete can't enable the collider
        // again.
        m_spriteRenderer.DOKill();
        m_spriteRenderer.DOFade(0.0f, CardQueueConstants.TOUCH_DURATION_FADE).SetEase(Ease.OutExpo).SetDelay(CardQueueConstants.TOUCH_DELAY);
        m_collider.enabled = false;
    }

}
