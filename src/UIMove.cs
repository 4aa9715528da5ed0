/*
 * When it starts, slides a UI panel from one panel-size away back to its anchored place, after
 * m_delay and with the chosen ease.
 */
using UnityEngine;

using DG.Tweening;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;

/// <summary>
/// RateTHeRoomに付いているスクリプト
/// 最初の表示の位置調整と、表示後移動のアニメーション
/// </summary>
public class UIMove : MonoBehaviour {
	//上下左右どっちから出現するか dire:direction
	public float m_verticalDir = 1;	
	public float m_horizontalDir = 1;
	public float m_delay = UIConstants.MOVE_DELAY;
	public Ease m_ease = Ease.OutBounce;

	void Start () {
		RectTransform rt = GetComponent<RectTransform> ();

		// Size is the anchor span times the screen size, so anchors from 0.1 to 0.9 on a
		// 1080-pixel-wide screen give 864; each direction factor scales how far away the panel
		// starts.
		float width = (rt.anchorMax.x - rt.anchorMin.x) * Screen.width;
		float height = (rt.anchorMax.y - rt.anchorMin.y) * Screen.height;

		rt.anchoredPosition = new Vector2 (width * m_horizontalDir, height * m_verticalDir);
		rt.DOAnchorPos(new Vector2 (0, 0), UIConstants.MOVE_INTERVAL, false).SetDelay(m_delay).SetEase(m_ease);
	}
}
