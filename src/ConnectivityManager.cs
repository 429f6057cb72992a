/*
 * Reports whether the device has any network route, using Unity's reachability flag.
 */
using UnityEngine;

public class ConnectivityManager
{
	public static ConnectivityManager Instance { get; } = new ConnectivityManager();

	public bool IsInternetConnected() => Application.internetReachability != NetworkReachability.NotReachable;
}
