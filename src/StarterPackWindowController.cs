using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The base of the starter pack windows: shows a pack's IAP data as title, bonuses and price.
/// </summary>
public abstract class StarterPackWindowController : MonoBehaviour, IClose
{
	public IAPData data;
	public string iapID;
	public Image headerImage;
	public Text title;
	public Text price;
	public StarterPackBonusView[] bonuses;
	public PerkBonusView perksBonuses;

	public virtual void Show(int index)
	{
		data = IAPContainer.Instance.GetStarterPackIAP(index);
		SetTitle();
		SetBonuses();
		SetPrice(data.iapID);
		gameObject.SetActive(true);
		GUIController.instance.AddToBackQueue(gameObject);
	}

	public virtual void Close()
	{
		gameObject.SetActive(false);
		GUIController.instance.RemoveFromBakcQueue();
	}

	public abstract void SetBonuses();

	protected virtual void SetTitle()
	{
	}

	public void SetPrice(string iapID) => price.text = IAPManager.instance ? IAPManager.instance.GetPrice(iapID) : string.Empty;
}
