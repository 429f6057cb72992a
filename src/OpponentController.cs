using UnityEngine;

/// <summary>
/// An opponent on the map: what it is and the gear score left to beat.
/// </summary>
public class OpponentController : MonoBehaviour
{
	public Opponent opponent;
	public BigNumber health;

	public void SetOpponent(Opponent opponent)
	{
		this.opponent = opponent;
		health = opponent.gearScore;
	}
}
