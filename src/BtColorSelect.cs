/*
 * Cycles the player's colour through SceneManager.PlayerColor each time SelectNext runs, storing
 * the new value on the scene manager and tinting the first child's Image to match. Awake finds the
 * manager by object name, while Start reads the current colour from the SceneManager singleton, so
 * both lookups must reach the same manager.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BtColorSelect : MonoBehaviour
{
	private SceneManager	m_sceneManager;
	private Image			m_userIcon;
	private Color			m_currentColor;

	// Use this for initialization
	void Awake()
	{
		m_sceneManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();
		if(!m_sceneManager)
		{
			Debug.Log("cant find sceneManager.");
		}
		m_userIcon = transform.GetChild(0).GetComponent<Image>();
	}

	void Start () 
	{
		m_currentColor = SingletonMonoBehaviour<SceneManager>.Instance.getPlayerColor();
		m_userIcon.color = m_currentColor;
	}

	public void SelectNext()
	{
		SceneManager.PlayerColor newColor = (SceneManager.PlayerColor)((int)m_sceneManager.m_playerColor+1);
		//PlayerColorNumならBlueに戻す
		if(newColor == SceneManager.PlayerColor.PlayerColorNum)
		{
			newColor = SceneManager.PlayerColor.Blue;
		}
		m_sceneManager.m_playerColor = newColor;
		m_currentColor = SceneManager.getColor(newColor);
		m_userIcon.color = m_currentColor;
	}
	
}
