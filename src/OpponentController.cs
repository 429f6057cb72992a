using System.Collections;
using UnityEngine;

/// <summary>
/// An opponent on the map: what it is, the gear score left to beat, and the model that shows it,
/// taken from the pool of its kind.
/// </summary>
public class OpponentController : MonoBehaviour
{
	public Opponent opponent;
	public BigNumber health;
	public OpponentModel model;

	/// <summary>Shows the opponent's model; the previous one goes back to its pool once its defeat has played.</summary>
	public void SetOpponent(Opponent opponent)
	{
		this.opponent = opponent;
		health = opponent.gearScore;
		if (model)
			StartCoroutine(ReturnModel(model));
		var variant = opponent.type == OpponentType.Boss ? OpponentModelVariant.Boss : opponent.bonusOpponent ? OpponentModelVariant.Bonus : OpponentModelVariant.Normal;
		model = OpponentsController.Instance.GetModelPool(variant).GetRandomModel();
		model.transform.SetParent(transform, false);
		model.PrepareForShowing();
		model.SetActive(true);
	}

	IEnumerator ReturnModel(OpponentModel previous)
	{
		yield return new WaitForSeconds(previous.defeatAnimDuration);
		OpponentsController.Instance.GetModelPool(previous.variant).ReturnModel(previous);
	}
}
