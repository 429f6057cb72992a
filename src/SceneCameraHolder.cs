/*
 * A scene singleton that switches between the normal and menu cameras by toggling their objects
 * and reports the active one, or null if neither is active. It plays the crit animation only while
 * the normal camera is active. instance is assigned in Start, so it is null until then.
 */
using UnityEngine;

public class SceneCameraHolder : MonoBehaviour
{
	public static SceneCameraHolder instance;
	
	[SerializeField] Camera normalCamera;
	[SerializeField] Camera menuCamera;
	
	[SerializeField] Animation critAnim;

	void Start()
	{
		instance = this;
	}

	public void SwitchCamera(bool switchToMenuCam)
	{
		normalCamera.gameObject.SetActive(!switchToMenuCam);
		menuCamera.gameObject.SetActive(switchToMenuCam);
	}

	public Camera GetMainCamera()
	{
		return normalCamera;
	}
	
	public Camera GetActiveCamera()
	{
		if (normalCamera.gameObject.activeSelf)
			return normalCamera;
		
		if (menuCamera.gameObject.activeSelf)
			return menuCamera;
		
		return null;
	}

	public void PlayCriticalAnimation()
	{
		if (normalCamera.gameObject.activeSelf)
			critAnim.Play();
	}
}
