/*
 * Distance, scale and timing constants for card queues and their touch overlay. The TOUCH_ values
 * set how CardQueueTouch fades the overlay in and out.
 */
using UnityEngine;

public class CardQueueConstants {
    public const float OFFSET_HORIZONTAL = 0f;
    public const float OFFSET_DEPTH = 0f;
    public const float INTERVAL_HORIZONTAL = 4f;
    public const float INTERVAL_DEPTH = -1f;
    public const float OFFSET_PILED_DEPTH = -5f;
    public const float INTERVAL_PILED_DEPTH = -0.1f;
    public const float SCALE_PLAYER_TAKE = 0.5f;
    public const float TIME_PLAYER_TAKE = 0.5f;
    public const float OFFSET_CARD_DEPTH = -10f;
    public const float TIME_ANIMATION = 0.5f;
    public const float SCALE_CARD_CENTER = 1.5f;
    public const float TIME_LAYOUT_ANIMATION = 0.5f;
    public const float TIME_REMOVE_ANIMATION = 0.5f;

    /// <summary>
    /// Both fades start after TOUCH_DELAY. After ShowUI the overlay begins to appear at 0.5 s and
    /// becomes clickable at about 0.5 + 1.0 = 1.5 s, when the fade-in completes.
    /// </summary>
    public const float TOUCH_DURATION_SHOW = 1.0f;
    public const float TOUCH_DURATION_FADE = 1.5f;
    public const float TOUCH_DELAY = 0.5f;

}
