/*
 * Upper limits for the game setting choices and timing values for the game scene.
 */
using UnityEngine;

// ゲームシーンの定数値
public class SceneConstants
{
    public const int MAX_OPPONENTS_NUM = 4;
    public const int MAX_LEVEL_NUM = 3;
    public const int MAX_SPEED_NUM = 3;

    public const float CHECK_ACHIVEMENT_DELAY_TIME = 3.0f;

    public const float FADE_INTERVAL = 0.5f;

}
