/*
 * Holds the car list as a ScriptableObject loaded from Resources on first use. Each CarData has
 * three bonus slots, which CarManager sums by type for the current car.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum CarBonusType
{
	IdleGold,
	TapDamage,
	SkillDuration
}

[Serializable]
public class CarBonus
{
	public CarBonusType type;
	public float value;
}

[Serializable]
public class CarData
{
	public int id;
	public string localizationId;
	public string prefabName;
	public CarBonus bonus1;
	public CarBonus bonus2;
	public CarBonus bonus3;
}

/// <summary>
/// The cars (Resources/Cars); ids start at 1.
/// </summary>
public class CarContainer : ScriptableObject
{
	public List<CarData> cars;

	static CarContainer instance;
	/// <summary>
	/// Loads the asset on the first access and caches it. If no asset is found, the cache stays
	/// null and the next access tries to load again.
	/// </summary>
	public static CarContainer Instance => instance ? instance : instance = Resources.Load<CarContainer>("Cars");

	/// <summary>
	/// Searches the list in order and returns null when no car has the id.
	/// </summary>
	public CarData GetCar(int id) => cars.Find(c => c.id == id);
}
