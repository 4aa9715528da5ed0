/*
 * Steps the opponent count on the SceneManager singleton through 1..MAX_OPPONENTS_NUM. That many
 * icons under "OpponentsList" are filled with one colour and the others fade to half alpha.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BtOpponentsSelect : MonoBehaviour
{
	private SceneManager m_sceneManager;
	private Image[] m_opponentsList;

	void Awake()
	{
		if(!SingletonMonoBehaviour<SceneManager>.Instance)
		{
			Debug.Log("cant find sceneManager.");
		}
		m_sceneManager = SingletonMonoBehaviour<SceneManager>.Instance;
		m_opponentsList = transform.FindChild("OpponentsList").GetComponentsInChildren<Image>();
		if(m_opponentsList.Length != SceneConstants.MAX_OPPONENTS_NUM)
		{
			Debug.LogError("opponents length is error.");
		}
	}

	void Start ()
	{
		UpdateList();
	}

	public void SelectNext()
	{
		// The count never stays at 0: MAX_OPPONENTS_NUM-1 wraps to 0 and is raised to the maximum,
		// and the maximum wraps back to 1.
		m_sceneManager.OpponentsNum = (m_sceneManager.OpponentsNum+1)%SceneConstants.MAX_OPPONENTS_NUM;
		if(m_sceneManager.OpponentsNum == 0)
		{
			m_sceneManager.OpponentsNum = SceneConstants.MAX_OPPONENTS_NUM;
		}
		UpdateList();
	}

	private void UpdateList()
	{
		for(int i=0;i<m_opponentsList.Length;i++)
		{
			if(i<m_sceneManager.OpponentsNum)
			{
				m_opponentsList[i].color = new Color(1.0f,0.56078434f,0.0f,1.0f);
			}else{
				m_opponentsList[i].color = new Color(1.0f,1.0f,1.0f,0.5f);
			}
		}
	}
}
