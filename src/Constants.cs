/*
 * Game-wide counts and the penalty value of each card. GetPoint derives that value from the card
 * number alone, and CardSprite uses it to choose textures.
 */
using UnityEngine;

//カードの生成の上下限数、列数などの定数
public class Constants
{
    /// <summary>
    /// Deck.Initialize fills the pile with cards 1 through CARD_NUM, so 1 to 104.
    /// </summary>
    public const int INITIAL_CARD_NUM = 10;
    public const int LAYOUT_NUM = 4;
    public const int CARD_NUM = 104;
    public const int LAYOUT_MAX_CARD = 5;

    /// <summary>
    /// Each value equals its point count, so casting to int gives the number itself, as CardSprite
    /// does for its texture paths.
    /// </summary>
    public enum CardPoint
    {
        Point1 = 1,
        Point2 = 2,
        Point3 = 3,
        Point5 = 5,
        Point7 = 7
    }

    /// <summary>
    /// The order of the tests matters. For example, 50 gives 3, 55 gives 7, 45 gives 2, 44 gives 5,
    /// and anything else gives 1.
    /// </summary>
    public static CardPoint GetPoint(int cardIndex)
    {
        if (cardIndex % 10 == 0)
        {
            return CardPoint.Point3;
        }
        if (cardIndex == 55)
        {
            return CardPoint.Point7;
        }
        if (cardIndex % 5 == 0)
        {
            return CardPoint.Point2;  
        }
        if (cardIndex == 11 || cardIndex == 22 || cardIndex == 33 || cardIndex == 44 || cardIndex == 66 || cardIndex == 77 || cardIndex == 88 || cardIndex == 99)
        {
            return CardPoint.Point5;
        }
        return CardPoint.Point1;
    }
}
