/// <summary>
/// The car parts, in the order of BasicUpgradeItemsController.upgradeTypeOrder.
/// </summary>
public enum BasicUpgradeType
{
	Tap,
	SteeringWheel,
	Engine,
	Gears,
	Brakes,
	Wheels,
	Tires,
	Rims,
	Suspension,
	Intercooler,
	Suppresor,
	Clutch,
	Flywheel,
	IntakeSystem,
	Accelerator,
	Electronics,
	Injector,
	ExhaustSystem,
	Aerodynamics,
	Spoiler,
	Alternator,
	BatteryAndCables,
	WeightReduction,
	Pistons,
	ABS,
	Turbocharger
}

public enum BasicUpgradeSkillBonusType
{
	Performance,
	AllPerformance,
	GoldDropped,
	CriticalNitroChance,
	CriticalNitroBonus
}

/// <summary>
/// CardManager puts the value's name into the saved key (Card_Normal_5, Card_Rare_5), so renaming a
/// value orphans saved levels.
/// </summary>
public enum CardType
{
	/// <summary>
	/// Cast to an index into cardBonusPerLevel, so Normal reads slot 0 and Rare slot 1.
	/// </summary>
	Normal,
	Rare
}
