using UnityEngine;

/// <summary>
/// The player's car blueprints, counted per car ("Blueprints_" + id).
/// </summary>
public class CarBlueprintsController
{
	public static CarBlueprintsController Instance { get; } = new CarBlueprintsController();

	/// <summary>Grants a blueprint of a random car and returns the car's id.</summary>
	public int RandomBlueprintReward()
	{
		var cars = CarContainer.Instance.cars;
		int id = cars[Random.Range(0, cars.Count)].id;
		PlayerPrefsController.SetInt("Blueprints_" + id, PlayerPrefsController.GetInt("Blueprints_" + id) + 1);
		return id;
	}
}
