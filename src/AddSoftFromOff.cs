/*
 * Works out the soft currency earned while the app was closed. SaveOpponentInfo stores server
 * time, opponent gear score and reward as time|gearScore|reward. On return, AddOfflineSoft either
 * opens the offline ad popup or adds GetOfflineSoft straight away. GetOfflineSoft turns the
 * seconds since that save into whole wins, each worth the saved reward scaled by car and ascend
 * bonuses. Time covered by the cash multiplier counts twice.
 */
using UnityEngine;
using System;

public class AddSoftFromOff
{
	const string prefsKey = "ApplicationOffData";

	/// <summary>
	/// Ten minutes in seconds. A shorter absence, no internet or an unfinished card tutorial pays
	/// out at once, without the popup.
	/// </summary>
	const float minTimeSinceQuitForAd = 10 * 60;

	public static void SaveOpponentInfo()
	{
		OpponentController oc = OpponentsController.Instance.opponents[0];

		//bonusowe aktualnie Oponenty maja stala nagrode
		Opponent o = oc.opponent;
		//dla bossa szukam ostatnio pokonanego !
		if (o.type == OpponentType.Boss)
		{
			o = StagesManager.GetLastDefeatedOpponent();
		}

		string sgearScore = o.gearScore.GetSaveFormat();
		string sreward;
		if (o.bonusOpponent)
		{
			//dopasowanie do ilosci nagrody zdobywanej milionami !
			sreward = (o.rewardSoft / 2).GetSaveFormat();
		}
		else
		{
			sreward = o.rewardSoft.GetSaveFormat();
		}

		//zapis informacji o nagrodzie i czasie, w którym trzeba wygraæ zeby odebraæ ni¹ kasê
		string dataToSave = string.Format("{0}|{1}|{2}", PlayfabManager.Instance.ServerTime, sgearScore, sreward);
		PlayerPrefsController.SetString(prefsKey, dataToSave);
	}

	public static void ClearOpponentInfo()
	{
		PlayerPrefsController.SetString(prefsKey, string.Empty);
	}

	public static void AddOfflineSoft()
	{
		// A set ascend flag is cleared, and this call pays nothing.
		if (AscendManager.ascendFlag)
		{
			AscendManager.ascendFlag = false;
			return;
		}
		float time = GetTimeSinceExit();
		bool connection = ConnectivityManager.Instance.IsInternetConnected();
		bool cardTutorial = TutorialController.GetCardTutorialFinish();
		if (time >= minTimeSinceQuitForAd && connection && cardTutorial)
		{
			GUIController.instance.adOffPopup.Show();
		}
		else
		{
			PlayerAmountController.Instance.forceUpdate = true;
			PlayerAmountController.Instance.SoftAmount = PlayerAmountController.Instance.SoftAmount + GetOfflineSoft();
		}
	}

	public static float GetTimeSinceExit()
	{
		string saveData = PlayerPrefsController.GetString(prefsKey, string.Empty);
		//wyliczanie ilosci sekund od ostatniego zapisu
		if (!string.IsNullOrEmpty(saveData))
		{
			string[] dataToSave = saveData.Split('|');
			DateTime lastSaveTime = DateTime.Parse(dataToSave[0]);
			//wyliczam sumaryczny czas gry od poprzedniego wejscia w timeSinceQuit = Period of time since exit
			return (float)(PlayfabManager.Instance.ServerTime - lastSaveTime).TotalSeconds;
		}
		else
		{
			return 0;
		}
	}

