using UnityEngine;

public class CardQueueConstants {
    public const float OFFSET_HORIZONTAL = 0f;
    public const float OFFSET_DEPTH = 0f;
    public const float INTERVAL_HORIZONTAL = 4f;
    public const float INTERVAL_DEPTH = -1f;
    public const float OFFSET_PILED_DEPTH = -5f;
    public const float INTERVA_PILED_DEPTH = -0.1f;
    public const float SCALE_PLAYER_TAKE = 0.5f;
    public const float TIME_PLAYER_TAKE = 0.5f;
    public const float OFFSET_CARD_DEPTH = -10f;
    public const float TIME_ANIMATION = 0.5f;
    public const float SCALE_CARD_CENTER = 1.5f;
    public const float TIME_LAYOUTANIMTION = 0.5f;
    public const float TIME_REMOVEANIMTION = 0.5f;

    /// <summary>
    /// CardQueueTouch reads TOUCH_DELAY but writes its 1.0 and 1.5 s durations as literals. Change
    /// both places together.
    /// </summary>
    public const float TOUCH_DURATION_SHOW = 1.0f;
    public const float TOUCH_DURATION_FADE = 1.5f;
    public const float TOUCH_DELAY = 0.5f;

}
