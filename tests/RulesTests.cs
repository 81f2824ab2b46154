/*
 * Checks game rules and shared services directly: difficulty and item unlocks by day, the order
 * timer, the one-shot finish flags of faders and transitions, sound pools, promo rotation and
 * store-link marking, the image caches, and how intro and promo requests behave on cached, bad or
 * missing replies. Several tests serve their own replies from a folder through a PromoServer
 * reached via http_proxy.
 */
using System;
using System.IO;
using System.Linq;
using PromoServerStandIn;
using UnityEngine;
using UnityHost;
using Xunit;

public class RulesTests : GameTest
{
	[Fact]
	public void DaysGrowHarderWithinTheirCapsAndUnlockItemsEverySecondDay()
	{
		// Each row is progressDay followed by the expected totalOrders, itemsPerOrder and
		// orderTime in whole seconds; day 3 gives 8 orders of 3 items with 13 seconds each, and
		// days 10 and 30 both sit at the caps of 6 items and 6 seconds while orders still grow
		// from 15 to 20.
		int[][] days = { new[] { 0, 7, 0, 30 }, new[] { 3, 8, 3, 13 }, new[] { 10, 15, 6, 6 }, new[] { 30, 20, 6, 6 } };
		foreach (int[] d in days) {
			PrefManager.progressDay = d[0];
			GameManager.init();
			GameManager.initDifficulty();
			Assert.Equal(new[] { d[1], d[2], (int)GameManager.orderTime }, new[] { GameManager.totalOrders, GameManager.itemsPerOrder, d[3] });
			// Of these days only day 0 gets game mode 1, the training day.
			Assert.Equal(d[0] == 0 ? 1 : 0, GameManager.gameMode);
		}
		// Two misses leave room for another, and the third ends the day.
		GameManager.orderMissed = 2;
		Assert.True(GameManager.missLeft());
		GameManager.orderMissed = 3;
		Assert.False(GameManager.missLeft());

		// Each row is progressDay followed by dailyItem and nextItemDayLeft; day 2 unlocks item 7
		// and day 12 item 12, days 1 and 3 are one day from an unlock, and day 13 unlocks nothing
		// with 0 days left, so hasNewItem is true exactly when dailyItem is not 0.
		int[][] progress = { new[] { 1, 0, 1 }, new[] { 2, 7, 0 }, new[] { 3, 0, 1 }, new[] { 12, 12, 0 }, new[] { 13, 0, 0 } };
		foreach (int[] p in progress) {
			PrefManager.progressDay = p[0];
			Assert.Equal(new[] { p[1], p[2] }, new[] { GameManager.dailyItem, GameManager.nextItemDayLeft });
			Assert.Equal(p[1] != 0, GameManager.hasNewItem());
		}
		GameManager.currentDay = 13;
		ItemsManager.init();
		// By day 13 the starting items 1, 5, 6 and 13 are joined by items 7 to 12 in unlock order.
		Assert.Equal(new[] { 1, 5, 6, 13, 7, 8, 9, 10, 11, 12 }, ItemsManager.items);
		Assert.Equal("Strawberry", Item.getItemName(13));
	}

	[Fact]
	public void TheOrderTimerPausesAndEndsOnce()
	{
		PrefManager.progressDay = 10;
		Load("Game");
		Assert.True(Until(() => GameStage.activated));
		CommandPanel command = Get<CommandPanel>("Command");
		// With the timer paused for 8 seconds, longer than day 10's 6-second order, nothing is
		// missed; after resuming, the order runs out within 7 seconds and its parts are cleared.
		command.pauseTimer();
		Host.Run(8f);
		Assert.Equal(0, GameManager.orderMissed);
		command.resumeTimer();
		Assert.True(Until(() => GameManager.orderMissed == 1, 7f));
		Assert.Empty(Get<PartsPanel>("Parts").parts);
		// After the miss the stage activates again with a single miss counted, so the timer's end
		// counts once.
		Assert.True(Until(() => GameStage.activated, 2f));
		Assert.Equal(1, GameManager.orderMissed);
	}

	[Fact]
	public void OneShotFlagsAreTrueOnceAndClearedByANewAnimation()
	{
		Load("Menus", 0.1f);
		GameObject overlay = new GameObject("Overlay");
		// Alpha starts at 0 so that the fade up to 1 can be seen.
		overlay.AddComponent<UISprite>().alpha = 0f;
		Fader fader = overlay.AddComponent<Fader>();
		// With a first argument of 10 the fade from 0 to 1 has ended within 0.2 seconds.
		fader.fade(10f, 0f, 1f);
		Assert.True(fader.gameObject.activeSelf);
		Host.Run(0.2f);
		Assert.Equal(1f, fader.alpha);
		fader.hide(10f);
		Assert.False(fader.isFinished());
		Host.Run(0.2f);
		// isFinished reports true once after the hide and false on the next call, and the hide has
		// deactivated the object.
		Assert.True(fader.isFinished());
		Assert.False(fader.isFinished());
		Assert.False(fader.gameObject.activeSelf);

		Transitions t = Get<Transitions>("MoreGames");
		t.hide();
		Host.Run(1f);
		// A new show clears the flag left by the earlier hide, although that flag was never read.
		t.show();
		Assert.False(t.isFinished());
	}