	public static BigNumber GetOfflineSoft()
	{
		string saveData = PlayerPrefsController.GetString(prefsKey, string.Empty);

		if (!string.IsNullOrEmpty(saveData))
		{
			string[] dataToSave = saveData.Split('|');

			float timeSinceQuit = GetTimeSinceExit();
			float doubleCashTimeInseconds = GetDoubleCashTime(timeSinceQuit);
			float fightingTime = GetTimeToBeat(new BigNumber(dataToSave[1]));
			BigNumber opponentReward = new BigNumber(dataToSave[2]);
			// Take 1000 seconds away, 200 of them under the multiplier, 10 seconds per win, a
			// reward of 50 and no bonuses. The 200 seconds give 20 wins, worth 1000. The other 800
			// seconds give 80 wins, worth 4000. The total is 4000 + 2 × 1000 = 6000.
			BigNumber doublecash = GetBonusCash(doubleCashTimeInseconds, fightingTime, opponentReward);
			timeSinceQuit -= doubleCashTimeInseconds;
			if (timeSinceQuit < 0)
			{
				timeSinceQuit = 0;
			}

			BigNumber softToAdd = GetBonusCash(timeSinceQuit, fightingTime, opponentReward);
			softToAdd += doublecash * 2;

			return softToAdd.FloorRoundedValue();
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// A preview for a given number of seconds, using the current opponent instead of the saved
	/// data; 95 seconds at 10 seconds per win gives 9 wins.
	/// </summary>
	public static string GetOfflineSoftAfterSecounds(float secounds)
	{
		OpponentController oc = OpponentsController.Instance.opponents[0];

		//bonusowe aktualnie Oponenty maja stala nagrode
		Opponent o = oc.opponent;
		//dla bossa szukam ostatnio pokonanego !
		if (o.type == OpponentType.Boss)
		{
			o = StagesManager.GetLastDefeatedOpponent();
		}

		BigNumber gearScore = o.gearScore;
		BigNumber reward = o.rewardSoft;

		//tu wyliczenie ile soft za sekunde wygenerowanych wpadnie dla playera
		float winSpeedinSec = (float)(gearScore / PlayerGearScoreController.GetForcedTotalGearScore());
		if (winSpeedinSec < 1)
		{
			winSpeedinSec = 1;
		}
		float wonInSec = ((int)(secounds / winSpeedinSec));
		return (reward * wonInSec).GetAmount();
	}

	static BigNumber GetBonusCash(float time, float timeToBeat, BigNumber opponentReward)
	{
		// Wins are truncated, so 25 seconds at 10 per win gives 2. A car bonus below 1 counts as
		// 1, the ascend idle bonus is added to it, and the soft bonus then adds its fraction on
		// top. Reward 100, car 0.5 and ascend 0.2 give 2 × 100 × 1.2 = 240, and a soft bonus of
		// 0.5 makes 360.
		float amount = ((int)(time / timeToBeat));

		float carBonus = CarManager.Instance.GetBonus(CarBonusType.IdleGold);
		if (carBonus < 1)
		{
			carBonus = 1;
		}
		float ascendBonus = AscendManager.GetAscendBonusByType(AscendType.BonusWhenIdle);
		BigNumber result = amount * (opponentReward * (carBonus + ascendBonus));
		result += result * AscendManager.GetSoftBonus();

		return result;
	}

	static float GetTimeToBeat(BigNumber gearscore)
	{
		// Seconds per win are the opponent's gear score over the player's, at least 1; 500 against
		// 100 gives 5.
		float time = (float)(gearscore / PlayerGearScoreController.GetForcedTotalGearScore());
		if (time < 1)
		{
			time = 1;
		}
		return time;
	}

	/// <summary>
	/// Uses the time saved under CashMultiplerTime. An empty value gives 0. A saved time not yet
	/// reached covers all the seconds. Otherwise the result is the seconds minus the time since the
	/// saved moment: 1000 seconds away with the saved moment 300 seconds ago gives 700, and 0 once
	/// that gap reaches the seconds.
	/// </summary>
	static float GetDoubleCashTime(float secounds)
	{
		string saveData = PlayerPrefsController.GetString("CashMultiplerTime", string.Empty);
		DateTime saveDate;
		if (string.IsNullOrEmpty(saveData))
		{
			saveDate = PlayfabManager.Instance.ServerTime;
			return 0;
		}
		else
		{
			saveDate = DateTime.Parse(saveData);
		}

		float doubleCashTimeinseconds = 0;
		if (saveDate >= PlayfabManager.Instance.ServerTime)
		{
			doubleCashTimeinseconds = secounds;
		}
		else
		{
			doubleCashTimeinseconds = (float)(saveDate - PlayfabManager.Instance.ServerTime).TotalSeconds;
			doubleCashTimeinseconds *= -1;
			if (doubleCashTimeinseconds >= secounds)
			{
				doubleCashTimeinseconds = 0;
			}
			else
			{
				doubleCashTimeinseconds = secounds - doubleCashTimeinseconds;
			}
		}
		return doubleCashTimeinseconds;
	}
}
