using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stages and their opponents (Resources/Stages), and the player's place in them: the stage
/// and the opponent to beat next, saved.
/// </summary>
public class StagesManager : ScriptableObject
{
	const string StageKey = "CurrentStage";
	const string OpponentKey = "CurrentOpponent";

	public List<Stage> stages;

	static StagesManager data;
	static List<Stage> Stages => (data ? data : data = Resources.Load<StagesManager>("Stages")).stages;

	public static int StageIndex => PlayerPrefsController.GetInt(StageKey, 0);
	static int OpponentIndex => PlayerPrefsController.GetInt(OpponentKey, 0);

	public static Stage LoadCurrentStage() => Stages[System.Math.Min(StageIndex, Stages.Count - 1)];

	/// <summary>The opponent to beat next, or null once every stage is beaten.</summary>
	public static Opponent LoadCurrentOpponent() => StageIndex < Stages.Count ? Stages[StageIndex].opponents[OpponentIndex] : null;

	/// <summary>The opponent before the current one, or null before the first win.</summary>
	public static Opponent GetLastDefeatedOpponent()
	{
		int stage = StageIndex, opponent = OpponentIndex - 1;
		if (opponent < 0)
		{
			if (--stage < 0)
				return null;
			opponent = Stages[stage].opponents.Count - 1;
		}
		return Stages[stage].opponents[opponent];
	}

	/// <summary>Moves on to the next opponent, and to the next stage after the last one.</summary>
	public static void OpponentDefeated()
	{
		if (StageIndex >= Stages.Count)
			return;
		var next = OpponentIndex + 1;
		if (next >= Stages[StageIndex].opponents.Count)
		{
			PlayerPrefsController.SetInt(StageKey, StageIndex + 1);
			next = 0;
		}
		PlayerPrefsController.SetInt(OpponentKey, next);
	}
}
