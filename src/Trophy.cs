using UnityEngine;

/// <summary>
/// A trophy on the map; pressing it collects it.
/// </summary>
public class Trophy : MonoBehaviour
{
	public void TrophyCollected()
	{
		PlayerPrefsController.SetInt("Trophies", PlayerPrefsController.GetInt("Trophies") + 1);
		gameObject.SetActive(false);
	}
}
