/*
 * Builds and manages the scrolling list of part upgrades. Init spawns one BasicUpgradeItem per
 * entry of upgradeTypeOrder, in that order, and the index-based loops rely on the list matching
 * it. Parts at level 0 start hidden, except Tap, and each refresh reveals the row after any row
 * with a level. The multiplier (x1, x10, x100, max) sets how many levels a purchase targets; for
 * max it is found by searching what the player can afford. Show subscribes to currency, skill,
 * card and achievement events, and Close removes the same handlers.
 */
using System;

using System.Collections.Generic;

using MIVEFEN.Localization;

using UnityEngine;

using UnityEngine.UI;



public class BasicUpgradeItemsController : MenuObject

{

	/// <summary>
	/// Display and unlock order; index i of the item list corresponds to index i here.
	/// </summary>
	public static readonly BasicUpgradeType[] upgradeTypeOrder = new BasicUpgradeType[26]
	{
		BasicUpgradeType.Tap,
		BasicUpgradeType.SteeringWheel,
		BasicUpgradeType.Engine,
		BasicUpgradeType.Gears,
		BasicUpgradeType.Brakes,
		BasicUpgradeType.Wheels,
		BasicUpgradeType.Tires,
		BasicUpgradeType.Rims,
		BasicUpgradeType.Suspension,
		BasicUpgradeType.Intercooler,
		BasicUpgradeType.Suppresor,
		BasicUpgradeType.Clutch,
		BasicUpgradeType.Flywheel,
		BasicUpgradeType.IntakeSystem,
		BasicUpgradeType.Accelerator,
		BasicUpgradeType.Electronics,
		BasicUpgradeType.Injector,
		BasicUpgradeType.ExhaustSystem,
		BasicUpgradeType.Aerodynamics,
		BasicUpgradeType.Spoiler,
		BasicUpgradeType.Alternator,
		BasicUpgradeType.BatteryAndCables,
		BasicUpgradeType.WeightReduction,
		BasicUpgradeType.Pistons,
		BasicUpgradeType.ABS,
		BasicUpgradeType.Turbocharger
	};



	/// <summary>
	/// Set in Awake; rows reach the controller through it for purchases and refreshes.
	/// </summary>
	public static BasicUpgradeItemsController instance;



	public LocalizedLabel UpgradeMultiplierInfo;



	public GameObject prefabBasicUpgradeItem;



	public VerticalLayoutGroup verticalLayoutGroup;



	public TextManager softValue;



	public BigNumberAnimator softAnimator;



	public ScrollRect scroll;



	private UpgradeMultiplierEnum upgradeMultiplierEnum = UpgradeMultiplierEnum.x1;



	private List<BasicUpgradeItem> BasicUpgradeItemsList = new List<BasicUpgradeItem>();



	public BasicUpgradeItem GetBasicUpgradeItem(int index)

	{
		return BasicUpgradeItemsList[index];
	}



	private void Awake()

	{
		instance = this;
	}



	public override void Close()

	{
		base.Close();
		PlayerAmountController.Instance.SoftAction -= RefreshUpgradeButtons;
		PlayerAmountController.Instance.SoftAction -= RefreshSoftValue;
		BasicUpgradeSkillsManager.onSkillChanged -= UpdateGearScoreBonus;
		CardManager.Instance.RefreshAction -= OnCardRefresh;
		AchievmentManager.onAchievementsChanged -= UpdateGearScoreBonus;
		softAnimator.StopAnimation();
		DisableButtonEffects();
	}



	private void OnCardRefresh(bool obj)

	{
		// The event argument is ignored; every row re-reads its card bonuses.
		foreach (BasicUpgradeItem basicUpgradeItem in BasicUpgradeItemsList)

		{
			basicUpgradeItem.UpdateCardBonuses();
		}
	}



	private void DisableButtonEffects()

	{
		// Stops at the first row not active in the hierarchy, since rows are revealed in order.
		for (int i = 0; i < BasicUpgradeItemsList.Count && BasicUpgradeItemsList[i].gameObject.activeInHierarchy; i++)

		{
			BasicUpgradeItemsList[i].OnHide();
		}
	}



	public void RefreshUpgradeButtons()

