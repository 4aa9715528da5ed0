/*
 * Transparent touch catcher behind a player's hand. Tapping it deselects the hand's cards through
 * MyCards, and showBg and hideBg fade it while switching its collider on or off.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using DG.Tweening;

[RequireComponent(typeof(BoxCollider2D))]
public class TouchBg : MonoBehaviour, IPointerClickHandler {
	public Player m_player;
	public MyCards m_myCards;

	private BoxCollider2D m_collider;
	private SpriteRenderer m_spriteRenderer;
	void Start () {
		m_player = transform.GetComponentInParent<Player> ();
		m_myCards = m_player.GetComponentInChildren<MyCards> ();

		m_collider = GetComponent<BoxCollider2D> ();
		// The offset cancels the object's own position, so for an unscaled object the touch box is
		// centered on the world origin wherever the object sits.
		m_collider.offset =	new Vector2 (-transform.position.x, -transform.position.y);
		m_collider.size = new Vector2 (TouchConstants.BG_TOUCH_SIZE_WIDTH, TouchConstants.BG_TOUCH_SIZE_HEIGHT);

		m_spriteRenderer = GetComponent<SpriteRenderer>();
		// Alpha starts at 0, so the background stays hidden until showBg fades it in.
		m_spriteRenderer.material.color = new Color(
			m_spriteRenderer.material.color.r,
			m_spriteRenderer.material.color.g,
			m_spriteRenderer.material.color.b,
			0
		);
	}
	void Update () {
	}

	public void OnPointerClick(PointerEventData eventData){
		// 手札の表示の解除
		m_myCards.UnselectInMyCards (true);
	}

	public void showBg(){
		m_collider.enabled = true;
		m_spriteRenderer.material.DOFade (TouchConstants.BG_ALPHA_COLOR, TouchConstants.BG_ANIMATION_INTERVAL);
	}
	public void hideBg(){
		m_spriteRenderer.material.DOFade (0f, TouchConstants.BG_ANIMATION_INTERVAL);
		// The collider turns off at once while the fade still runs, so taps stop before the
		// background is gone.
		m_collider.enabled = false;
	}
}
