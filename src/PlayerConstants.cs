/*
 * Card depth, animation time and scale values for players, plus placement values for the CPU area.
 */
using UnityEngine;

public class PlayerConstants {
    public const float CARD_OFFSET_Z = -5.0f;
    public const float ANIMATION_INTERVAL = 0.5f;
    public const float SCALE = 0.7f;

    public const float CPU_CENTER_OFFSET_X = -5.6f;
    public const float CPU_AREA_SIZE = 18.2f;
    public const float CPU_OFFSET_Z = -10f;
}
