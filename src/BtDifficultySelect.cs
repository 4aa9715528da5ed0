/*
 * Steps the difficulty stored on the scene manager through 1..MAX_LEVEL_NUM and lights that many
 * icons under the "LevelList" child, fading the rest.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BtDifficultySelect : MonoBehaviour
{
	private SceneManager m_sceneManager;
	private Image[] m_levelList;

	void Awake()
	{
		m_sceneManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();
		if(!m_sceneManager)
		{
			Debug.Log("cant find sceneManager.");
		}
		m_levelList = transform.FindChild("LevelList").GetComponentsInChildren<Image>();
		if(m_levelList.Length != SceneConstants.MAX_LEVEL_NUM)
		{
			Debug.LogError("level length is error.");
		}
	}

	void Start ()
	{
		UpdateList();
	}

	public void SelectNext()
	{
		// Keeps the difficulty in 1..MAX_LEVEL_NUM and never at 0. With a maximum of 3, difficulty
		// 2 gives 3%3=0, which is raised to 3, and difficulty 3 gives 4%3=1.
		m_sceneManager.m_difficulty = (m_sceneManager.m_difficulty+1)%SceneConstants.MAX_LEVEL_NUM;
		if(m_sceneManager.m_difficulty == 0)
		{
			m_sceneManager.m_difficulty = SceneConstants.MAX_LEVEL_NUM;
		}
		UpdateList();
	}

	private void UpdateList()
	{
		for(int i=0;i<m_levelList.Length;i++)
		{
			// Lit icons get a colour chosen by position for the first three and a half-alpha black
			// beyond that. Unlit icons get half-alpha white.
			if(i<m_sceneManager.m_difficulty)
			{
				if(i == 0)m_levelList[i].color = new Color(0.0f,1.0f,0.17254902f,1.0f);
				else if(i == 1)m_levelList[i].color = new Color(1.0f,0.8156863f,0.21176471f,1.0f);
				else if(i == 2)m_levelList[i].color = new Color(1.0f,0.27058825f,0.0f,1.0f);
				else m_levelList[i].color = new Color(0.0f,0.0f,0.0f,0.5f);
			}else{
				m_levelList[i].color = new Color(1.0f,1.0f,1.0f,0.5f);
			}
		}
	}
}
