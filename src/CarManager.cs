using System.Linq;

/// <summary>
/// The player's current car (saved) and its bonuses.
/// </summary>
public class CarManager
{
	public static CarManager Instance { get; } = new CarManager();

	public int GetCurrentCarID() => PlayerPrefsController.GetInt("CurrentCar", 1);

	/// <summary>The sum of the current car's bonuses of the type.</summary>
	public float GetBonus(CarBonusType type)
	{
		var car = CarContainer.Instance.GetCar(GetCurrentCarID());
		return new[] { car.bonus1, car.bonus2, car.bonus3 }.Where(b => b.type == type).Sum(b => b.value);
	}
}
