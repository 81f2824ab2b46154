/*
 * Checks the services the scenes share: the sound manager's pools, in-app purchase state and
 * prices, cloud progress, screen tracking, SecurePrefs, texts and fonts per language, background
 * and transition effects, and small helpers including the ads callback. Most tests load a scene
 * briefly so the managers exist, then call them directly and check state, logged events and
 * written files.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityHost;
using Xunit;

public class ServicesTests : GameTest
{
	/// <summary>
	/// The in-app id used throughout is the package name followed by .RemoveAds; the calls below
	/// pass it lower- and upper-cased, so matching has to ignore case.
	/// </summary>
	private const string REMOVE_ADS = Scenes.PACKAGE + ".RemoveAds";

	[Fact]
	public void SoundManagerPlaysSoundsAndMusicAndPausesThem()
	{
		Load("Menus", 0.1f);
		SoundManager sound = SoundManager.Instance;
		// 3 looping and 8 one-shot sources.
		Assert.Equal(3, sound.audioSourcesLoop.Length);
		Assert.Equal(8, sound.audioSourcesOneShot.Length);
		// The menu music is not playing at 0.1 seconds but is playing by 2.6 seconds.
		Assert.False(sound.isMusicPlaying("music_icecream_menu"));
		Host.Run(2.5f);
		Assert.True(sound.isMusicPlaying("music_icecream_menu"));

		sound.PlaySound("sfx_ingame_bell", 0.5f);
		Host.Run(0.6f);
		// Exactly one one-shot source holds the bell.
		AudioSource bell = sound.audioSourcesOneShot.Single(s => s.clip != null && s.clip.name == "sfx_ingame_bell");
		Assert.True(bell.isPlaying);
		sound.Pause();
		Host.Run(2f);
		// After Pause the bell is silent and the music is not heard from loop source 0.
		Assert.False(bell.isPlaying || sound.isMusicPlaying("music_icecream_menu") && sound.audioSourcesLoop[0].isPlaying);
		sound.Resume();
		Assert.True(bell.isPlaying);
		Host.Run(1.1f);
		// Resume carries on the bell, which then ends within 1.1 seconds.
		Assert.False(bell.isPlaying);

		sound.PlaySoundFadeIn("loop_ingame_newingredient", 1f);
		Host.Run(0.5f);
		AudioSource loop = sound.audioSourcesLoop.Single(s => s.clip != null && s.clip.name == "loop_ingame_newingredient");
		// Half a second into a one-second fade-in the volume lies between 0.3 and 0.7.
		Assert.InRange(loop.volume, 0.3f, 0.7f);
		sound.StopSoundFadeOut("loop_ingame_newingredient");
		sound.PlaySound("sfx_menu_wave");
		sound.StopSound("sfx_menu_wave");
		Host.Run(1.1f);
		// The fade-out stops the loop within 1.1 seconds, even though another sound was started
		// and stopped in the meantime.
		Assert.False(loop.isPlaying);

		GameObject obj = Host.Find("Logo");
		sound.PlaySoundPositional("sfx_menu_wave", obj);
		Assert.True(obj.GetComponent<AudioSource>().isPlaying);
		sound.PlaySoundPositional("sfx_ingame_bell", obj);
		sound.PlaySoundPositional("sfx_ingame_bell", obj);
		// Three positional plays on one object leave it with only 2 sources, so one of them was
		// reused.
		Assert.Equal(2, obj.GetComponents<AudioSource>().Length);

		sound.updateSounds = true;
		Host.Run(0.1f);
		// With updateSounds set, the manager's object holds 11 sources after a frame, the 3
		// looping plus the 8 one-shot ones.
		Assert.Equal(11, sound.gameObject.GetComponents<AudioSource>().Length);
	}

	[Fact]
	public void TransactionsMarkItemsPaidAndPricesAreKept()
	{
		Load("Game", 0.1f);
		PluginScript plugin = PluginScript.Instance;
		PluginProps.InApp removeAds = plugin.listInApp.Single();
		plugin.showBuyFeature(REMOVE_ADS, "Remove ads", "Remove ads", "payload");
		Host.Run(1f);
		// Buying logs the lower-cased id as unpaid, and the item stays unpaid until a transaction
		// arrives.
		Assert.True(Logged("Inapp purchaseItem com.renrivan.game.icecream.removeads (unpaid)"));
		Assert.False(removeAds.paid);

		// transactionOk takes type/id, the lower-cased id still matches, and marking the item paid
		// also stores 1 in SecurePrefs.
		plugin.transactionOk((int)PluginProps.InAppType.InAppBuyed + "/" + REMOVE_ADS.ToLower());
		Assert.True(removeAds.paid);
		Assert.Equal(1, SecurePrefs.GetInt(REMOVE_ADS, 0));
		// The type in the message decides, not the callback: Failed through transactionOk clears
		// paid, and Restored through transactionNok sets it.
		plugin.transactionOk((int)PluginProps.InAppType.InAppFailed + "/" + REMOVE_ADS);
		Assert.False(removeAds.paid);
		plugin.transactionNok((int)PluginProps.InAppType.InAppRestored + "/" + REMOVE_ADS);
		Assert.True(removeAds.paid);

		string priced = null;
		plugin.InAppPrice += (id, price) => priced = id + " " + price;
		// retrievePrice takes id/price, raises InAppPrice with both parts, and getPrice then finds
		// the price under any casing of the id.
		plugin.retrievePrice(REMOVE_ADS.ToLower() + "/0.99 EUR");
		Assert.Equal(REMOVE_ADS.ToLower() + " 0.99 EUR", priced);
		Assert.Equal("0.99 EUR", plugin.getPrice(REMOVE_ADS.ToUpper()));

		Wp8InAppManager wp8 = Wp8InAppManager.Instance;
		wp8.HandleInAppTransaction(true, PluginProps.InAppType.InAppBuyed, REMOVE_ADS.ToUpper());
		Assert.True(wp8.RemoveAdsBought);
		// After a failed transaction, checkRemoveAds clears RemoveAdsBought.
		wp8.HandleInAppTransaction(false, PluginProps.InAppType.InAppFailed, REMOVE_ADS);
		wp8.checkRemoveAds();
		Assert.False(wp8.RemoveAdsBought);
	}

	[Fact]
	public void ProgressIsCommittedToTheCloudAndAFurtherCopyRestored()
	{
		// Cloud slot 0 holds day 5 as text before the scene loads, and Menus restores it.
		AndroidPlugin.GameServices.AppState.update(0, Encoding.UTF8.GetBytes("5"));
		Load("Menus", 1f);
		Assert.Equal(5, PrefManager.progressDay);

		Load("Game", 0.1f);
		PrefManager.progressDay = 6;
		Host.Run(0.1f);
		// A changed day is written to cloudstate0 within 0.1 seconds, and an unchanged day is not
		// sent again.
		Assert.Equal("6", File.ReadAllText(Path.Combine(Data, "cloudstate0")));
		Host.Events.Clear();
		Host.Run(0.1f);
		Assert.False(Logged("AppState update"));

		// A loaded snapshot with the lower day 4 does not replace day 6.
		CloudManager.Instance.snapshotLoaded(Encoding.UTF8.GetBytes("4"));
		Assert.Equal(6, PrefManager.progressDay);
	}

	[Fact]
	public void EachScreenAndButtonIsTracked()
	{
		Load("Menus");
		Assert.True(Ready("HomeStage"));
		Click("Settings");
		Assert.True(Ready("SettingsStage"));
		Click("About");
		// Each screen start and each button click logs a Track event named stage/action.
		foreach (string e in new[] { "home/start", "home/settings", "settings/start", "settings/about" }) Assert.True(Logged("Track " + e), e);
	}

	[Fact]
	public void SecurePrefsStoreValuesEncrypted()
	{
		SecurePrefs.SetString("name", "vanilla");
		SecurePrefs.SetInt("count", 42);
		SecurePrefs.SetFloat("time", 1.5f);
		Assert.Equal("vanilla", SecurePrefs.GetString("name"));
		Assert.Equal(42, SecurePrefs.GetInt("count"));
		Assert.Equal(1.5f, SecurePrefs.GetFloat("time"));
		Assert.Equal(7, SecurePrefs.GetInt("missing", 7));
		string file = File.ReadAllText(Path.Combine(Data, "playerprefs.json"));
		// Neither the value nor the key name appears in the prefs file.
		Assert.DoesNotContain("vanilla", file);
		Assert.DoesNotContain("count", file);

		PlayerPrefs.Save();
		// After saving and reloading the key, the value still reads back.
		SecurePrefs.reloadKey();
		Assert.Equal("vanilla", SecurePrefs.GetString("name"));
	}

	[Fact]
	public void TextsFollowTheLanguage()
	{
		Assert.Equal("Play", TextManager.GetText(GText.RES_PLAY));
		// An unknown key comes back as the key itself.
		Assert.Equal("res_unknown", TextManager.GetText("res_unknown"));
		Application.systemLanguage = SystemLanguage.Portuguese;
		// Portuguese maps to pt-rBR, and the play text is still expected to read Play.
		Assert.Equal("pt-rBR", TextManager.GetLang());
		Assert.Equal("Play", TextManager.GetText(GText.RES_PLAY));

		Application.systemLanguage = SystemLanguage.Japanese;
		Load("Menus", 0.1f);
		UILabel title = Get<UILabel>("HomeTitle");
		Assert.Equal("Ice Cream Shop", title.text);
		// In Japanese the title uses the system font, is scaled to 0.8 and is moved to y -1.6.
		Assert.Same(FontManager.Instance.SystemFont, title.trueTypeFont);
		Assert.Equal(0.8f, title.transform.localScale.x, 3);
		Assert.Equal(-1.6f, title.transform.localPosition.y, 3);

		Application.systemLanguage = SystemLanguage.French;
		Assert.True(Ready("HomeStage"));
		Assert.True(Until(() => zalrivia.Instance.api != null));
		Click("MoreGames");
		// Switching to French after the load changes the more-games heading.
		Assert.Equal("Plus de jeux de", Get<UILabel>("MoreGamesFrom").text);
	}

	[Fact]
	public void ScreenEffectsMoveAndFade()
	{
		Load("Menus", 0.1f);
		Assert.True(Ready("HomeStage"));
		Background bg = StageManager.Instance.background;
		bg.setColor(Background.GREEN);
		// setColor with GREEN sets the camera color at once.
		Assert.Equal((Color)new Color32(221, 245, 233, 255), bg.cam.backgroundColor);
		bg.fadeToStage(Background.BLUE);
		Host.Run(0.5f);
		// fadeToStage blends the colors over about a second: half way, red lies between the two
		// colors, and after 1.1 seconds the color is BLUE.
		Assert.InRange(bg.cam.backgroundColor.r, 221 / 255f, 230 / 255f);
		Host.Run(0.6f);
		Assert.Equal((Color)new Color32(230, 239, 245, 255), bg.cam.backgroundColor);
		bg.type = Background.FLAT;
		// FLAT hides both the bubbles and the jump items.
		Assert.False(bg.bubbles.gameObject.activeSelf || bg.jumpItems.gameObject.activeSelf);
		bg.type = Background.WAVE;

		Assert.Equal(6, bg.bubbles.transform.childCount);
		float[] before = bg.bubbles.transform.Cast<Transform>().Select(b => b.localPosition.y).ToArray();
		Host.Run(0.5f);
		// At least one of the 6 bubbles rises within half a second.
		Assert.Contains(bg.bubbles.transform.Cast<Transform>().Select((b, i) => b.localPosition.y - before[i]), dy => dy > 0);
		bg.bubbles.clear();
		Host.Run(3f);
		// After clearing, jump items build up to 5 or 6 in 3 seconds, and setting limited brings
		// them down to 1 or 2.
		Assert.InRange(bg.jumpItems.transform.childCount, 5, 6);
		bg.jumpItems.limited = true;
		Host.Run(1.1f);
		Assert.InRange(bg.jumpItems.transform.childCount, 1, 2);

		Transitions play = Get<Transitions>("Play");
		play.hide();
		Host.Run(0.25f);
		// hide slides Play down to -700, reached by 0.55 seconds, and isFinished then reports true
		// once and false after.
		Assert.InRange(play.transform.localPosition.y, -700f, -1f);
		Host.Run(0.3f);
		Assert.True(play.isFinished());
		Assert.False(play.isFinished());
		Assert.Equal(-700f, play.transform.localPosition.y);
	}

	[Fact]
	public void HelpersDoTheirWork()
	{
		// getPercent(4, 1) gives 1 of 4 as 25, and with 0 as the whole the given default of -1
		// comes back.
		Assert.Equal(25f, Nix.Maths.Utils.getPercent(4, 1));
		Assert.Equal(-1f, Nix.Maths.Utils.getPercent(0, 1, -1f));

		Load("Intro", 0.1f);
		Utils.Timer.reset();
		Host.Run(1f);
		Utils.Timer.pause();
		Host.Run(1f);
		// The timer does not count while paused: 1 second running, 1 second paused and 1 more
		// running give 2.
		Assert.Equal(1f, Utils.Timer.getTime(), 1);
		Utils.Timer.unpause();
		Host.Run(1f);
		Assert.Equal(2f, Utils.Timer.getTime(), 1);

		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try { Nix.Dbg.DebugMe(new Vector2(1, 2)); Nix.Dbg.DebugMe(Host.Find("IntroScreen").transform, true); }
		finally { Console.SetOut(console); }
		// With true, DebugMe prints the transform's fields after its type name and a newline, and
		// leaves out gameObject.
		Assert.Contains("Transform\nparent = ", output.ToString());
		Assert.DoesNotContain("gameObject = ", output.ToString());

		eMyAdsTypes? shown = null;
		XxAdsManager.Instance.SetCallback((type, ok) => shown = ok ? type : (eMyAdsTypes?)null);
		XxAdsManager.Instance.ShowAds(eMyAdsTypes.INTERSTITIAL, "intervalmainmenu");
		// ShowAds sends the type as 1 for INTERSTITIAL, together with the zone, to the Java side.
		Assert.True(Logged("Java com.ixleria.infor.uhgame.showAds(1, intervalmainmenu)"));
		XxAdsManager.Instance.OnAdsCompleted("1");
		Assert.Equal(eMyAdsTypes.INTERSTITIAL, shown);
		// After the answer 0 the value is still INTERSTITIAL, so that answer does not reach the
		// callback as a failure.
		XxAdsManager.Instance.OnAdsCompleted("0");
		Assert.Equal(eMyAdsTypes.INTERSTITIAL, shown);
	}
}
