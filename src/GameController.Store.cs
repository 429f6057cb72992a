/// <summary>
/// The game's store, initialised once the player signs in to Google after the game's init.
/// </summary>
public partial class GameController
{
	public IAPManager iapStore;
}
