/*
 * Tests the basic upgrade list. MakeList builds a GUI and a list from a row prefab, after first
 * setting the soft currency and the saved Tap level through PlayerPrefs "Upgrade_Tap". It then
 * applies bonuses and button states. Most tests compare the buy button's sprite by reference with
 * the three sprites captured in MakeList, and advance time with Engine.Run or Engine.Frame to
 * reach delayed purchases and unlocks. The last three tests use StartGame instead, to build the
 * list the way a real start does.
 */
using System;
using System.Linq;
using MIVEFEN.Localization;
using UnityEngine;
using Xunit;

public class UpgradeListTests : EngineTest
{
	static readonly Type[] Views = { typeof(LocalizedLabel), typeof(ColorfulText), typeof(TextManager), typeof(MilestoneIconsController), typeof(MilestoneIconController) };
	/// <summary>
	/// The tests expect grey for an unaffordable part, green for an affordable one and orange when
	/// a milestone can be bought.
	/// </summary>
	Sprite green, grey, orange;

	BasicUpgradeItemsController MakeList(BigNumber soft, int tapLevel = 0)
	{
		// These values are set before Init, because the tests expect the rows to be priced and
		// levelled from them.
		PlayerAmountController.Instance.SoftAmount = soft;
		PlayerPrefs.SetInt("Upgrade_Tap", tapLevel);
		var holder = Make<SpriteHolder>();
		// There are 26 part icons, one for each row that Init creates, and 5 milestone icons.
		holder.basicUpgradeIcons = Scene.Sprites("part", 26);
		holder.milestoneIcons = Scene.Sprites("milestone", 5);
		(green, grey, orange) = (holder.greenButtonSprite, holder.grayButtonSprite, holder.orangeButtonSprite) = (new Sprite(), new Sprite(), new Sprite());
		var gui = Scene.Add<GUIController>("GUI", null, Views);
		gui.enabled = false;
		gui.upgradeInfoWindow.SetActive(false);
		var row = Scene.Add<BasicUpgradeItem>("UpgradeRow", Scene.Prefabs(), Views);
		// A white milestone colour is what the milestone test expects on an unlocked icon.
		row.milestoneIconsController.milestoneColor = Color.white;
		var list = Make<BasicUpgradeItemsController>();
		list.prefabBasicUpgradeItem = row.gameObject;
		Scene.Wire(list, Views).Init();
		// As shown: the rows take their card and milestone bonuses.
		list.UpdateGearScoreBonus();
		// Sets each buy button's sprite from the soft amount set above.
		list.RefreshUpgradeButtons();
		return list;
	}

	static string Text(Component label) => label.GetComponentInChildren<UnityEngine.UI.Text>().text;

	[Fact]
	public void InitBuildsEveryPartInOrderAndBuyingRevealsTheNext()
	{
		var list = MakeList(100);
		var rows = Enumerable.Range(0, 26).Select(list.GetBasicUpgradeItem).ToList();
		Assert.Equal(BasicUpgradeItemsController.upgradeTypeOrder, rows.Select(r => r.basicUpgradeType));
		// Only the first part is visible at first. Buying it reveals the second part.
		Assert.Equal(new[] { true, false, false }, rows.Take(3).Select(r => r.gameObject.activeSelf));
		Assert.Equal("Tap Power", Text(rows[0].nameDisplay));

		// Passing true makes the purchase land with no engine time advanced, unlike the plain call
		// used elsewhere.
		rows[0].BuyUpgrade(true);
		Assert.Equal(new[] { true, true, false }, rows.Take(3).Select(r => r.gameObject.activeSelf));
	}

