/*
 * Touch values: the card queue size, the swipe threshold ratio, and the size, alpha and animation
 * time of the touch background.
 */
using UnityEngine;

public class TouchConstants {

    public const int CARD_QUEUE_SIZE = 10;

    // スワイプ判定の閾値になる比率
    public const float CARD_SWIPE_THRESH_RATE = 0.125f;

    public const float BG_TOUCH_SIZE_WIDTH = 5.0f;
    public const float BG_TOUCH_SIZE_HEIGHT = 5.0f;
    public const float BG_ALPHA_COLOR = 0.7f;
    public const float BG_ANIMATION_INTERVAL = 0.5f;
}
