/*
 * Plays a music clip at its own volume times the music setting, with 0.8 and 0.5 giving 0.4, and
 * destroys the object after the clip's real-time length, across scene loads.
 */
using System.Collections;
using UnityEngine;

public class StartMusicController : MonoBehaviour
{
	public	AudioSource	music;

	private void	Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	private void	Start ()
	{
		StartCoroutine("WaitForEnd");
	}

	private IEnumerator	WaitForEnd()
	{
		var		time = music.clip.length;

		music.volume	*= AudioController.Instance.MusicVolume;
		music.Play();
		yield return new WaitForSecondsRealtime(time);
		Destroy(gameObject);
	}
}
