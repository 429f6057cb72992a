using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A label with a value in the value colour, in place of {0} or after the label.
/// </summary>
public class ColorfulText : MonoBehaviour
{
	public Text display;
	public string valueColor = "#FFC800";

	public void SetText(string label, string value)
	{
		var colored = $"<color={valueColor}>{value}</color>";
		display.text = label.Contains("{0}") ? label.Replace("{0}", colored) : label + colored;
	}
}
