/// <summary>
/// The interface's part for sign-in and the store.
/// </summary>
public partial class GUIController
{
	public OptionsPane optionsPane;
	public NoInternetPopup noInternetPopup;
}
