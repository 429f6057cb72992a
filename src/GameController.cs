using UnityEngine;

/// <summary>
/// The game scene's controller: the game's start and taps on the current opponent.
/// </summary>
public partial class GameController : MonoBehaviour
{
	public static GameController Instance;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The game's start: init is done, the store opens if Google sign-in came during loading, the
	/// offline earnings are paid and the loader's splash goes.
	/// </summary>
	void Start()
	{
		GameManager.initDone = true;
		if (SocialMedia.IsLoggedToGoogle())
			iapStore.Init();
		AddSoftFromOff.AddOfflineSoft();
		if (MainLoaderSplash.instance)
			MainLoaderSplash.instance.DestroyLoader();
	}

	/// <summary>
	/// Each tap takes the player's gear score off the current opponent; a beaten opponent pays its
	/// reward and the next one comes. Reaching the next stage counts as a stage won for the rater,
	/// and the map takes that stage's variant. The opponent's model plays the tap and the defeat.
	/// </summary>
	public void Tap(int count)
	{
		var current = OpponentsController.Instance.opponents[0];
		current.health -= PlayerGearScoreController.GetForcedTotalGearScore() * count;
		PlayerPrefsController.SetInt("Taps", PlayerPrefsController.GetInt("Taps") + count);
		current.model.PlayTappedAnim();
		if (current.health > 0)
			return;
		current.model.PlayDefeatAnim();
		PlayerAmountController.Instance.SoftAmount += GameManager.RewardForOpponent(current.opponent);
		var stage = StagesManager.StageIndex;
		StagesManager.OpponentDefeated();
		PlayerPrefsController.SetInt("OpponentsDefeated", PlayerPrefsController.GetInt("OpponentsDefeated") + 1);
		var nextStage = StagesManager.StageIndex != stage;
		if (nextStage)
			StandardRater.Instance.StageWon();
		current.SetOpponent(StagesManager.LoadCurrentOpponent() ?? current.opponent);
		if (MapController.instance)
		{
			MapController.instance.PlayDefeatAnim();
			MapController.instance.PlayRewardParticles(true, false);
			if (nextStage)
				MapController.instance.SetVariant(StagesManager.LoadCurrentStage().mapVariant);
		}
	}
}
