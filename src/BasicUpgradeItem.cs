/*
 * Drives one row of the upgrade list. The row shows the part's level, its card levels and its
 * boosted gear score, plus either the gain from the next purchase or the next milestone bonus. Its
 * buy button switches between buying levels and buying a milestone skill. Init fills the row once,
 * UpdateBasicUpgradeItem and UpdateValues redraw it from the current and target parameters, and
 * RefreshBuyButton repaints the button. Level purchases go through
 * BasicUpgradeItemsController.instance, which recomputes the parameters and calls back into
 * UpdateBasicUpgradeItem. The bonus multipliers stay at 1 until UpdateBonuses fills them.
 */
using System.Collections;

using System.Collections.Generic;

using MIVEFEN.Localization;

using UnityEngine;

using UnityEngine.UI;



public class BasicUpgradeItem : MonoBehaviour, IGuiControl

{

	/// <summary>
	/// Target parameter from the latest UpdateValues call; both purchase paths pass it back into
	/// UpdateValues after buying.
	/// </summary>
	private BasicUpgradeParameter toBuy;



	/// <summary>
	/// Set on every enable and consumed by the first UpdateValues call that finds the level at 0,
	/// which scrolls the list to the bottom once.
	/// </summary>
	private bool shouldScroll;



	public BasicUpgradeItemsController controller;



	public LocalizedLabel nameDisplay;



	public ColorfulText gearScore;



	public ColorfulText levelText;



	public LocalizedLabel gearScoreToUpgrade;



	public TextManager priceToUpgrade;



	public Button buyButton;



	public BasicUpgradeType basicUpgradeType;



	public BasicUpgradeParameter basicUpgradeParameter;



	public BasicUpgradeParameter basicUpgradeParameterToBuy;



	public Image icon;



	public Text commonLevel;



	public Text rareLevel;



	public CanvasGroup fadeElement;



	public Color milestoneColor;



	public Color milestoneGray;



	public Animation milestoneButtonAnimation;



	public AudioSource upgradeButtonSound;



	public MilestoneIconsController milestoneIconsController;



	public GameObject particle;



	/// <summary>
	/// Multipliers start at 1 so values are unscaled until UpdateBonuses runs; globalBonus is the
	/// product of the performance and card multipliers.
	/// </summary>
	private float bonusPerformance = 1f;



	private float bonusFromCards = 1f;



	private float globalBonus = 1f;



	/// <summary>
	/// Fraction taken off level prices, read from rare cards; unlike bonusFromCards it is not
	/// offset by 1.
	/// </summary>
	private float cardCostBonus = 1f;



	/// <summary>
	/// Format string with one placeholder; Init replaces it with localized text.
	/// </summary>
	private string damageFormat = "DMG {0}";



	private string commonLevelString;



	private string rareLevelString;



	public Animation upgradeAnimation;



	/// <summary>
	/// Tri-state caches of what RefreshBuyButton last drew. Null forces a redraw, while true or
	/// false records the last affordable state, so sprites and price text change only when that
	/// state flips.
	/// </summary>
	private bool? normalButtonState;



	private bool? milestoneButtonState;



	public void ShowInfo()

	{
		if (BasicUpgradeSkillsManager.HasUpgradeSkills(basicUpgradeType))

		{
			GUIController.instance.ShowUpgradeInfo(basicUpgradeType);
		}
	}



	/// <summary>
	/// Reads this part's card bonuses and levels. globalBonus is recomputed only in UpdateBonuses,
	/// so card changes reach the shown gear score after that call. Clearing the button state makes
	/// the next RefreshBuyButton redraw with the new cost bonus.
	/// </summary>
	public void UpdateCardBonuses()

	{
		cardCostBonus = CardManager.Instance.GetBonus(CardType.Rare, (int)basicUpgradeParameter.basicUpgradeType);
		commonLevelString = CardManager.Instance.GetLevel(CardType.Normal, (int)basicUpgradeType).ToString();
		rareLevelString = CardManager.Instance.GetLevel(CardType.Rare, (int)basicUpgradeType).ToString();
		bonusFromCards = 1f + CardManager.Instance.GetBonus(CardType.Normal, (int)basicUpgradeParameter.basicUpgradeType);
		ResetButtonState();
	}



	public void ResetButtonState()

	{
		normalButtonState = null;
		milestoneButtonState = null;
	}



	public void UpdateBonuses()

