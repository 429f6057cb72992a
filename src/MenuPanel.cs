using UnityEngine;

/// <summary>
/// The bottom menu with its lockers.
/// </summary>
public class MenuPanel : MonoBehaviour
{
	public static MenuPanel instance;
	public LockerController lockerController;

	void Awake() => instance = this;

	public void SetLockers() => lockerController.SetLockers();
}

/// <summary>
/// The menu's lockers: hidden under a full-screen window, set back when it closes.
/// </summary>
public class LockerController : MonoBehaviour
{
	public GameObject[] lockers;

	public void HideLockers() => Show(false);

	public void SetLockers() => Show(true);

	void Show(bool active)
	{
		foreach (GameObject locker in lockers)
			locker.SetActive(active);
	}
}
