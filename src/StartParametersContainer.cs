using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's fixed balance values (Resources/StartParameters).
/// </summary>
public class StartParametersContainer : ScriptableObject
{
	/// <summary>By CardType: what one card level adds.</summary>
	public List<float> cardBonusPerLevel;

	static StartParametersContainer data;
	public static StartParametersContainer Data => data ? data : data = Resources.Load<StartParametersContainer>("StartParameters");
}