	{
		UpdateCardBonuses();
		bonusPerformance = 1f + BasicUpgradeSkillsManager.GetAllBonus(BasicUpgradeSkillBonusType.Performance, basicUpgradeParameter.basicUpgradeType);
		// Example: a performance skill bonus of 0.5 and a normal card bonus of 0.2 give 1.5 × 1.2
		// = 1.8.
		globalBonus = bonusPerformance * bonusFromCards;
	}



	public void Init(BasicUpgradeParameter _basicUpgradeParameter, BasicUpgradeParameter _basicUpgradeParameterToBuy)

	{
		basicUpgradeType = _basicUpgradeParameter.basicUpgradeType;
		// Title keys are numbered from 1, so the enum value is shifted by one; Tap uses its own
		// key.
		int titleIndex = (int)basicUpgradeType;
		titleIndex++;
		if (_basicUpgradeParameter.basicUpgradeType == BasicUpgradeType.Tap)

		{
			nameDisplay.Refresh("basic_tapp_upgrade_title");
		}
		else

		{
			nameDisplay.Refresh($"basicupgrades_upgrade_title_{titleIndex}");
		}
		damageFormat = LocalizationManager.GetText((_basicUpgradeParameter.basicUpgradeType == BasicUpgradeType.Tap) ? "dmg_screen" : "pr_screen");
		// UpdateBasicUpgradeItem stores basicUpgradeParameter, which RefreshMilestoneIcons reads,
		// but it does so only when the target parameter is valid.
		UpdateBasicUpgradeItem(_basicUpgradeParameter, _basicUpgradeParameterToBuy);
		RefreshMilestoneIcons();
		icon.sprite = SpriteHolder.instance.GetBasicUpgradeIcon(basicUpgradeType);
		icon.SetNativeSize();
		// Parts without skills pass null, which makes the icons controller hide every milestone
		// icon.
		UpgradeSkillData skill = BasicUpgradeSkillsManager.HasUpgradeSkills(basicUpgradeType) ? BasicUpgradeSkillsContainer.Instance.GetSkill(basicUpgradeType) : null;
		milestoneIconsController.Init(skill);
	}



	public void UpdateValues(BasicUpgradeParameter _basicUpgradeParameterToBuy)

	{
		toBuy = _basicUpgradeParameterToBuy;
		bool hasSkills = BasicUpgradeSkillsManager.HasUpgradeSkills(basicUpgradeParameter.basicUpgradeType);
		int reqLevel = BasicUpgradeSkillsManager.GetReqLevel(basicUpgradeParameter.basicUpgradeType);
		if (!hasSkills)

		{
			// With no skills, the required level becomes int.MaxValue, so the "below the
			// milestone" test always passes and the row acts as a plain level upgrade.
			reqLevel = int.MaxValue;
		}
		// The gain preview is written only below the milestone level and with a valid target; at a
		// milestone the label is left for RefreshBuyButton to fill with the skill bonus.
		if (reqLevel > BasicUpgradeParametersManager.GetUpgradeLv(basicUpgradeType) && _basicUpgradeParameterToBuy.valid)

		{
			basicUpgradeParameterToBuy = _basicUpgradeParameterToBuy;
			BigNumber cost = basicUpgradeParameterToBuy.totalCost - basicUpgradeParameter.totalCost;
			cost -= cost * AscendManager.GetAscendCostBonus() * cardCostBonus;
			// Example: a target gear score of 150 and a current one of 100, with globalBonus 1.8,
			// show "+" followed by 90 formatted through damageFormat.
			BigNumber gearScoreGain = basicUpgradeParameterToBuy.gearScore - basicUpgradeParameter.gearScore;
			gearScoreGain *= globalBonus;
			string value = "+" + GetFormattedDamage(gearScoreGain);
			gearScoreToUpgrade.RefreshExplicit(value);
		}
		// Without skills, the next price is the level-cost difference; otherwise it is the current
		// skill's cost. A zero price hides the buy button and the milestone animation.
		BigNumber nextCost = (!hasSkills) ? (_basicUpgradeParameterToBuy.totalCost - basicUpgradeParameter.totalCost) : BasicUpgradeSkillsManager.GetCost(basicUpgradeParameter.basicUpgradeType);
		if (nextCost == 0.0)

		{
			milestoneButtonAnimation.Stop();
			milestoneButtonAnimation.gameObject.SetActive(false);
			buyButton.gameObject.SetActive(false);
		}
		else if (!buyButton.gameObject.activeSelf)

		{
			buyButton.gameObject.SetActive(true);
		}
		// The shown score comes from the stored parameters for this type, scaled by globalBonus;
		// damageFormat gets an empty string and the amount is passed separately.
		BigNumber currentGearScore = BasicUpgradeParametersDataController.GetBasicUpgradeParameter(basicUpgradeParameter.basicUpgradeType).gearScore;
		currentGearScore *= globalBonus;
		gearScore.SetText(string.Format(damageFormat, string.Empty), currentGearScore.GetAmount());
		commonLevel.text = commonLevelString;
		rareLevel.text = rareLevelString;
		// Rows still at level 0 fade to 0.4 alpha; a verticalNormalizedPosition of 0 is the bottom
		// of a ScrollRect.
		if (BasicUpgradeParametersManager.GetUpgradeLv(basicUpgradeType) == 0)

		{
			fadeElement.alpha = 0.4f;
			if (shouldScroll)

			{
				controller.scroll.verticalNormalizedPosition = 0f;
				shouldScroll = false;
			}
		}
		else

		{
			fadeElement.alpha = 1f;
		}
	}



