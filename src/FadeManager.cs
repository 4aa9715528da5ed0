using UnityEngine;
using System.Collections;

/// <summary>
/// SceneManagerと同じオブジェクトに付き、フェードしながらシーンを切り替える
/// There is no renderer, so each fade is only its wait.
/// </summary>
public class FadeManager : MonoBehaviour {

	/// <summary>
	/// Fades out over interval, loads the scene with that build index, then fades in over interval.
	/// </summary>
	/// <param name="scene">Build index.</param>
	/// <param name="interval">Fade time.</param>
	public void LoadLevel(int scene, float interval){
		StartCoroutine (TransScene (scene, interval));
	}

	IEnumerator TransScene(int scene, float interval){
		// フェードアウト
		yield return new WaitForSeconds (interval);
		Application.LoadLevel (scene);
		// フェードイン
		yield return new WaitForSeconds (interval);
	}
}