	[Fact]
	public void BuyButtonPaysAfterThePressAnimationOrStaysGrey()
	{
		var list = MakeList(5);
		var tap = list.GetBasicUpgradeItem(0);
		// Soft 5 is below the price of 10, so after half a second nothing has been bought.
		tap.BuyUpgrade();
		Engine.Run(0.5f);
		Assert.Equal(0, BasicUpgradeParametersManager.GetUpgradeLv(BasicUpgradeType.Tap));
		Assert.Same(grey, tap.buyButton.image.sprite);

		PlayerAmountController.Instance.SoftAmount = 100;
		// The purchase waits for the press animation. At 0.2 seconds the level is still 0, and by
		// 0.35 seconds it is 1. The cost is 10, leaving 90, and the next price is also 10.
		tap.BuyUpgrade();
		Assert.Equal("Unlock_Ugrade_Press", tap.upgradeAnimation.played.Last());
		Engine.Run(0.2f);
		Assert.Equal(0, BasicUpgradeParametersManager.GetUpgradeLv(BasicUpgradeType.Tap));
		Engine.Run(0.15f);
		Assert.Equal(1, BasicUpgradeParametersManager.GetUpgradeLv(BasicUpgradeType.Tap));
		Assert.Equal((BigNumber)90, PlayerAmountController.Instance.SoftAmount);
		Assert.Equal("Lv. <color=#FFC800>1</color>", Text(tap.levelText));
		Assert.Equal("DMG <color=#FFC800>2</color>", Text(tap.gearScore));
		Assert.Equal("+DMG 1", Text(tap.gearScoreToUpgrade));
		Assert.Equal("<sprite=0 voffset=-5>10", Text(tap.priceToUpgrade));
		Assert.Same(green, tap.buyButton.image.sprite);
	}

	[Fact]
	public void MultiplierCyclesAndMaxBuysAllThatIsAffordable()
	{
		var list = MakeList(60);
		// The multiplier starts at x1 and cycles x10, x100, max, then back to x1. The localization
		// id ends with the enum name.
		foreach (var expected in new[] { UpgradeMultiplierEnum.x10, UpgradeMultiplierEnum.x100, UpgradeMultiplierEnum.max, UpgradeMultiplierEnum.x1, UpgradeMultiplierEnum.x10, UpgradeMultiplierEnum.x100, UpgradeMultiplierEnum.max })
		{
			list.SwitchUpgradeMultiplier();
			Assert.Equal(expected, list.GetUpgradeMultiplierEnum());
			Assert.Equal("basicupgrades_multiplier_" + expected, list.UpgradeMultiplierInfo.localizationId);
		}
		var tap = list.GetBasicUpgradeItem(0);
		// With 60 soft, max targets level 5. After buying, less than 3 is left and the target
		// moves to level 6, one past the current level.
		Assert.Equal(5, tap.basicUpgradeParameterToBuy.lv);
		tap.BuyUpgrade(true);
		Assert.Equal(5, BasicUpgradeParametersManager.GetUpgradeLv(BasicUpgradeType.Tap));
		Assert.True(PlayerAmountController.Instance.SoftAmount < 3);
		Assert.Equal(6, tap.basicUpgradeParameterToBuy.lv);
	}

	[Fact]
	public void MilestoneStopsThePartUntilBoughtAndAddsItsBonus()
	{
		// Level 10 with 50 soft is expected to show a grey button and no milestone animation.
		var list = MakeList(50, 10);
		var tap = list.GetBasicUpgradeItem(0);
		Assert.Same(grey, tap.buyButton.image.sprite);
		Assert.False(tap.milestoneButtonAnimation.gameObject.activeSelf);

		PlayerAmountController.Instance.SoftAmount = 150;
		list.RefreshUpgradeButtons();
		Assert.Same(orange, tap.buyButton.image.sprite);
		Assert.True(tap.milestoneButtonAnimation.isPlaying);
		Assert.Equal("+50% " + LocalizationManager.GetText("basicupgrades_milestones_name_1"), Text(tap.gearScoreToUpgrade));
		// The milestone costs 100, taking 150 down to 50. It raises the skill level to 1 instead
		// of the part level.
		tap.BuyUpgrade();
		Assert.Equal((BigNumber)50, PlayerAmountController.Instance.SoftAmount);
		Assert.Equal(1, BasicUpgradeSkillsManager.GetLevel(BasicUpgradeType.Tap));
		var icons = tap.milestoneIconsController.milestoneIcons;
		Assert.Single(icons[0].anim.played);
		// Only the first of the three icons takes the milestone colour.
		Assert.Equal(new[] { Color.white, default, default }, icons.Select(i => i.icon.color));
		// The forced total gear score becomes 16.5. Once the bonus and row values are refreshed,
		// the row shows 16.
		Assert.Equal((BigNumber)16.5, PlayerGearScoreController.GetForcedTotalGearScore());
		list.UpdateGearScoreBonus();
		tap.UpdateValues(tap.basicUpgradeParameterToBuy);
		Assert.Equal("DMG <color=#FFC800>16</color>", Text(tap.gearScore));

		// The button stays locked until one frame passes. A normal buy then lifts the part from 10
		// to 11.
		Assert.False(tap.buyButton.interactable);
		Engine.Frame(0.1f);
		Assert.True(tap.buyButton.interactable);
		tap.BuyUpgrade(true);
		Assert.Equal(11, BasicUpgradeParametersManager.GetUpgradeLv(BasicUpgradeType.Tap));
	}

