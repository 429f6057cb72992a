using UnityEngine;

/// <summary>
/// The main camera, turned off while a full-screen window covers the scene.
/// </summary>
public class MainCam : MonoBehaviour
{
	public static MainCam instance;
	public Camera cam;

	void Awake() => instance = this;

	public void EnableCamera() => cam.enabled = true;

	public void DisableCamera() => cam.enabled = false;
}
