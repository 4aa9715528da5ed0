/*
 * Shows a localized icon sprite that starts invisible and fades in or out. Start loads
 * "IconImgs/<iconImgFileName>" with "_jp" added under a Japanese system language and "_en"
 * otherwise, then sets alpha to 0, so ShowIcon is what first makes it visible.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

[RequireComponent(typeof(SpriteRenderer))]
public class MyCardsIcon : MonoBehaviour
{
    private SpriteRenderer m_iconImage;
    public bool m_isShow;
    public string iconImgFileName = string.Empty;

    // Start is called before the first frame update
    void Start()
    {
        string fullPath = "IconImgs/" + this.iconImgFileName;
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            fullPath = fullPath + "_jp";
        }
        else
		{
            fullPath = fullPath + "_en";
        }

        this.m_iconImage = GetComponent<SpriteRenderer>();
        // Resources.Load yields null when no sprite exists at that path, so the check below can
        // only log it.
        this.m_iconImage.sprite = Resources.Load<Sprite>(fullPath);
        if (this.m_iconImage.sprite == null)
        {
            Debug.LogError("no icon img.");
        }
        var color = this.m_iconImage.color;
        this.m_iconImage.color = new Color(color.r, color.g, color.b, 0f);
    }

    public void ShowIcon()
    {
        this.m_iconImage.DOFade(1f, MyCardsConstants.ICON_SHOW_INTERVAL).SetEase(Ease.OutExpo).SetDelay(MyCardsConstants.ICON_DELAY);
        // m_isShow changes as soon as the fade is scheduled, not when the delayed fade finishes.
        m_isShow = true;
    }

    public void HideIcon()
    {
        this.m_iconImage.DOFade(0f, MyCardsConstants.ICON_FADE_INTERVAL).SetEase(Ease.OutExpo).SetDelay(MyCardsConstants.ICON_DELAY);
        m_isShow = false;
    }
}
