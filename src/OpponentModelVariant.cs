/// <summary>
/// Which pool an opponent model belongs to; the pool stamps it on every model it spawns.
/// </summary>
public enum OpponentModelVariant
{
	Normal,
	Bonus,
	Boss
}
