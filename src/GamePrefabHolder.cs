using System;
using UnityEngine;

/// <summary>
/// The car models, found by prefab name; the garage shows the same models as the map.
/// </summary>
public class GamePrefabHolder : MonoBehaviour
{
	public static GamePrefabHolder instance;

	public GameObject[] cars;

	void Awake()
	{
		instance = this;
	}

	public GameObject GetCar(string prefabName, bool garage) => Array.Find(cars, c => c.name == prefabName);
}
