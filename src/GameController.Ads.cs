/*
 * Toggles the window blur and ties offline earnings to the app's life: pausing or quitting saves
 * opponent info, and resuming pays offline soft.
 */
using UnityEngine;

public partial class GameController
{
	/// <summary>Set while an ad popup may show a video.</summary>
	public bool offlineAds;
	public GameObject windowBlur;

	public void addBlurOnWindow() => windowBlur.SetActive(true);

	public void removeBlurOnWindow() => windowBlur.SetActive(false);

	void OnApplicationPause(bool pause)
	{
		if (pause)
			AddSoftFromOff.SaveOpponentInfo();
		else
			AddSoftFromOff.AddOfflineSoft();
	}

	void OnApplicationQuit() => AddSoftFromOff.SaveOpponentInfo();
}
