using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The blueprint pop-up: a car's name and blueprint, played in; it closes by its button or, as a
/// passing copy, goes when its clip ends.
/// </summary>
public class BlueprintAnimationController : MonoBehaviour, IClose
{
	public Text nameText;
	public Image icon;
	public Animation anim;
	public GameObject closeButton;

	public void Set(string carName, Sprite sprite, bool closable = true)
	{
		nameText.text = carName;
		icon.sprite = sprite;
		closeButton.SetActive(closable);
	}

	public void Play(bool destroyWhenDone = false)
	{
		gameObject.SetActive(true);
		anim.Play();
		if (destroyWhenDone)
			Destroy(gameObject, anim.clip.length);
	}

	public void Close() => gameObject.SetActive(false);
}
