/*
 * Sets up the settings panel in Start by finding the speed, home and close buttons among its
 * children. They are wired to cycle the play speed, change to the Title scene, or hide the panel.
 * Start then draws the speed icons and hides the parent object, so the panel begins closed. Each
 * speed change is written to PlayerPrefs at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtSettings : MonoBehaviour
{
	private Button	m_homeBt = null;
	private Button	m_speedBt = null;
	private Button	m_closeBt = null;
	private SceneManager m_sceneManager = null;
	private Image[] m_speedList;

	void Start ()
	{
		m_speedBt = transform.FindChild("SpeedBt").GetComponent<Button>();
		if(!m_speedBt)
		{
			Debug.LogError("[Error] Settings: no speedBt.");
		}

		m_homeBt = transform.FindChild("HomeBt").GetComponent<Button>();
		if(!m_homeBt)
		{
			Debug.LogError("[Error] Settings: no homeBt.");
		}
		m_closeBt = transform.FindChild("CloseBt").GetComponent<Button>();
		if(!m_closeBt)
		{
			Debug.LogError("[Error] Settings: no closeBt.");
		}
		m_speedList = m_speedBt.transform.FindChild("LevelList").GetComponentsInChildren<Image>();
		if(m_speedList.Length != SceneConstants.MAX_SPEED_NUM)
		{
			Debug.LogError("speed length is error.");
		}
		
		m_sceneManager = SingletonMonoBehaviour<SceneManager>.Instance;
		
		m_speedBt.onClick.AddListener(() => ChangeSpeed());
		m_homeBt.onClick.AddListener(() => m_sceneManager.ChangeScene(SceneManager.Scene.Title));
		m_closeBt.onClick.AddListener(() => CloseSettingsBg());
		UpdateSpeedIcon();
		// Hiding runs last, after the listeners and icons are set, so the panel is already
		// prepared whenever its parent is activated again.
		CloseSettingsBg();
	}
	void Update()
	{
	}


	private void ChangeSpeed()
	{
		// The float speed is truncated to int before stepping, then wrapped to 1..MAX_SPEED_NUM.
		// With a maximum of 3, speed 2 gives 0 and is set to 3, while speed 3 gives 1.
		m_sceneManager.m_playSpeed = ((int)m_sceneManager.m_playSpeed+1)%SceneConstants.MAX_SPEED_NUM;
		if(m_sceneManager.m_playSpeed == 0.0f)
		{
			m_sceneManager.m_playSpeed = SceneConstants.MAX_SPEED_NUM;
		}
		UpdateSpeedIcon();
		// Saved under the key held in m_playSpeedMsg, so the speed survives a restart.
		PlayerPrefs.SetFloat(m_sceneManager.m_playSpeedMsg,m_sceneManager.m_playSpeed);
		PlayerPrefs.Save();
	}

	private void UpdateSpeedIcon()
	{
		for(int i=0;i<m_speedList.Length;i++)
		{
			if(i<m_sceneManager.m_playSpeed)
			{
				m_speedList[i].color = new Color(1.0f,1.0f,1.0f,1.0f);
			}else{
				m_speedList[i].color = new Color(1.0f,1.0f,1.0f,0.5f);
			}
		}
	}

	private void CloseSettingsBg()
	{
		transform.parent.gameObject.SetActive(false);
	}
}
