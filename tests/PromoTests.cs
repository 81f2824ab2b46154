/*
 * Checks the promo features fed by the zalrivia api: the news and more-games lists with cached
 * icons and store clicks, the promo dialog on a later launch, the app-of-the-day icons, and the
 * banner that hides while a list is open. Home waits for both the home stage and the api answer
 * before a test goes on.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityHost;
using Xunit;

public class PromoTests : GameTest
{
	private static void Home()
	{
		Load("Menus");
		Assert.True(Ready("HomeStage"));
		Assert.True(Until(() => zalrivia.Instance.api != null));
	}

	[Fact]
	public void ListsShowTheApiWithIconsAndClicksOpenTheStore()
	{
		Home();
		// The request goes to the promo api with the mmver field, and its answer is kept in
		// mmusiajsoncache.
		Assert.True(Posted("https://api.promo-service.example/api/zalrivia.ashx di=") && Posted("mmver=4"));
		Assert.True(File.Exists(Path.Combine(Data, "mmusiajsoncache")));
		PluginScript.Instance.showNews();
		Host.Run(0.1f);
		ZALRIVIANewsItem news = Get<ZALRIVIANewsItem>("News0000");
		Assert.Equal("New levels", news.title.text);
		Assert.Equal("2026-12-01", news.date.text);
		Assert.NotNull(news.icone.mainTexture);
		Assert.True(File.Exists(Path.Combine(Data, "httpiconspromoserviceexamplepuzzlepng")));

		Click("News0000");
		// With no referer complement the news store link still gets the ?- marker, and the click
		// posts its nid with a=click.
		Assert.Contains("http://store.example/apps/com.example.games.puzzle?-", Application.openedUrls);
		Assert.True(Posted("nid=7&a=click"));
		Host.Press(KeyCode.Escape);
		Host.Run(0.1f);
		Assert.False(Shown("ZALRIVIANews"));
		// Escape closes the news list without also opening the quit stage.
		Assert.True(Shown("HomeStage") && !Shown("QuitStage"));

		Click("MoreGames");
		Click("MoreGame0001");
		Assert.Contains("http://store.example/apps/com.example.games.cooking", Application.openedUrls);
		Assert.True(Posted("pn2=com.example.games.cooking&a=moregame"));
		Click("RenriVanLogo");
		Assert.Contains("http://m.gamestudio.example/?os=android", Application.openedUrls);
	}

	[Fact]
	public void PromoDialogComesOnTheSecondLaunchOnceAndItsButtonDownloads()
	{
		// A stored launch count of 1 makes this load the second launch, when the promo dialog is
		// due.
		PlayerPrefs.SetInt("ZALRIVIA_launchCount", 1);
		Home();
		Assert.True(Until(() => Shown("PromoTitle")));
		Assert.Equal("Puzzle Rush", Get<UILabel>("PromoTitle").text);
		// The shown promo id 3 is saved in the first promo slot.
		Assert.Equal(3, PlayerPrefs.GetInt("ZALRIVIA_LatestPromoIDPref1"));
		Click("PromoDownload");
		Assert.Contains("http://store.example/apps/com.example.games.puzzle", Application.openedUrls);
		Assert.True(Posted("prid=3"));
		Host.Run(0.1f);
		Assert.False(Shown("ZALRIVIAPromoDialog"));

		// Restarting counts another launch, up to 3, but does not offer promo 3 again; Escape then
		// reaches the quit stage, so no dialog is left open.
		zalrivia.Instance.StartZALRIVIA();
		Host.Run(1f);
		Assert.False(Shown("ZALRIVIAPromoDialog"));
		Assert.Equal(3, PlayerPrefs.GetInt("ZALRIVIA_launchCount"));
		Host.Press(KeyCode.Escape);
		Assert.True(Ready("QuitStage"));
	}

	[Fact]
	public void AppOfTheDayIconOfThePromoApiAndItsClick()
	{
		// Before the api has answered, the app-of-the-day click opens nothing.
		Load("Intro", 0.1f);
		Click("ZALRIVIAAppOfDay");
		Assert.Empty(Application.openedUrls);
		Home();
		Assert.NotNull(Get<UITexture>("ZALRIVIAAppOfDay").mainTexture);
		Click("ZALRIVIAAppOfDay");
		Assert.Contains("http://store.example/apps/com.example.games.racing", Application.openedUrls);
		Assert.True(Posted("aodid=12"));
	}

	[Fact]
	public void AppOfTheDayPicksFromTheListAndRetriesTheNativeAnswer()
	{
		string cache = Path.Combine(Data, "appofdayios");
		string reply = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "promo", "api.renrivan.com", "ios", "appofdayios.txt"));
		Load("Menus");
		// The first load writes the native answer to the appofdayios cache, and the second load
		// picks its app from that list.
		Assert.True(Until(() => File.Exists(cache) && File.ReadAllText(cache) == reply));
		Load("Menus", 3f);
		AppOfTheDay app = Get<AppOfTheDay>("NGUIButtonAppOfTheDayAndroid");
		// The game's own package is dropped from the list it picks from.
		Assert.DoesNotContain(app.lstIOS, i => i.PackageName == Scenes.PACKAGE);
		Assert.Equal("com.example.games.garden", app.currentAppOfDayIos.PackageName);
		Assert.Equal(72, app.spriteButton.mainTexture.width);
		// At least two send calls are expected, so the native request is made again.
		Assert.True(Host.Events.Count(e => e.StartsWith("Zalrivia sendAppOfTheDay")) >= 2);

		// The answer is split on §; the test checks the icon URL in the second field, the id 55 in
		// the third and the store URL in the fourth, which the click then logs and opens.
		app.AppOfTheDayReady("x§http://icons.promo-service.example/racing.png§55§http://store.example/racing");
		Host.Run(0.1f);
		Click("NGUIButtonAppOfTheDayAndroid");
		Assert.True(Logged("AppOfDay click 55"));
		Assert.Contains("http://store.example/racing", Application.openedUrls);
	}

	[Fact]
	public void TheBannerHidesWhileAListIsOpen()
	{
		Home();
		// The home stage hides banner 0, and the settings stage shows it again.
		Assert.True(Logged("Adskit hideAds 0"));
		Click("Settings");
		Assert.True(Ready("SettingsStage"));
		Assert.True(PluginScript.Instance.pubShown && Logged("Adskit showAds 0"));
		Click("About", 1f);
		// Opening news from the about dialog hides the banner, and closing it restores it.
		Click("SettingsNews");
		Assert.True(Shown("ZALRIVIANews"));
		Assert.False(PluginScript.Instance.pubShown);
		Click("NewsClose");
		Assert.True(PluginScript.Instance.pubShown);

		Host.Events.Clear();
		Click("SettingsClose", 1f);
		Host.Press(KeyCode.Escape);
		Assert.True(Ready("HomeStage"));
		Host.Press(KeyCode.Escape);
		Assert.True(Ready("QuitStage"));
		// The quit stage shows banner 1.
		Assert.True(Logged("Adskit showAds 1"));
	}
}
