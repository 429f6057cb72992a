using UnityEngine;
using UnityEngine.UI;

/// <summary>The perk a pack gives: its icon and amount.</summary>
public class PerkBonusView : MonoBehaviour
{
	public Image icon;
	public Text amountText;

	public void Init(PerkType type, float amount)
	{
		icon.sprite = type == PerkType.Cash ? SpriteHolder.instance.perkCash : SpriteHolder.instance.perkKey;
		amountText.text = string.Format("+{0}", amount);
	}
}

/// <summary>One bonus of the car in the car pack: its value, and the icon of its type (by CarBonusType).</summary>
public class CarBonusView : MonoBehaviour
{
	public Text valueText;
	public GameObject[] typeIcons;

	public void Init(CarBonus bonus) => valueText.text = string.Format("+{0:0.#}%", bonus.value * 100);

	public void SetBonusActive(CarBonusType type)
	{
		for (int i = 0; i < typeIcons.Length; i++)
			typeIcons[i].SetActive(i == (int)type);
	}
}

/// <summary>The car pack's preview: the car's name and its model.</summary>
public class StarterpackCarAnimationController : MonoBehaviour
{
	public Text carName;
	public Transform carHolder;
	GameObject model;

	public void Show(string name, string prefabName)
	{
		carName.text = name;
		model = Instantiate(GamePrefabHolder.instance.GetCar(prefabName, true), carHolder);
	}

	public void Close() => Destroy(model);
}

/// <summary>The render textures that previews draw into, by slot, made while a preview needs one.</summary>
public class GlobalRenderTexture : MonoBehaviour
{
	public static GlobalRenderTexture instance;

	public readonly Texture[] textures = new Texture[2];

	void Awake()
	{
		instance = this;
	}

	public void PrepareRT(int slot) => textures[slot] = textures[slot] ?? new Texture2D(512, 512);

	public void ReleaseRT(int slot) => textures[slot] = null;
}

/// <summary>The options pane; its Google button shows whether the player is signed in, and signs in or out.</summary>
public class OptionsPane : MonoBehaviour
{
	public GameObject googleLoginButton;
	public GameObject googleLogoutButton;

	void Start() => SetGoogleButton();

	public void LoginToGoogle() => SocialMedia.LoginToGoogle();

	public void LogoutFromGoogle() => SocialMedia.LogoutFromGoogle();

	public void SetGoogleButton()
	{
		bool signedIn = SocialMedia.IsLoggedToGoogle();
		googleLoginButton.SetActive(!signedIn);
		googleLogoutButton.SetActive(signedIn);
	}
}

/// <summary>Tells the player that what they asked for needs a connection.</summary>
public class NoInternetPopup : MonoBehaviour
{
	public void Show() => gameObject.SetActive(true);
}
