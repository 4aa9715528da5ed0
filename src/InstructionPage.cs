/*
 * Caches each page's back, next and home buttons in Awake by finding the children BtnBack, BtnNext
 * and BtnHome.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstructionPage : MonoBehaviour {

    public Button m_backBtn;
    public Button m_nextBtn;
    public Button m_homeBtn;

	// Use this for initialization
	void Awake () {
        m_backBtn = this.transform.FindChild("BtnBack").GetComponent<Button>();
        m_nextBtn = this.transform.FindChild("BtnNext").GetComponent<Button>();
        m_homeBtn = this.transform.FindChild("BtnHome").GetComponent<Button>();
    }
	
}
