/*
 * Offsets and spacing for placing card rows: rows start at (-12, 13.5) and step -9 vertically.
 */
using UnityEngine;

// カード列の定数値
public class LayoutConstants
{
    public const float OFFSET_HORIZONTAL = -12.0f; // 横軸方向調整
    public const float OFFSET_VERTICAL = 13.5f; // 縦軸方向調整
    public const float INTERVAL_HORIZONTAL = 0.0f; // 横軸方向間隔調整
    public const float INTERVAL_VERTICAL = -9.0f; // 縦軸方向間隔調整
}
