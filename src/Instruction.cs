/*
 * Shows a paged instruction overlay. Start collects an InstructionPage from each child and hides
 * the background image. StartInstruction shows page 0, ChangePage swaps the active page and
 * BackHome hides the current page, the overlay and the background.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[RequireComponent(typeof(Image))]
public class Instruction : MonoBehaviour {

    public List<InstructionPage> m_pageList = new List<InstructionPage>();
    public int m_currentPage;
    public int m_pageSize;
    private Image m_bgImg;

	// Use this for initialization
	void Start () {
        m_bgImg = GetComponent<Image>();
        m_bgImg.enabled = false;
        m_pageSize = transform.childCount;
        for(int i=0; i<m_pageSize; i++)
        {
            InstructionPage page = this.transform.GetChild(i).GetComponent<InstructionPage>();
            m_pageList.Add(page);
        }
    }
	
    public void ChangePage(int pageDiff)
    {
        // Moving past the last page wraps to page 0, and moving below 0 stays at 0. With 3 pages,
        // page 2 + 1 clamps to 3 and 3 % 3 = 0, while page 0 - 1 clamps to 0.
        int nextPage = (Mathf.Clamp(m_currentPage + (pageDiff), 0, m_pageSize) % m_pageSize);
        m_pageList[m_currentPage].gameObject.SetActive(false);
        m_pageList[nextPage].gameObject.SetActive(true);
        m_currentPage = nextPage;
    }

    public void StartInstruction()
    {
        m_bgImg.enabled = true;
        m_currentPage = 0;
        this.gameObject.SetActive(true);
        m_pageList[m_currentPage].gameObject.SetActive(true);
    }

    public void BackHome()
    {
        m_pageList[m_currentPage].gameObject.SetActive(false);
        this.gameObject.SetActive(false);
        m_currentPage = 0;
        m_bgImg.enabled = false;
    }
}
