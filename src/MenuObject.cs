using UnityEngine;

/// <summary>
/// A screen of the menu, shown and closed as a whole.
/// </summary>
public class MenuObject : MonoBehaviour
{
	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Close()
	{
		gameObject.SetActive(false);
	}
}

public interface IGuiControl
{
	void OnShow();

	void OnHide();
}
