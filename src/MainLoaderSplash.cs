/*
 * Keeps the splash object alive across scene loads and exposes it through a static instance so it
 * can later be removed through DestroyLoader.
 */
using UnityEngine;

public class MainLoaderSplash : MonoBehaviour {
	
	public static MainLoaderSplash instance;

	void Awake(){
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void DestroyLoader()
	{
		Destroy(gameObject);
	}
}
