/*
 * Timing for UI moves and notices, and the duration and strength of a player shake.
 */
using UnityEngine;

public class UIConstants {
    // CPUプレイヤーの思考時間
    public const float MOVE_DELAY = 2f;
    public const float MOVE_INTERVAL = 2f;

    public const float MOVE_NOTION_INTERVAL = 1f;
    public const float MOVE_NOTION_KEEP_INTERVAL = 0.5f;
    public const float PLAYER_SHAKE_INTERVAL = 1f;
    public const float PLAYER_SHAKE_STRENGTH = 5f;
}
