using System;
using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;

/// <summary>
/// The game's backend account: the title's settings (Resources/Playfab), the login with this
/// device's saved id, and the server's clock.
/// </summary>
public class PlayfabManager : ScriptableObject
{
	public string titleId;
	public string tokenSecretKey;
	public int tokenValidTime;

	static PlayfabManager instance;
	public static PlayfabManager Instance => instance ? instance : instance = Resources.Load<PlayfabManager>("Playfab");

	/// <summary>
	/// Signs in, then takes the offset of the device clock against the server's and resends a
	/// purchase receipt that was saved but not answered.
	/// </summary>
	public void LogIn()
	{
		if (!PlayFabAuthentication.Initialized)
			PlayFabAuthentication.Initialize(titleId, Application.version, tokenSecretKey, tokenValidTime);
		var customId = PlayerPrefsController.GetString("CustomId", Guid.NewGuid().ToString("N"));
		PlayerPrefsController.SetString("CustomId", customId);
		PlayFabAuthentication.LogIn(customId, data =>
		{
			PlayFabHelper.SetTimeDiffernce(null, null, null);
			PlayFabPurchase.ResendPurchase();
		}, null, null);
	}

	/// <summary>The device clock corrected by the offset to the server's, once it is known.</summary>
	public DateTime ServerTime => DateTime.Now - (PlayFabHelper.TimeDiffernce ?? TimeSpan.Zero);
}
