using System;

/// <summary>
/// The player's cards of each part (saved levels): normal cards add performance, rare cards cut
/// the part's cost, by their level times the bonus per level (Resources/StartParameters).
/// </summary>
public class CardManager
{
	public static CardManager Instance { get; } = new CardManager();

	/// <summary>Raised when cards change.</summary>
	public event Action<bool> RefreshAction;

	public int GetLevel(CardType type, int id) => PlayerPrefsController.GetInt($"Card_{type}_{id}");

	public float GetBonus(CardType type, int id) => GetLevel(type, id) * StartParametersContainer.Data.cardBonusPerLevel[(int)type];
}
