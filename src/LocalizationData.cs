/*
 * Stores one text per language and returns the one for a Lang value, which serves as the array
 * index.
 */
using UnityEngine;

public class LocalizationData {
    // NOTE: LangNumに一致する数でなければ動作の保証はない。
    public enum Lang
    {
        Jp = 0,
        En = 1,

        LangNum
    }

    string[] m_textList = new string[(int)Lang.LangNum];

    public LocalizationData(string[] textList)
    {
        for (int i = 0; i < (int)Lang.LangNum; ++i)
        {
            m_textList[i] = textList[i];
        }
    }

    public string GetText(Lang lang)
    {
        return m_textList[(int)lang];
    }
}