	private string MilestoneName()

	{
		// Maps the next skill's bonus type to its localized name; any other type yields an empty
		// string.
		switch (BasicUpgradeSkillsManager.GetBonusTypeForNextLevel(basicUpgradeParameter.basicUpgradeType))

		{
		case BasicUpgradeSkillBonusType.Performance:
			return LocalizationManager.GetText("basicupgrades_milestones_name_1");
		case BasicUpgradeSkillBonusType.AllPerformance:
			return LocalizationManager.GetText("basicupgrades_milestones_name_2");
		case BasicUpgradeSkillBonusType.CriticalNitroChance:
			return LocalizationManager.GetText("basicupgrades_milestones_name_4");
		case BasicUpgradeSkillBonusType.CriticalNitroBonus:
			return LocalizationManager.GetText("basicupgrades_milestones_name_5");
		case BasicUpgradeSkillBonusType.GoldDropped:
			return LocalizationManager.GetText("basicupgrades_milestones_name_3");
		default:
			return string.Empty;
		}
	}



	private string MilestoneValue()

	{
		// Critical nitro bonus is shown raw and critical nitro chance is already a percentage.
		// Other types are fractions scaled by 100, so 0.25 becomes "25%".
		float bonusForNextLevel = BasicUpgradeSkillsManager.GetBonusForNextLevel(basicUpgradeParameter.basicUpgradeType);
		if (BasicUpgradeSkillsManager.GetBonusTypeForNextLevel(basicUpgradeParameter.basicUpgradeType) == BasicUpgradeSkillBonusType.CriticalNitroBonus)

		{
			return bonusForNextLevel.ToString();
		}
		if (BasicUpgradeSkillsManager.GetBonusTypeForNextLevel(basicUpgradeParameter.basicUpgradeType) == BasicUpgradeSkillBonusType.CriticalNitroChance)

		{
			return $"{bonusForNextLevel}%";
		}
		return $"{bonusForNextLevel * 100f}%";
	}



	/// <summary>
	/// The price is the total-cost difference reduced by both bonuses: a difference of 1000 with
	/// ascend bonus 0.1 and card bonus 0.05 costs 1000 × 0.85 = 850. A valid argument is also
	/// stored in basicUpgradeParameterToBuy, so repeated probes leave the last valid one there.
	/// Invalid targets always return false.
	/// </summary>
	public bool CanBuyLevel(BigNumber softAmount, BasicUpgradeParameter _basicUpgradeParameterToBuy)

	{
		if (_basicUpgradeParameterToBuy.valid)

		{
			float ascendCostBonus = AscendManager.GetAscendCostBonus();
			basicUpgradeParameterToBuy = _basicUpgradeParameterToBuy;
			BigNumber cost = basicUpgradeParameterToBuy.totalCost - basicUpgradeParameter.totalCost;
			cost *= 1f - ascendCostBonus - cardCostBonus;
			if (softAmount >= cost)

			{
				return true;
			}
		}
		return false;
	}



	private string GetFormattedDamage(BigNumber val)

	{
		return string.Format(damageFormat, val.GetAmount());
	}



	public void UpdateBasicUpgradeItem(BasicUpgradeParameter _basicUpgradeParameter, BasicUpgradeParameter _basicUpgradeParameterToBuy)

