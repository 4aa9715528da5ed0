using UnityEngine;
using UnityEngine.UI;

public class UITitle : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// 日本語以外は全て英語で
		Image[] images = gameObject.GetComponentsInChildren<Image> ();
		for (int i = 0; i < images.Length; i++) {
			// Images named with "_en" show only outside Japanese. Every other image, even one
			// without a language tag, shows only in Japanese.
			if (images [i].name.Contains ("_en")) {
				// enの時
				if (Application.systemLanguage == SystemLanguage.Japanese) {
					images [i].enabled = false;
				}
			} else {
				// jaの時
				if (Application.systemLanguage != SystemLanguage.Japanese) {
					images [i].enabled = false;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
