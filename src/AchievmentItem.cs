using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using MIVEFEN.Localization;

/// <summary>
/// A row of the achievements panel: stars for the levels reached, the description, a progress bar
/// that glows once the next level can be collected, and an effect played on an upgrade.
/// </summary>
public class AchievmentItem : MonoBehaviour
{
	public int id;
	public AchievmentPaneController controller;
	[System.NonSerialized]
	public Achievment achieType;
	public LocalizedLabel description;
	public GameObject[] stars;
	public RectTransform progressBar;
	public GameObject fullBarAnim;
	public Button collectButton;
	public GameObject upgradeEffect;
	public bool animBlock;

	bool CanUpgrade => achieType != null && achieType.CanUpgrade();

	public void SetID(int id) => this.id = id;

	public void SetStarts(int level)
	{
		for (int i = 0; i < stars.Length; i++)
			stars[i].SetActive(i < level);
	}

	public void RefreshButton() => collectButton.interactable = CanUpgrade;

	public void UpdateButton() => collectButton.image.sprite = collectButton.interactable ? SpriteHolder.instance.orangeButtonSprite : SpriteHolder.instance.grayButtonSprite;

	/// <summary>Fills the bar by the amount over the requirement; it glows unless the glow is blocked.</summary>
	public void UpdateProgressBar()
	{
		float fill = achieType == null ? 0f : Mathf.Clamp01((float)(achieType.Amount / AchievmentManager.Instance.GetAmountReq(id)));
		progressBar.localScale = new Vector3(fill, 1f, 1f);
		fullBarAnim.SetActive(!animBlock && CanUpgrade);
	}

	/// <summary>The collect button: a row that can be collected goes up a level, as CollectAll does for every row.</summary>
	public void Collect()
	{
		if (!CanUpgrade)
			return;
		PlayAnimCoroutine();
		AchievmentManager.Instance.UpgradeAchievment(id);
		controller.Refresh(true);
	}

	public void PlayAnimCoroutine() => StartCoroutine(PlayAnim());

	IEnumerator PlayAnim()
	{
		upgradeEffect.SetActive(true);
		yield return new WaitForSeconds(1f);
		upgradeEffect.SetActive(false);
	}
}
