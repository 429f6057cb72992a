using UnityEngine;
using UnityEngine.UI;

public enum IconIndex
{
	Cash,
	GrayCash,
	Premium,
	Collect
}

/// <summary>
/// A text with a currency icon: the icon's sprite tag stands in place of {0}, or before the text.
/// </summary>
public class TextManager : MonoBehaviour
{
	public Text display;

	public void SetText(string text, IconIndex? icon = null, int offset = 0)
	{
		if (icon.HasValue)
		{
			var tag = $"<sprite={(int)icon.Value}" + (offset != 0 ? $" voffset={offset}>" : ">");
			text = text.Contains("{0}") ? text.Replace("{0}", tag) : tag + text;
		}
		display.text = text;
	}
}
