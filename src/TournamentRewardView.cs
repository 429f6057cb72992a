using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tournament prize: the places it is for (shown from 1), its currency's icon and amount.
/// </summary>
public class TournamentRewardView : MonoBehaviour
{
	public Text places, amount;
	public Image icon;

	public void SetReward(Reward reward)
	{
		places.text = reward.placeFrom == reward.placeTo ? (reward.placeFrom + 1).ToString() : $"{reward.placeFrom + 1}-{reward.placeTo + 1}";
		amount.text = reward.amount.ToString();
		var sprites = SpriteHolder.instance;
		icon.sprite = reward.type == 0 ? sprites.iconCash : reward.type == 1 ? sprites.iconPremium : sprites.iconCollect;
	}
}