	{
		// Nothing is updated when the target is invalid. The interim score is gearScore × (1 +
		// skill bonus), so 100 with bonus 0.5 gives 150. UpdateValues then rewrites the same label
		// with the globalBonus-scaled value.
		if (_basicUpgradeParameterToBuy.valid)

		{
			basicUpgradeParameter = _basicUpgradeParameter;
			levelText.SetText(LocalizationManager.GetText("basicupgrades_upgrade_lvl"), basicUpgradeParameter.lv.ToString());
			BigNumber totalGearScore = basicUpgradeParameter.gearScore;
			totalGearScore *= BasicUpgradeSkillsManager.GetBonus(basicUpgradeParameter.basicUpgradeType);
			totalGearScore += basicUpgradeParameter.gearScore;
			gearScore.SetText(string.Format(damageFormat, string.Empty), totalGearScore.GetAmount());
			UpdateValues(_basicUpgradeParameterToBuy);
		}
	}



	private void RefreshMilestoneIcons()

	{
		int level = BasicUpgradeSkillsManager.GetLevel(basicUpgradeParameter.basicUpgradeType);
		milestoneIconsController.Refresh(level);
	}



	/// <summary>
	/// Plays the press animation and sound and waits 0.3 seconds of scaled time. It then buys
	/// through the controller and redraws this row and every other button.
	/// </summary>
	private IEnumerator UpgradePart()

	{
		if (upgradeAnimation.isPlaying)

		{
			upgradeAnimation.Rewind();
			upgradeAnimation.Stop();
		}
		upgradeAnimation.Play("Unlock_Ugrade_Press");
		upgradeButtonSound.Play();
		yield return new WaitForSeconds(0.3f);
		BasicUpgradeItemsController.instance.BuyUpgrade(this);
		UpdateValues(toBuy);
		RefreshMilestoneIcons();
		RefreshBuyButton();
		BasicUpgradeItemsController.instance.RefreshUpgradeButtons();
	}



	private IEnumerator UnlockMilestone()

	{
		if (upgradeAnimation.isPlaying)

		{
			// Resetting the clip time and sampling it puts the object back in the clip's first
			// pose before stopping.
			upgradeAnimation[upgradeAnimation.clip.name].time = 0f;
			upgradeAnimation.Sample();
			upgradeAnimation.Stop();
		}
		upgradeAnimation.Play("Unlock_Milestone_Press");
		// StartCoroutine runs this body up to its first yield at once, so this runs before
		// BuyBasicUpgradeSkill raises the level. The current skill level therefore indexes the
		// icon being unlocked.
		milestoneIconsController.Unlock(basicUpgradeParameter.basicUpgradeType);
		yield return null;
		// BuyUpgrade disabled the button; it is re-enabled one frame later.
		buyButton.interactable = true;
	}



	/// <summary>
	/// Same steps as UpgradePart, without the animation, the sound or the delay.
	/// </summary>
	private void ForceUpgrade()

	{
		BasicUpgradeItemsController.instance.BuyUpgrade(this);
		UpdateValues(toBuy);
		RefreshMilestoneIcons();
		RefreshBuyButton();
		BasicUpgradeItemsController.instance.RefreshUpgradeButtons();
	}



	public void BuyUpgrade(bool force = false)

	{
		// A normal level is bought when the part has no skills, or when it is below the next
		// milestone level and the current skill is owned; otherwise the milestone skill is bought
		// if affordable. With force false, UpgradePart delays the level purchase, so the refresh
		// at the end of this method runs first and the coroutine refreshes again after buying.
		bool hasSkills = BasicUpgradeSkillsManager.HasUpgradeSkills(basicUpgradeParameter.basicUpgradeType);
		int reqLevel = BasicUpgradeSkillsManager.GetReqLevel(basicUpgradeParameter.basicUpgradeType);
		if (!hasSkills)

		{
			reqLevel = int.MaxValue;
		}
		if ((reqLevel > BasicUpgradeParametersManager.GetUpgradeLv(basicUpgradeType) && BasicUpgradeSkillsManager.BasicUpgradeSkillIsBought(basicUpgradeParameter.basicUpgradeType)) || !hasSkills)

		{
			if (CanBuyLevel(PlayerAmountController.Instance.SoftAmount, basicUpgradeParameterToBuy))

			{
				// Clearing the cached state forces the button to redraw once the price changes.
				ResetButtonState();
				if (force)

				{
					ForceUpgrade();
				}
				else

				{
					StartCoroutine("UpgradePart");
				}
			}
		}
		else if (BasicUpgradeSkillsManager.CanBuyBasicUpgradeSkill(basicUpgradeType))

		{
			// Disabling the button blocks repeated milestone purchases until UnlockMilestone
			// re-enables it.
			buyButton.interactable = false;
			StartCoroutine("UnlockMilestone");
			BasicUpgradeSkillsManager.BuyBasicUpgradeSkill(basicUpgradeType);
			BasicUpgradeParametersManager.UpdateTotalGearScoreFromUpgrades();
		}
		UpdateValues(toBuy);
		BasicUpgradeItemsController.instance.RefreshUpgradeButtons();
		RefreshMilestoneIcons();
		RefreshBuyButton();
	}



