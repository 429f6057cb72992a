/*
 * Runs the startup loader. After a short delay it initializes ads, keeps the screen awake, starts
 * social media init and cycles localized info texts. When the social init callback fires, it
 * initializes prefs, logs in to PlayFab and loads GameScene asynchronously, scaling the loading
 * bar by the load progress.
 */
using System.Collections;
using MIVEFEN.Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoaderManager : MonoBehaviour
{
	public LocalizedLabel infoText;
	
	public RectTransform loadingBar;

	/// <summary>
	/// The Conditional attribute removes calls to Log unless DEBUG_LOGS is defined.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_LOGS")]
	void Log(string text) {
	}

	IEnumerator Start()
    {
		// Real-time waits are not affected by Time.timeScale.
		yield return new WaitForSecondsRealtime(0.2f);
		
		MIVEFEN.Ads.AdManagerBase<AdManager>.Instance.Init();

		yield return null;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		SocialMedia.Init(FacebookInitResult);
		StartCoroutine(nameof(InfoTextCoroutine));
		
		yield return null;
		
		// chce poczekać na inicjalizacje ads
		if (PlayerPrefsController.GetInt("CanAutoLogGPS", 1) == 1)
		{
			// Runs only when the stored CanAutoLogGPS value is 1, which is also the default when
			// the key is unset.
			SocialMedia.LoginToGoogle();
		}
	}

	void FacebookInitResult(bool logged)
	{
		// The logged flag is not read; prefs init, login and scene loading go ahead either way.
		PlayerPrefsController.Init();
		PlayfabManager.Instance.LogIn();
			
		StartCoroutine (nameof(LoadingCoroutine));
	}

	IEnumerator LoadingCoroutine()
	{
		yield return null;
		AsyncOperation loading = SceneManager.LoadSceneAsync("GameScene");
		// The loop ends when the load completes, unless the scene change destroys this object
		// first.
		while (loading.progress < 1)
		{
			Log ("load progress: " + loading.progress.ToString ("F3"));
			var scale = loadingBar.localScale;
			// A progress of 0.45 sets the bar's x scale to 0.45 of its full width.
			scale.x = loading.progress;
			loadingBar.localScale = scale;
			yield return null;
		}
		
		MIVEFEN.Ads.AdManagerBase<AdManager>.Instance.MarkLoaderFinished();
	}

	IEnumerator InfoTextCoroutine()
	{
		// Each key is shown for three real-time seconds, so the five keys cover 15 seconds; after
		// the loop the label keeps the last text.
		var infoTexts = new[]
		{
			"loader_var1_1",
			"loader_var1_2",
			"loader_var1_3",
			"loader_var2_1",
			"loader_var2_2"
		};
		
		foreach (var infoText in infoTexts)
		{
			this.infoText.Refresh(infoText);
			yield return new WaitForSecondsRealtime(3f);
		}
	}
}
