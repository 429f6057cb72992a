using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A leaderboard row: the place shown from 1, the player's name and score.
/// </summary>
public class FriendElement : MonoBehaviour
{
	public Text number, friendName, score;

	public int Number { set => number.text = value.ToString(); }
	public string FriendName { set => friendName.text = value; }
	public string Score { set => score.text = value; }
}
