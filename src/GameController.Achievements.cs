/// <summary>
/// The count of open full-screen windows.
/// </summary>
public partial class GameController
{
	public int FullScreenWindows { get; private set; }

	public void AddFullScreenWindow() => FullScreenWindows++;

	public void RemoveFullScreenWindow() => FullScreenWindows--;
}
