/*
 * Sets the attached Text once at start: the string for m_label in Japanese when the system
 * language is Japanese and in English otherwise, followed by m_suffixStr.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizedText : MonoBehaviour
{

    private Text m_text;
    public LocalizationConstants.TextLabel m_label = LocalizationConstants.TextLabel.TextNum;
    public string m_suffixStr = string.Empty;
    private LocalizationData.Lang m_lang = LocalizationData.Lang.LangNum;

    // Use this for initialization
    void Start()
    {
        if (Application.systemLanguage == SystemLanguage.Japanese) { m_lang = LocalizationData.Lang.Jp; }
        else { m_lang = LocalizationData.Lang.En; }
        m_text = GetComponent<Text>();
        if (!m_text)
        {
            Debug.LogError("no text.");
            return;
        }
        m_text.text = LocalizationConstants.GetText(m_lang, m_label) + m_suffixStr;
    }

}