	[Fact]
	public void ShownListFollowsSoftChangesUntilClosed()
	{
		var list = MakeList(0);
		var tap = list.GetBasicUpgradeItem(0);
		// Two rounds check that Close unsubscribes from soft changes and that Show subscribes
		// again.
		for (var i = 0; i < 2; i++)
		{
			list.Show();
			Assert.Equal("<sprite=0>  0", Text(list.softValue));
			PlayerAmountController.Instance.SoftAmount = 1000;
			// The soft label lags: at 0.25 seconds it has not reached "1K", and by 0.55 seconds it
			// has.
			Engine.Run(0.25f);
			Assert.NotEqual("<sprite=0>  1K", Text(list.softValue));
			Engine.Run(0.3f);
			Assert.Equal("<sprite=0>  1K", Text(list.softValue));
			Assert.Same(green, tap.buyButton.image.sprite);
			list.Close();
			PlayerAmountController.Instance.SoftAmount = 0;
			// Once the list is closed, dropping soft to 0 no longer turns the button grey.
			Assert.Same(green, tap.buyButton.image.sprite);
		}
		Assert.Null(Get<Action>(PlayerAmountController.Instance, "SoftAction"));
	}

	[Fact]
	public void StartShowsTheListPricedSoBuyPaysItsPrice()
	{
		StartGame();
		var list = BasicUpgradeItemsController.instance;
		var tap = list.GetBasicUpgradeItem(0);
		Assert.Equal("<sprite=0>  0", Text(list.softValue));
		// Through StartGame the price uses sprite index 1, not the 0 produced by MakeList's setup.
		Assert.Equal("<sprite=1 voffset=-5>10", Text(tap.priceToUpgrade));
		Assert.Same(SpriteHolder.instance.grayButtonSprite, tap.buyButton.image.sprite);
		tap.BuyUpgrade();
		Engine.Run(0.4f);
		Assert.Equal(0, BasicUpgradeParametersManager.GetUpgradeLv(BasicUpgradeType.Tap));

		PlayerAmountController.Instance.SoftAmount = 1000;
		tap.BuyUpgrade();
		Engine.Run(0.4f);
		Assert.Equal(1, BasicUpgradeParametersManager.GetUpgradeLv(BasicUpgradeType.Tap));
		Assert.Equal((BigNumber)990, PlayerAmountController.Instance.SoftAmount);
	}

	[Fact]
	public void SceneMilestonePressedAfterALevelUnlocksItsIcon()
	{
		PlayerPrefs.SetInt("Upgrade_Tap", 9);
		PlayerAmountController.Instance.SoftAmount = 500;
		StartGame();
		var tap = BasicUpgradeItemsController.instance.GetBasicUpgradeItem(0);
		// The first buy takes Tap from 9 to 10 after 0.4 seconds. The second buy is the milestone
		// and unlocks its first icon at once.
		tap.BuyUpgrade();
		Engine.Run(0.4f);
		tap.BuyUpgrade();
		Assert.Equal(1, BasicUpgradeSkillsManager.GetLevel(BasicUpgradeType.Tap));
		Assert.Single(tap.milestoneIconsController.milestoneIcons[0].anim.played);
		Assert.False(tap.buyButton.interactable);
		Engine.Frame(0.1f);
		Assert.True(tap.buyButton.interactable);
	}

	[Fact]
	public void InfoOpensOnlyForPartsWithMilestones()
	{
		var list = MakeList(0, 1);
		// Part 3 is not expected to open the info window, while part 0 is.
		list.GetBasicUpgradeItem(3).ShowInfo();
		Assert.False(GUIController.instance.upgradeInfoWindow.activeSelf);
		list.GetBasicUpgradeItem(0).ShowInfo();
		Assert.True(GUIController.instance.upgradeInfoWindow.activeSelf);
	}
}
