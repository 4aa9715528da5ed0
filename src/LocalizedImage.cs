/*
 * Loads the Image sprite from Resources at start. For any system language but Japanese, _en is
 * appended to m_imgFilePath first; for Japanese the path is used as is.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class LocalizedImage : MonoBehaviour {

    public string m_imgFilePath = string.Empty;

    private Image m_img;
    private LocalizationData.Lang m_lang = LocalizationData.Lang.LangNum;

    // Use this for initialization
    void Start () {
        m_img = GetComponent<Image>();
        if(!m_img)
        {
            Debug.LogError("no text.");
            return;
        }
        if (Application.systemLanguage != SystemLanguage.Japanese) { m_imgFilePath = m_imgFilePath + "_en"; }
        m_img.sprite = Resources.Load<Sprite>(m_imgFilePath);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
