using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the player that something failed; its button closes it and runs the caller's onClose.
/// </summary>
public class FailPopup : MonoBehaviour, IClose
{
	public Text text, buttonText;

	Action onClose;

	public void Show(string text, string button, Action onClose)
	{
		this.text.text = text;
		buttonText.text = button;
		this.onClose = onClose;
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
		onClose?.Invoke();
	}
}