	{
		UpdateBasicUpgradeCost();
		for (int i = 0; i < BasicUpgradeItemsList.Count; i++)

		{
			BasicUpgradeItemsList[i].RefreshBuyButton();
			// After row i is refreshed, row i+1 is shown if part i has a level above 0. The loop
			// ends at the first part still at level 0 or at the last row. Example: with Tap at
			// level 3 and SteeringWheel at 0, both rows are refreshed, the second is revealed, and
			// the loop stops.
			if (i < upgradeTypeOrder.Length - 1 && BasicUpgradeParametersManager.GetUpgradeLv(upgradeTypeOrder[i]) > 0)

			{
				if (!BasicUpgradeItemsList[i + 1].gameObject.activeSelf)

				{
					BasicUpgradeItemsList[i + 1].gameObject.SetActive(true);
				}
			}
			else

			{
				break;
			}
		}
	}



	public void RefreshSoftValue()

	{
		softAnimator.SetDesiredNumber(PlayerAmountController.Instance.SoftAmount);
	}



	private void Update()

	{
		// The text follows the animator only while it is animating.
		if (softAnimator.IsAnimating())

		{
			softValue.SetText("{0}" + $"  {softAnimator.ComputedValueString()}", IconIndex.Cash);
		}
	}



	public void Init()

	{
		foreach (BasicUpgradeType upgradeType in upgradeTypeOrder)

		{
			SpawnUpgradeItem(upgradeType, upgradeType == BasicUpgradeType.Tap);
		}
		RefreshUpgradeButtons();
		RefreshSoftValue();
	}



	private void SpawnUpgradeItem(BasicUpgradeType upgradeType, bool isFirst)

	{
		GameObject itemObject = UnityEngine.Object.Instantiate(prefabBasicUpgradeItem, verticalLayoutGroup.transform);
		RectTransform rectTransform = itemObject.GetComponent<RectTransform>();
		Vector3 localPosition = rectTransform.localPosition;
		// Zeroing local z and setting unit scale keep the instance flat inside the layout group.
		localPosition.z = 0f;
		rectTransform.localPosition = localPosition;
		itemObject.transform.localScale = new Vector3(1f, 1f, 1f);
		BasicUpgradeItem item = itemObject.GetComponent<BasicUpgradeItem>();
		item.controller = this;
		BasicUpgradeItemsList.Add(item);
		int upgradeLv = BasicUpgradeParametersManager.GetUpgradeLv(upgradeType);
		// The target level is the current level plus the multiplier's integer value.
		item.Init(BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(upgradeType, upgradeLv), BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(upgradeType, upgradeLv + (int)upgradeMultiplierEnum));
		// Tap is always visible; other parts without a level start hidden until
		// RefreshUpgradeButtons reveals them.
		if (BasicUpgradeParametersManager.GetUpgradeLv(upgradeType) == 0 && !isFirst)

		{
			item.gameObject.SetActive(false);
		}
	}



	public void UpdateGearScoreBonus()

	{
		foreach (BasicUpgradeItem basicUpgradeItem in BasicUpgradeItemsList)

		{
			basicUpgradeItem.UpdateBonuses();
		}
	}



	public void SwitchUpgradeMultiplier()

	{
		// Cycles x1 → x10 → x100 → max → x1, relabels the button and reprices every row.
		switch (upgradeMultiplierEnum)

		{
		case UpgradeMultiplierEnum.x1:
			upgradeMultiplierEnum = UpgradeMultiplierEnum.x10;
			break;
		case UpgradeMultiplierEnum.x10:
			upgradeMultiplierEnum = UpgradeMultiplierEnum.x100;
			break;
		case UpgradeMultiplierEnum.x100:
			upgradeMultiplierEnum = UpgradeMultiplierEnum.max;
			break;
		case UpgradeMultiplierEnum.max:
			upgradeMultiplierEnum = UpgradeMultiplierEnum.x1;
			break;
		}
		UpgradeMultiplierInfo.localizationId = $"basicupgrades_multiplier_{upgradeMultiplierEnum.ToString()}";
		UpgradeMultiplierInfo.Refresh();
		RefreshUpgradeButtons();
	}



	private int MaxLevel(BasicUpgradeItem basicUpgrade)