	[Fact]
	public void SoundPoolsReuseSourcesAndThePauseListIsASet()
	{
		Load("Menus", 0.1f);
		SoundManager sound = SoundManager.Instance;
		// Nine plays of one sound fill the 8 one-shot sources, and no more than that play at once.
		for (int i = 0; i < 9; i++) sound.PlaySound("sfx_ingame_bell");
		Assert.Equal(8, sound.audioSourcesOneShot.Count(s => s.isPlaying));

		sound.PlayMusic("music_icecream_ingame");
		sound.PauseMusic("music_icecream_ingame");
		Assert.False(sound.isMusicPlaying("music_icecream_ingame"));
		sound.ResumeMusic("music_icecream_ingame");
		Assert.True(sound.isMusicPlaying("music_icecream_ingame"));
		// Two pauses in a row followed by one Play leave the music playing, so a repeated pause
		// does not outlast the next Play.
		sound.PauseMusic("music_icecream_ingame");
		sound.PauseMusic("music_icecream_ingame");
		sound.PlayMusic("music_icecream_ingame");
		Assert.True(sound.isMusicPlaying("music_icecream_ingame"));
		sound.Pause();
		// The music stopped during a global pause is still expected to play after Resume.
		sound.StopSound("music_icecream_ingame");
		sound.Resume();
		Assert.True(sound.isMusicPlaying("music_icecream_ingame"));

		// The wave played with 0.5f must still be playing a second later, despite the StopSound on
		// the music.
		sound.PlaySound("sfx_menu_wave", 0.5f);
		sound.StopSound("music_icecream_ingame");
		Host.Run(1f);
		Assert.Contains(sound.audioSourcesOneShot, s => s.clip != null && s.clip.name == "sfx_menu_wave" && s.isPlaying);
	}

