using UnityEngine;

/// <summary>
/// The stage progress bar; its animation is held while a full-screen window is open.
/// </summary>
public class ProgressBarController : MonoBehaviour
{
	public static ProgressBarController instance;

	public bool BlockAnimation { get; set; }

	void Awake() => instance = this;
}
