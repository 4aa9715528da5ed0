/*
 * Timing, spacing and scale values for the hand of cards. The icon timings match the touch overlay
 * in CardQueueConstants: 1.0 s in, 1.5 s out, after a 0.5 s delay.
 */
using UnityEngine;

public class MyCardsConstants {

    public const float ICON_SHOW_INTERVAL = 1f;

    public const float ICON_FADE_INTERVAL = 1.5f;

    public const float ICON_DELAY = 0.5f;

    public const float CARD_INIT_OFFSET_X = -20.0f;

    public const float CARD_OFFSET_X = -9.0f;
    public const float CARD_OFFSET_Z = 0.0f;
    public const float CARD_INTERVAL_X = 2.0f;
    public const float CARD_INTERVAL_Z = -3.0f;
    public const float SELECT_ANIMATION_INTERVAL = 0.5f;

    public const float UNSELECTED_SCALE = 1.0f;
    /// <summary>
    /// A selected card grows 1.5 times. The unselected values restore it.
    /// </summary>
    public const float SELECTED_SCALE = 1.5f;
    public const float UNSELECTED_OFFSET_Y = 0.0f;
    public const float SELECTED_OFFSET_Y = 2.0f;
    public const float OFFSET_Y = 5.0f;
}