	[Fact]
	public void PromoApiMarksStoreLinksAndRotatesTheOtherPromos()
	{
		// The bundled reply is edited to carry a second promo, id 8 titled Second, and a news
		// store link that already has a query.
		string api = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "promo", "api.promo-service.example", "api", "zalrivia.ashx"))
			.Replace("\"promoId2\":0", "\"promoId2\":8").Replace("\"promoTitle2\":\"\"", "\"promoTitle2\":\"Second\"");
		string folder = Path.Combine(Data, "replies");
		Directory.CreateDirectory(Path.Combine(folder, "api.promo-service.example", "api"));
		File.WriteAllText(Path.Combine(folder, "api.promo-service.example", "api", "zalrivia.ashx"), api.Replace("puzzle\",\"NewsImgUrl", "puzzle?id=1\",\"NewsImgUrl"));
		using (PromoServer server = new PromoServer(folder).Start()) {
			Environment.SetEnvironmentVariable("http_proxy", server.ProxyUrl);
			// Launch count 5, with promo 3 already seen and a promoCount of 3, leads to promo 8
			// being shown and promoCount restarting at 1.
			PlayerPrefs.SetInt("ZALRIVIA_launchCount", 5);
			PlayerPrefs.SetInt("ZALRIVIA_LatestPromoIDPref1", 3);
			PlayerPrefs.SetInt("ZALRIVIA_promoCount", 3);
			Load("Menus");
			Assert.True(Until(() => Shown("PromoTitle")));
			Assert.Equal("Second", Get<UILabel>("PromoTitle").text);
			Assert.Equal(8, PlayerPrefs.GetInt("ZALRIVIA_LatestPromoIDPref2"));
			Assert.Equal(1, PlayerPrefs.GetInt("ZALRIVIA_promoCount"));

			zalrivia promo = zalrivia.Instance;
			promo.RefererComplement = "ref";
			promo.StartZALRIVIA();
			// With RefererComplement set, the marker joins the existing query with an ampersand,
			// giving ?id=1&-ref.
			Assert.True(Until(() => promo.api.news[0].NewsUrlMarket.EndsWith("ref")));
			Assert.Equal("http://store.example/apps/com.example.games.puzzle?id=1&-ref", promo.api.news[0].NewsUrlMarket);
		}
	}

	[Fact]
	public void IconCachesServeFromDiskAndSkipEmptyImages()
	{
		Load("Intro", 0.1f);
		byte[] png = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "promo", "icons.promo-service.example", "racing.png"));
		// The file is named as the cache expects for the a.png URL, so the icon comes from disk
		// although nothing serves that host.
		File.WriteAllBytes(Path.Combine(Data, "httpnotservedexampleapng"), png);
		UITexture cached = Host.Find("Icon").AddComponent<UITexture>();
		ZALRIVIAImgCacheManager.Instance.getImage("http://not-served.example/a.png", cached);
		Assert.Equal(72, cached.mainTexture.width);
		UITexture missing = new GameObject("Missing").AddComponent<UITexture>();
		ZALRIVIAImgCacheManager.Instance.getImage("http://not-served.example/b.png", missing);
		Host.Run(0.1f);
		// b.png is neither cached nor served, so the object holding its texture is switched off.
		Assert.False(missing.gameObject.activeSelf);

		IntroScreenImageCacheManager intro = IntroScreenImageCacheManager.Instance;
		intro.saveImageCache("http://x.example/empty.png", new byte[0]);
		// Empty bytes are not stored in the cache.
		Assert.False(intro.isUrlInCache("http://x.example/empty.png"));
		intro.saveImageCache("http://x.example/tiny.png", new byte[5]);
		IntroScreenButton button = ((GameObject)UnityEngine.Object.Instantiate(MagmaIntroScreen.Instance.prefabButtonForList)).GetComponent<IntroScreenButton>();
		// A 5-byte image is stored but yields no texture, while the button still gets its label
		// and click URL.
		intro.getImageCache(button, "http://x.example/tiny.png", null, "", "Tiny", "http://store.example/tiny");
		Host.Run(0.1f);
		Assert.Null(button.texture.mainTexture);
		Assert.Equal("Tiny", button.label.text);
		Assert.Equal("http://store.example/tiny", button.urlClick);
	}

	[Fact]
	public void AFreshIntroCacheIsUsedAndABadReplyFillsNothing()
	{
		// A cache with one item fills the intro with a single button, 0000.
		File.WriteAllText(Path.Combine(Data, "mmusiaprehomejsoncache"), "{\"OK\":\"1\",\"items\":[{\"appid\":\"1\",\"name\":\"Cached\",\"pname\":\"p\",\"url\":\"u\",\"iconurl\":\"\"}]}");
		Load("Intro", 0.5f);
		Assert.Equal("Cached", Get<IntroScreenButton>("0000button").label.text);
		Assert.Null(Host.Find("0001button"));

		// Reset clears the host, and Register puts the scenes back before the second load.
		Host.Reset();
		Scenes.Register();
		File.Delete(Path.Combine(Data, "mmusiaprehomejsoncache"));
		string folder = Path.Combine(Data, "replies");
		Directory.CreateDirectory(Path.Combine(folder, "api.example", "api"));
		// An HTML reply to the intro request fills no buttons and raises no errors.
		File.WriteAllText(Path.Combine(folder, "api.example", "api", "prehome.ashx"), "<html>maintenance</html>");
		using (PromoServer server = new PromoServer(folder).Start()) {
			Environment.SetEnvironmentVariable("http_proxy", server.ProxyUrl);
			Load("Intro", 0.5f);
			Assert.True(server.Posts.Any());
			Assert.Null(Host.Find("0000button"));
			Assert.Empty(Host.Errors);
		}
	}

	[Fact]
	public void OfflineTheRequestsRetryThenFallBackToAnyCache()
	{
		// The proxy points at port 9 on localhost, so requests are expected to fail.
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
		string intro = Path.Combine(Data, "mmusiaprehomejsoncache");
		File.WriteAllText(intro, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "promo", "api.example", "api", "prehome.ashx")));
		// An hour-old cache is not shown at first: the first second has no button, and after the
		// retries the cached list fills the intro.
		File.SetLastWriteTime(intro, DateTime.Now.AddHours(-1));
		File.Copy(Path.Combine(AppContext.BaseDirectory, "promo", "api.promo-service.example", "api", "zalrivia.ashx"), Path.Combine(Data, "mmusiajsoncache"));

		Load("Intro", 1f);
		Assert.Null(Host.Find("0000button"));
		Host.Run(1f);
		Assert.Equal("Puzzle Rush", Get<IntroScreenButton>("0000button").label.text);

		zalrivia.Instance.StartZALRIVIA();
		Host.Run(2f);
		// The promo api is still null after 2 seconds and, 2 seconds later, comes from
		// mmusiajsoncache with its two more-games entries.
		Assert.Null(zalrivia.Instance.api);
		Host.Run(2f);
		Assert.Equal(2, zalrivia.Instance.api.moregames.Count);
	}

	[Fact]
	public void ACorruptAppOfTheDayCacheGivesWayToTheBundledList()
	{
		// A one-line cache is replaced, and the bundled list of 3 apps is used.
		File.WriteAllText(Path.Combine(Data, "appofdayios"), "one line\n");
		Load("Menus", 0.5f);
		Assert.NotEqual("one line\n", File.ReadAllText(Path.Combine(Data, "appofdayios")));
		Assert.Equal(3, Get<AppOfTheDay>("NGUIButtonAppOfTheDayAndroid").lstIOS.Count);
	}
}
