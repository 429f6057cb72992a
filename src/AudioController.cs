public class AudioController
{
	public static AudioController Instance { get; } = new AudioController();

	/// <summary>The user's music volume from the options, 0 to 1.</summary>
	public float MusicVolume => PlayerPrefsController.GetInt("MusicVolume", 100) / 100f;
}
