/*
 * Holds the draw pile as a shared singleton. Initialize refills it with cards 1 to 104, and
 * drawCard removes and returns a random one.
 */
using UnityEngine;
using System.Collections.Generic;

public class Deck : SingletonMonoBehaviour<Deck>
{

    public List<int> m_deck = new List<int>();

    // デッキ部分の設定
    public int drawCard()
    {
        // The int overload excludes Count, so every index is valid; an empty pile makes m_deck[0]
        // throw.
        int index = Random.Range(0, m_deck.Count);
        int card = m_deck[index];
        m_deck.RemoveAt(index);
        return card;
    }

    public void Initialize()
    {
        m_deck.Clear();
        for (int i = 0; i < Constants.CARD_NUM; ++i)
        {
            m_deck.Add(i + 1);
        }
    }

}
