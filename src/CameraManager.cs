using UnityEngine;

/// <summary>
/// The game camera's framings of the car: 0 is the view from the back.
/// </summary>
public class CameraManager : MonoBehaviour
{
	public static CameraManager instance;

	public int activeFrame;

	void Awake()
	{
		instance = this;
	}

	public int GetActiveFrame() => activeFrame;
}