	{
		// Finds the largest affordable level count up to about 1000 with a halving search. The
		// first probe is 1000 levels. Each affordable probe is recorded and raised by the next
		// step, and each unaffordable one is lowered, with steps of 500, 250, 125, 63 and so on
		// down to 1. The search ends one try after the step first reaches 1, on the eleventh try.
		// If nothing is affordable the result stays 1, and a result of 0 also becomes 1. Every
		// probe passes through CanBuyLevel, which stores valid probes in the item's
		// basicUpgradeParameterToBuy.
		int limit = 1000;
		int step = limit;
		int probe = limit;
		int result = 1;
		bool searching = true;
		bool lastStep = false;
		int iterations = 1;
		float remaining = limit;
		while (remaining > 1f)

		{
			remaining /= 2f;
			iterations++;
		}
		iterations++;
		BigNumber softAmount = PlayerAmountController.Instance.SoftAmount;
		while (searching && iterations > 0)

		{
			step = Mathf.Clamp(Mathf.CeilToInt(step / 2f), 1, limit);
			if (basicUpgrade.CanBuyLevel(softAmount, BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(basicUpgrade.basicUpgradeType, basicUpgrade.basicUpgradeParameter.lv + probe)))

			{
				result = probe;
				probe += step;
			}
			else

			{
				probe -= step;
			}
			if (lastStep)

			{
				searching = false;
			}
			if (step == 1)

			{
				lastStep = true;
			}
			iterations--;
		}
		return (result != 0) ? result : 1;
	}



	public void UpdateBasicUpgradeCost()

	{
		// Reprices rows in order, targeting the current level plus the multiplier's level count,
		// or MaxLevel per row for max. It stops after the first part still at level 0, so rows
		// beyond it are not updated.
		int levels = (int)upgradeMultiplierEnum;
		foreach (BasicUpgradeItem basicUpgradeItem in BasicUpgradeItemsList)

		{
			if (upgradeMultiplierEnum == UpgradeMultiplierEnum.max)

			{
				levels = MaxLevel(basicUpgradeItem);
			}
			basicUpgradeItem.ResetButtonState();
			basicUpgradeItem.UpdateValues(BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(basicUpgradeItem.basicUpgradeType, basicUpgradeItem.basicUpgradeParameter.lv + levels));
			if (BasicUpgradeParametersManager.GetUpgradeLv(basicUpgradeItem.basicUpgradeType) == 0)

			{
				break;
			}
		}
	}



	public UpgradeMultiplierEnum GetUpgradeMultiplierEnum()

	{
		return upgradeMultiplierEnum;
	}



	public void BuyUpgrade(BasicUpgradeItem basicUpgradeItem)

	{
		// Buys the item's stored target, then computes a new target from the new level with the
		// same multiplier and pushes both parameters to the item. For max, MaxLevel runs after the
		// purchase.
		BasicUpgradeParametersManager.BuyUpgrade(basicUpgradeItem.basicUpgradeParameterToBuy);
		BasicUpgradeType type = basicUpgradeItem.basicUpgradeType;
		int levels = (int)upgradeMultiplierEnum;
		if (upgradeMultiplierEnum == UpgradeMultiplierEnum.max)

		{
			levels = MaxLevel(basicUpgradeItem);
		}
		int upgradeLv = BasicUpgradeParametersManager.GetUpgradeLv(type);
		BasicUpgradeParameter currentParameter = BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(type, upgradeLv);
		BasicUpgradeParameter nextParameter = BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(type, upgradeLv + levels);
		basicUpgradeItem.UpdateBasicUpgradeItem(currentParameter, nextParameter);
	}



	private BasicUpgradeItem GetBasicUpgradeItemByBasicUpgradeType(BasicUpgradeType basicUpgradeType)

	{
		// Linear search; returns null when no row has that type.
		foreach (BasicUpgradeItem basicUpgradeItem in BasicUpgradeItemsList)

		{
			if (basicUpgradeItem.basicUpgradeType == basicUpgradeType)

			{
				return basicUpgradeItem;
			}
		}
		return null;
	}



	public void BoughtBasicUpgradeItem(BasicUpgradeType type)

	{
	}



	public override void Show()

	{
		// Refreshes bonuses before buttons so prices and scores use current multipliers. It sets
		// the currency text directly from the animator's value, then subscribes the handlers that
		// Close removes.
		base.Show();
		UpdateGearScoreBonus();
		RefreshUpgradeButtons();
		softValue.SetText("{0}" + $"  {softAnimator.SetValue(PlayerAmountController.Instance.SoftAmount)}", IconIndex.Cash);
		PlayerAmountController.Instance.SoftAction += RefreshUpgradeButtons;
		PlayerAmountController.Instance.SoftAction += RefreshSoftValue;
		BasicUpgradeSkillsManager.onSkillChanged += UpdateGearScoreBonus;
		CardManager.Instance.RefreshAction += OnCardRefresh;
		AchievmentManager.onAchievementsChanged += UpdateGearScoreBonus;
	}
}
