/*
 * Tests for sign-in through Facebook and Google and for the starter pack windows of the store.
 * MakeGui builds the GUI from the listed view types, and MakePacks builds on it with sprites, an
 * initialized IAPManager and the pack controller. The tests switch network reachability to check
 * what happens offline, and they clear static sign-in state before they end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using MIVEFEN.Localization;
using Prime31;
using UnityEngine;
using Xunit;
using static UnityEngine.NetworkReachability;

public class StoreTests : EngineTest
{
	/// <summary>
	/// The view types passed to Scene.Add: every StarterPackWindowController subclass in the game's
	/// assembly, plus nine more views that the pack windows and the GUI use.
	/// </summary>
	static readonly Type[] Views = typeof(IAPManager).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(StarterPackWindowController))).Concat(new[] { typeof(StarterPackBonusView), typeof(PerkBonusView), typeof(CarBonusView), typeof(StarterpackCarAnimationController), typeof(LocalizedLabel), typeof(OptionsPane), typeof(NoInternetPopup), typeof(StarterPackButton), typeof(TournamentButton) }).ToArray();
	GUIController gui;
	SpriteHolder art;

	/// <summary>
	/// Keeps the GUI in the gui field, where the pack tests check its back queue and popups.
	/// </summary>
	GUIController MakeGui() => gui = Scene.Add<GUIController>("GUI", null, Views);

	/// <summary>
	/// The no-internet popup starts hidden so a test can see it open. IAPManager is initialized
	/// before the packs are added. The double pack's controller is linked back to the returned
	/// controller.
	/// </summary>
	StarterPackControler MakePacks()
	{
		MakeGui().noInternetPopup.gameObject.SetActive(false);
		art = Make<SpriteHolder>();
		(art.diamondPackIcons, art.iconCollect, art.perkKey) = (new[] { new Sprite() }, new Sprite(), new Sprite());
		Make<IAPManager>().Init();
		var packs = Scene.Add<StarterPackControler>("Packs", gui, Views);
		return packs.doubleStarterPackController.controller = packs;
	}

	/// <summary>
	/// Reads -1 when the key has never been written.
	/// </summary>
	static int AutoLog => PlayerPrefs.GetInt("CanAutoLogGPS", -1);

	/// <summary>
	/// Only the first two bonus views of a pack are read.
	/// </summary>
	static IEnumerable<string> Texts(StarterPackBonusView[] views) => views.Take(2).Select(b => b.bonusText.text);

	/// <summary>
	/// Inviting before login answers false, and logging in answers true, with no avatar and the
	/// system user name. The single pending app request carries "gift" and is then deleted.
	/// Offline, CheckLogged answers false.
	/// </summary>
	[Fact]
	public void FacebookLoginGetsTheProfileAndDeletesOnlyInvites()
	{
		var answers = new List<bool>();
		SocialMedia.Init(answers.Add);
		SocialMedia.InviteFacebookFriends();
		FacebookCombo.showGameRequestDialog(new FacebookGameRequestContent { data = "gift" });
		SocialMedia.LoginFacebook(answers.Add);
		Engine.Frame(0.1f);
		Assert.Equal(new[] { false, true }, answers);
		Assert.True(SocialMedia.Logged && SocialMedia.Avatar == null && SocialMedia.FacebookName == Environment.UserName);
		IDictionary gift = null;
		Facebook.instance.graphRequest("me/apprequests", HTTPVerb.GET, (e, r) => gift = (IDictionary)Assert.Single((IList)((IDictionary)r)["data"]));
		Assert.Equal("gift", gift["data"]);
		Facebook.instance.graphRequest((string)gift["id"], HTTPVerb.DELETE, (e, r) => { });
		Engine.SetInternetReachability(NetworkReachability.NotReachable);
		SocialMedia.CheckLogged(answers.Add);
		Assert.Equal(new[] { false, true, false }, answers);
		SocialMedia.LogoutFacebook();
		Assert.False(SocialMedia.Logged);
		(FacebookManager.sessionOpenedEvent, FacebookManager.loginFailedEvent) = (null, null);
		typeof(SocialMedia).GetField("facebookName", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>
	/// Offline, the sign-in writes nothing (-1). Online before activation it saves 0. After
	/// activation, with init done, it saves 1, shows the logout button and leaves the store priced,
	/// so gems_1 reads "$0.99". Signing out saves 0.
	/// </summary>
	[Fact]
	public void GoogleSignInIsSavedAndAfterGameInitOpensTheStore()
	{
		var options = MakeGui().optionsPane;
		Make<GameController>().iapStore = Make<IAPManager>();
		Engine.SetInternetReachability(NotReachable);
		SocialMedia.LoginToGoogle();
		Assert.Equal(-1, AutoLog);
		Engine.SetInternetReachability(ReachableViaLocalAreaNetwork);
		SocialMedia.LoginToGoogle();
		Assert.Equal(0, AutoLog);

		PlayGamesPlatform.Activate().SignOut();
		GameManager.initDone = true;
		SocialMedia.LoginToGoogle();
		GameManager.initDone = false;
		Assert.Equal(1, AutoLog);
		Assert.True(options.googleLogoutButton.activeSelf);
		Assert.Equal("$0.99", IAPManager.instance.GetPrice("gems_1"));
		SocialMedia.LogoutFromGoogle();
		Assert.Equal(0, AutoLog);
	}

	/// <summary>
	/// Pack 1 waits while TutorialStep is 0. After step 1 is reached, the window is not queued at
	/// 0.9 s but is by 1.1 s. It turns off both buttons' particles and shows 200 diamonds, 50 coins
	/// and 3 perk keys. Showing pack 3 while it is open queues nothing more.
	/// </summary>
	[Fact]
	public void StarterPackWaitsForTheTutorialThenOpensItsWindow()
	{
		var packs = MakePacks();
		var window = packs.currencyPremiumCollectStarterPackWindowController;
		PlayerPrefs.SetInt("TutorialStep", 0);
		packs.ShowStarterPack(1);
		Engine.Run(1f);
		PlayerPrefs.SetInt("TutorialStep", 1);
		Engine.Run(0.9f);
		Assert.Empty(gui.backQueue);
		Engine.Run(0.2f);
		Assert.Same(window.gameObject, Assert.Single(gui.backQueue));
		Assert.False(gui.starterPackButton.particles.activeSelf || gui.tournamentButton.particles.activeSelf);
		Assert.Equal(("Diamond Pack", "header_collect_pack", "$1.99"), (window.title.text, window.headerImage.sprite.name, window.price.text));
		Assert.Equal(new[] { "+200", "+50" }, Texts(window.bonuses));
		Assert.Equal(new[] { (art.diamondPackIcons[0], "Diamonds"), (art.iconCollect, "Coins") }, window.bonuses.Take(2).Select(b => (b.icon.sprite, b.labelText.Display.text)));
		Assert.Equal((art.perkKey, "+3"), (window.perksBonuses.icon.sprite, window.perksBonuses.amountText.text));

		packs.ShowStarterPack(3);
		Assert.Single(gui.backQueue);
	}

	/// <summary>
	/// Pack 0 shows the Car2 clone with three bonuses. Their active type icons are at indices 0, 0
	/// and 1. Render texture 1 is held while the window is open and cleared by Close.
	/// </summary>
	[Fact]
	public void CarPackShowsTheCarAndCloseReleasesTheTexture()
	{
		var packs = MakePacks();
		var textures = Make<GlobalRenderTexture>().textures;
		Make<GamePrefabHolder>().cars = new[] { Make<Transform>("Car2", Scene.Prefabs()).gameObject };
		packs.ShowStarterPack(0);
		var window = packs.carStarterPackWindowController;
		var preview = window.carAnimation;
		Assert.Equal(("Car Pack", "Muscle Car", "Car2(Clone)"), (window.title.text, preview.carName.text, preview.carHolder.GetChild(0).name));
		Assert.Equal(new[] { ("+100%", 0), ("+50%", 0), ("+20%", 1) }, window.carBonuses.Select(b => (b.valueText.text, Array.FindIndex(b.typeIcons, i => i.activeSelf))));
		Assert.NotNull(textures[1]);

		window.Close();
		Assert.Null(textures[1]);
	}

	/// <summary>
	/// Offline, buying opens the no-internet popup. Online, buying signs in to Google. The purchase
	/// that follows leaves the premium amount at 0.
	/// </summary>
	[Fact]
	public void DoublePackFillsBothHalvesAndBuysOnlineSignedIn()
	{
		var pack = MakePacks().doubleStarterPackController;
		PlayGamesPlatform.Activate();
		pack.controller.ShowStarterPack(2);
		var up = pack.mixedCollectStarterPackWindowController[0];
		var down = pack.ascendMixedStarterPackWindowController[1];
		Assert.Equal(new[] { "+30", "+100", "+5", "+150" }, Texts(up.bonuses).Concat(Texts(down.bonuses)));
		Assert.Equal(("Collector Pack", "EXPERIENCED", "$2.99", "$3.99"), (pack.title.text, down.titleText.text, up.price.text, down.price.text));

		Engine.SetInternetReachability(NotReachable);
		pack.BuyUp();
		Assert.True(gui.noInternetPopup.gameObject.activeSelf);
		Engine.SetInternetReachability(ReachableViaLocalAreaNetwork);
		pack.BuyDown();
		Assert.True(SocialMedia.IsLoggedToGoogle());
		pack.BuyUp();
		Assert.Equal(0, PlayerAmountController.Instance.PremiumAmount);
		SocialMedia.LogoutFromGoogle();
	}

	/// <summary>
	/// The same double pack built by the game scene fills both halves and both prices.
	/// </summary>
	[Fact]
	public void SceneDoublePackShowsBothHalves()
	{
		StartGame();
		GameController.Instance.iapStore.Init();
		var pack = GUIController.instance.GetComponentInChildren<StarterPackControler>().doubleStarterPackController;
		pack.controller.ShowStarterPack(2);
		var (up, down) = (pack.mixedCollectStarterPackWindowController[0], pack.ascendMixedStarterPackWindowController[1]);
		Assert.True(up.gameObject.activeInHierarchy && down.gameObject.activeInHierarchy);
		Assert.Equal(new[] { "+30", "+100", "+5", "+150", "$2.99", "$3.99" }, Texts(up.bonuses).Concat(Texts(down.bonuses)).Append(up.price.text).Append(down.price.text));
	}

	/// <summary>
	/// A sign-in made before the game starts is reflected when the options pane opens, and signing
	/// out from the pane swaps the buttons back.
	/// </summary>
	[Fact]
	public void AfterAGoogleSignInDuringLoadingTheOptionsPaneOffersSignOut()
	{
		PlayGamesPlatform.Activate();
		SocialMedia.LoginToGoogle();
		StartGame();
		var options = GUIController.instance.optionsPane;
		Assert.True(options.googleLogoutButton.activeSelf && !options.googleLoginButton.activeSelf);
		options.LogoutFromGoogle();
		Assert.False(SocialMedia.IsLoggedToGoogle());
		Assert.True(options.googleLoginButton.activeSelf && !options.googleLogoutButton.activeSelf);
	}
}
