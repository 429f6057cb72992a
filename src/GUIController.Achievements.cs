using UnityEngine;

/// <summary>
/// The interface's part for the achievements panel and other full-screen windows.
/// </summary>
public partial class GUIController
{
	public RectTransform mainCanvas;
	public GameObject achievementsNotification;

	/// <summary>Whether a full-screen window is up.</summary>
	public bool FullScreenWindowShown { get; private set; }

	public void WillShowFullScreenWindow() => FullScreenWindowShown = true;

	public void WillHideFullScreenWindow() => FullScreenWindowShown = false;
}
