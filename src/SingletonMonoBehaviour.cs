/*
 * Single-instance base class: Instance finds and caches the first loaded T, and CheckInstance
 * destroys the whole GameObject of any other copy.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> :MonoBehaviour where T : MonoBehaviour
{
	private static T instance;
	public static T Instance
	{
		get
		{
			if( instance == null )
			{
				instance = (T)FindObjectOfType(typeof(T));
			}

			return instance;
		}
	}

	
	protected void Awake()
	{
		CheckInstance();
	}
	
	protected bool CheckInstance()
	{
		if (this == Instance) return true;
		Destroy(this.gameObject);
		return false; 
	}
}
