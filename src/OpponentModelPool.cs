/*
 * A pool of inactive opponent models built from a prefab list, and Populate must run first.
 * GetRandomModel takes a random unused model; when none are left, returned models are reused, or a
 * new one is spawned if none have been returned. ReturnModel reparents, hides and cleans up a
 * model and holds it until the free list runs out.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpponentModelPool : MonoBehaviour
{
	public OpponentModelVariant variant;
	
	List<OpponentModel> models = new List<OpponentModel>();
	List<OpponentModel> usedModels = new List<OpponentModel>();

	List<GameObject> prefabs;
	int spawnedCount;
	Transform tf;

	public void Populate(List<GameObject> prefabs, int count = -1)
	{
		this.prefabs = prefabs;
		if (prefabs.Count == 0)
			return;
		
		tf = transform;
		var availableCount = prefabs.Count;
		// A count of -1 spawns one model per prefab, and other counts cycle through the prefabs; 5
		// with two prefabs spawns 0, 1, 0, 1, 0.
		var total = count == -1 ? availableCount : count;

		for (var i = 0; i < total; i++)
		{
			SpawnNew(prefabs[i % availableCount]);
		}
	}

	void SpawnNew(GameObject prefab)
	{
		var g = Instantiate(prefab, tf);
		var model = g.GetComponent<OpponentModel>();
		if (model)
		{
			model.Init();
			model.variant = variant;
			model.SetActive(false);
			models.Add(model);
		}
		
		// The count rises even when the prefab has no OpponentModel, so the next spawn moves on in
		// the cycle.
		++spawnedCount;
	}

	public OpponentModel GetRandomModel()
	{
		if (models.Count == 0)
		{
			if (usedModels.Count > 0)
			{
				// used up all prefabs -- reinsert them
				models = usedModels;
				usedModels = new List<OpponentModel>();
			}
			else
			{
				// Continues the prefab cycle from where Populate stopped.
				SpawnNew(prefabs[spawnedCount % prefabs.Count]);
			}
		}

		return models.PopRandom();
	}

	public void ReturnModel(OpponentModel model)
	{
		model.transform.SetParent(transform, false);
		model.SetActive(false);
		model.Cleanup();
		usedModels.Add(model);
	}
}
