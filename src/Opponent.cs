using System;
using System.Collections.Generic;

public enum OpponentType
{
	Normal,
	Boss
}

[Serializable]
public class Opponent
{
	public OpponentType type;
	public BigNumber gearScore;
	public BigNumber rewardSoft;
	public bool bonusOpponent;
}

[Serializable]
public class Stage
{
	public List<Opponent> opponents;
	/// <summary>The name of the map's cube variant that the stage is fought on.</summary>
	public string mapVariant;
}
