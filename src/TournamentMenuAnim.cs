using UnityEngine;

/// <summary>
/// A looping animation of the tournament window, played while the window is open.
/// </summary>
public abstract class TournamentMenuAnim : MonoBehaviour
{
	public Animation anim;

	/// <summary>Plays the loop, from its start when restart is on, else from where it stopped.</summary>
	public void activateAnim(bool restart)
	{
		if (restart)
			anim.Rewind();
		anim.Play();
	}

	public void deactivateAnim() => anim.Stop();
}
