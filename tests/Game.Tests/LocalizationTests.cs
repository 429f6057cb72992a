/*
 * Tests that labels and sprites follow the language chosen with LocalizationManager.SetLanguage,
 * each one refreshed after the switch.
 */
using MIVEFEN.Localization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests : EngineTest
{
	/// <summary>
	/// "ru" gives the Roboto-Cyrillic font, and "en" goes back to Arial.ttf. This holds for both
	/// the UI Text and the TextMesh label.
	/// </summary>
	[Fact]
	public void LabelsTakeTheLanguageFontOrArial()
	{
		var label = Make<FontLabel>();
		var mesh = Make<FontLabelMesh>();
		Set(label, "display", label.gameObject.AddComponent<Text>());
		Set(mesh, "display", mesh.gameObject.AddComponent<TextMesh>());
		foreach (var (lang, font) in new[] { ("ru", "Roboto-Cyrillic"), ("en", "Arial.ttf") })
		{
			LocalizationManager.SetLanguage(lang);
			label.Refresh();
			mesh.Refresh();
			Assert.Equal(font, label.Display.font.name);
			Assert.Equal(font, Get<TextMesh>(mesh, "display").font.name);
		}
	}

	/// <summary>
	/// "7" fills the upgrade-level format. Refresh with no key reuses the last key in the current
	/// language. A key with no entry is shown as the key itself. Text set with RefreshExplicit
	/// stays in place through a later Refresh().
	/// </summary>
	[Fact]
	public void LocalizedLabelShowsTheFormattedStringWithFallbacks()
	{
		var label = Make<LocalizedLabel>();
		Set(label, "display", label.gameObject.AddComponent<Text>());
		label.localizationParams[0] = "7";
		label.Refresh("basicupgrades_upgrade_lvl");
		Assert.Equal("Lv. 7", label.Display.text);

		LocalizationManager.SetLanguage("ru");
		label.Refresh();
		Assert.Equal("Ур. 7", label.Display.text);
		label.localizationParams = new[] { "5" };
		label.Refresh("dmg_screen");
		Assert.Equal("DMG 5", label.Display.text);
		label.Refresh("no_such_key");
		Assert.Equal("no_such_key", label.Display.text);
		label.RefreshExplicit("+5 Gold");
		label.Refresh();
		Assert.Equal("+5 Gold", label.Display.text);
	}

	/// <summary>
	/// Only "ru" swaps in the "_ru" sprite. "de", like "en", gets the default art.
	/// </summary>
	[Fact]
	public void LanguageSpritesGiveTheRussianArtOnlyForRussian()
	{
		var sheet = Resources.Load<LanguageSpriteHolder>("LanguageSpriteHolder");
		var ascend = sheet.sprites[(int)LanguageSpriteType.StarterPackAscend];
		Assert.Equal(LanguageSpriteType.StarterPackAscend, ascend.type);
		Assert.Equal("header_starterpack_ascend", ascend.GetSprite().name);
		LocalizationManager.SetLanguage("ru");
		Assert.Equal("header_starterpack_ascend_ru", ascend.GetSprite().name);
		LocalizationManager.SetLanguage("de");
		Assert.Equal("header_starterpack_ascend", ascend.GetSprite().name);
	}
}
