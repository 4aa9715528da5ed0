/*
 * Shows the sibling object named "SettingsBg" when this object's Button is clicked. The listener
 * is added in Start, so clicks before Start has run do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtOpenSettings : MonoBehaviour
{
	private GameObject m_settingsBg;
	private Button m_openSettingsBt = null;
	// Use this for initialization
	void Start () 
	{
		m_settingsBg = transform.parent.FindChild("SettingsBg").gameObject;
		if(!m_settingsBg)
		{
			Debug.LogError("[Error] BtOpenSettings: no SettingsBg.");
		}

		m_openSettingsBt = GetComponent<Button>();
		if(!m_openSettingsBt)
		{
			Debug.LogError("[Error] BtOpenSettings: no button.");
		}

		m_openSettingsBt.onClick.AddListener(() => OpenSettingsBg());
	}

	public void OpenSettingsBg()
	{
		m_settingsBg.SetActive(true);
	}

}