	public void RefreshBuyButton()

	{
		// Cancels any pending hide of the milestone animation. It then draws either the level
		// price (green when affordable) or the milestone skill price (orange when affordable),
		// using gray when the price can't be paid. Each mode clears the other mode's cache, and
		// drawing is skipped while the cached state already matches.
		OnShow();
		float ascendCostBonus = AscendManager.GetAscendCostBonus();
		int reqLevel = BasicUpgradeSkillsManager.GetReqLevel(basicUpgradeParameter.basicUpgradeType);
		bool hasSkills = BasicUpgradeSkillsManager.HasUpgradeSkills(basicUpgradeParameter.basicUpgradeType);
		if (reqLevel > BasicUpgradeParametersManager.GetUpgradeLv(basicUpgradeType) || !hasSkills)

		{
			// Same discounted price as CanBuyLevel.
			BigNumber cost = basicUpgradeParameterToBuy.totalCost - basicUpgradeParameter.totalCost;
			cost *= 1f - ascendCostBonus - cardCostBonus;
			milestoneButtonState = null;
			if (PlayerAmountController.Instance.SoftAmount >= cost)

			{
				if (!normalButtonState.HasValue || !normalButtonState.Value)

				{
					normalButtonState = true;
					buyButton.image.sprite = SpriteHolder.instance.greenButtonSprite;
					priceToUpgrade.SetText("{0}" + cost.GetAmount(), IconIndex.Cash, -5);
					milestoneButtonAnimation.gameObject.SetActive(false);
					milestoneButtonAnimation.Stop();
				}
			}
			else if (!normalButtonState.HasValue || normalButtonState.Value)

			{
				normalButtonState = false;
				buyButton.image.sprite = SpriteHolder.instance.grayButtonSprite;
				priceToUpgrade.SetText("{0}" + cost.GetAmount(), IconIndex.GrayCash, -5);
				milestoneButtonAnimation.gameObject.SetActive(false);
				milestoneButtonAnimation.Stop();
			}
		}
		else

		{
			normalButtonState = null;
			if (BasicUpgradeSkillsManager.CanBuyBasicUpgradeSkill(basicUpgradeType))

			{
				if (!milestoneButtonState.HasValue || !milestoneButtonState.Value)

				{
					milestoneButtonState = true;
					gearScoreToUpgrade.RefreshExplicit($"+{MilestoneValue()} {MilestoneName()}");
					buyButton.image.sprite = SpriteHolder.instance.orangeButtonSprite;
					priceToUpgrade.SetText("{0}" + BasicUpgradeSkillsManager.GetCost(basicUpgradeParameter.basicUpgradeType).GetAmount(), IconIndex.Cash, -5);
					// The milestone animation starts only when the buy button is visible;
					// UpdateValues hides the button when the next price is zero.
					if (buyButton.gameObject.activeSelf)

					{
						milestoneButtonAnimation.gameObject.SetActive(true);
						milestoneButtonAnimation.Play();
					}
				}
			}
			else if (!milestoneButtonState.HasValue || milestoneButtonState.Value)

			{
				milestoneButtonState = false;
				gearScoreToUpgrade.RefreshExplicit($"+{MilestoneValue()} {MilestoneName()}");
				buyButton.image.sprite = SpriteHolder.instance.grayButtonSprite;
				priceToUpgrade.SetText("{0}" + BasicUpgradeSkillsManager.GetCost(basicUpgradeParameter.basicUpgradeType).GetAmount(), IconIndex.GrayCash, -5);
				milestoneButtonAnimation.gameObject.SetActive(false);
				milestoneButtonAnimation.Stop();
			}
		}
	}



	private void OnEnable()

	{
		// Re-arms the one-time scroll for the next update at level 0.
		shouldScroll = true;
	}



	private void OnDisable()

	{
		CancelAnimations();
	}



	public void OnHide()

	{
		// Hides the milestone animation after half a second unless OnShow or RefreshBuyButton
		// cancels it first.
		Invoke("CancelAnimations", 0.5f);
	}



	private void CancelAnimations()

	{
		milestoneButtonAnimation.gameObject.SetActive(false);
		milestoneButtonAnimation.Stop();
	}



	public void OnShow()

	{
		CancelInvoke("CancelAnimations");
	}
}
