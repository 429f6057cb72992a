using UnityEngine;

public interface IClose
{
	void Close();
}

/// <summary>
/// The menu button that opens the starter packs; its particles draw the eye to it.
/// </summary>
public class StarterPackButton : MonoBehaviour
{
	public GameObject particles;

	public void ActiveParticles(bool active)
	{
		particles.SetActive(active);
	}
}

/// <summary>
/// The menu button that opens the tournament; its particles draw the eye to it.
/// </summary>
public class TournamentButton : MonoBehaviour
{
	public GameObject particles;

	public void SetParticleActive(bool active)
	{
		particles.SetActive(active);
	}
}
