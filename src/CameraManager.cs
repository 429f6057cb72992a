using UnityEngine;

/// <summary>
/// The game camera's framings of the car: 0 is the view from the back.
/// </summary>
public class CameraManager : MonoBehaviour
{
	public static CameraManager instance;

	public int activeFrame;
	public LightController lightController;
	public Transform sun;

	void Awake()
	{
		instance = this;
	}

	/// <summary>At the game's start the sun turns for the current car and view.</summary>
	void Start() => lightController.Init(sun);

	public int GetActiveFrame() => activeFrame;
}
