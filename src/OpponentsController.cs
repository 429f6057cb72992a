using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The opponents on the map; the first one is fought. It starts with the saved current opponent,
/// on its stage's map variant. The model pools, one for each variant, are filled at the start
/// with the opponent model prefabs.
/// </summary>
public class OpponentsController : MonoBehaviour
{
	public static OpponentsController Instance;

	public OpponentController[] opponents;
	public OpponentModelPool[] modelPools;
	public List<GameObject> modelPrefabs;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		foreach (var pool in modelPools)
			pool.Populate(modelPrefabs);
		opponents[0].SetOpponent(StagesManager.LoadCurrentOpponent() ?? StagesManager.GetLastDefeatedOpponent());
		if (MapController.instance)
		{
			MapController.instance.SetOpponent(opponents[0]);
			MapController.instance.SetVariant(StagesManager.LoadCurrentStage().mapVariant);
		}
	}

	public OpponentModelPool GetModelPool(OpponentModelVariant variant) => Array.Find(modelPools, p => p.variant == variant);
}
