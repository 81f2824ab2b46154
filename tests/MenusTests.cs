/*
 * Exercises the Menus scene from its home stage: play, more games, the social dialog, sharing
 * links, the quit stage, and the settings stage with its sound toggles, about, reset and restore
 * dialogs. Home and Settings are shared set-ups that load the scene and wait for the stage to be
 * ready, Settings building on Home. Tests act through clicks and key presses, then check the URLs
 * opened, the events logged and the saved preferences.
 */
using System.Linq;
using UnityEngine;
using UnityHost;
using Xunit;

public class MenusTests : GameTest
{
	private static void Home()
	{
		Load("Menus");
		Assert.True(Ready("HomeStage"));
	}

	private static void Settings()
	{
		Home();
		Click("Settings");
		Assert.True(Ready("SettingsStage"));
	}

	[Fact]
	public void PlayGoesThroughTheLoadingSceneToTheGame()
	{
		Home();
		Click("Play");
		Assert.True(Logged("Track home/play"));
		Assert.True(Until(() => Host.CurrentScene == "Game"));
		Assert.True(Logged("Scene Loading"));
		Assert.True(Shown("GameStage"));
	}

	[Fact]
	public void MoreGamesOpensTheListAndOneInterstitialPerRun()
	{
		Home();
		// Waits for the promo api answer so that the list holds the items checked below when it
		// opens.
		Assert.True(Until(() => zalrivia.Instance.api != null));
		Click("MoreGames");
		Assert.True(Shown("ZALRIVIAMoreGames"));
		Assert.Equal("Racing Fun", Get<ZALRIVIAMoreGameItem>("MoreGame0000").title.text);
		Assert.True(Logged("Adskit showInterstitial"));

		Click("MoreGamesClose");
		Host.Run(0.1f);
		Assert.False(Shown("ZALRIVIAMoreGames"));
		// Clearing the events lets the second opening show that no further interstitial is
		// requested in the same run.
		Host.Events.Clear();
		Click("MoreGames");
		Assert.True(Shown("ZALRIVIAMoreGames"));
		Assert.False(Logged("Adskit showInterstitial"));
	}

	[Fact]
	public void SocialDialogSignsInAndOut()
	{
		Home();
		Assert.True(Logged("GameServices signIn"));
		// The sign-in at start-up is expected to clear the first-sign-in flag and show the
		// signed-in sprite.
		Assert.False(PrefManager.isFirstSignIn);
		Assert.Equal("Bouton_Option_GooglePlay_On", Get<UISprite>("GooglePlay").spriteName);

		Click("GooglePlay", 1f);
		Assert.True(Shown("HomeDialogClose") && Shown("Connect"));
		Assert.Equal("Sign out", Get<ButtonLabel>("Connect").label.text);
		Click("SocialLeaderboard");
		Assert.True(Logged("Leaderboards show"));
		// Connect toggles the state: when signed in it signs out, relabels itself and switches the
		// home sprite off, and the achievements click after that must log nothing.
		Click("Connect");
		Assert.False(AndroidPlugin.GameServices.isSignedIn());
		Assert.Equal("Sign in", Get<ButtonLabel>("Connect").label.text);
		Assert.Equal("Bouton_Option_GooglePlay_Off", Get<UISprite>("GooglePlay").spriteName);
		Host.Events.Clear();
		Click("SocialAchievements");
		Assert.False(Logged("Achievements show"));

		// A second Connect signs in again and turns the label back to Sign out.
		Click("Connect", 0.5f);
		Assert.True(AndroidPlugin.GameServices.isSignedIn());
		Assert.Equal("Sign out", Get<ButtonLabel>("Connect").label.text);
		Click("HomeDialogClose", 1f);
		Assert.False(Shown("SocialPanel"));
		Assert.True(Ready("HomeStage"));
	}

	[Fact]
	public void FacebookShareAndNewsletterOpenTheirPages()
	{
		Home();
		Click("Facebook");
		Click("Share");
		Click("Newsletter");
		Assert.Contains("http://www.facebook.com/RenriVan", Application.openedUrls);
		Assert.True(Logged("Share Ice Cream Shop: I'm serving ice creams in Ice Cream Shop! Join me: http://short.renrivan.example/icecream"));
		Assert.Contains(Application.openedUrls, u => u.StartsWith("http://m.renrivan.example/redir.aspx?quid=nl"));
		Assert.True(Logged("Achievement unlock ach_facebook") && Logged("Achievement unlock ach_social"));
	}

	[Fact]
	public void BackOpensQuitWhereNoReturnsAndYesQuits()
	{
		Home();
		Stages home = Get<Stages>("HomeStage");
		// The home stage gets an extra null transition before Back is pressed, so the quit stage
		// is checked with a null entry in that list.
		home.transitions = home.transitions.Append(null).ToArray();
		Host.Press(KeyCode.Escape);
		Assert.True(Ready("QuitStage"));
		Assert.Equal("Quit?", Get<TitleLabel>("QuitTitle").label.text);
		Click("QuitNo");
		Assert.True(Ready("HomeStage"));
		Host.Press(KeyCode.Escape);
		Assert.True(Ready("QuitStage"));
		// Other games opens the more-games list from the quit stage; once it is closed, Yes asks
		// the application to quit.
		Click("QuitOtherGames");
		Assert.True(Until(() => Shown("ZALRIVIAMoreGames")));
		Click("MoreGamesClose");
		Click("QuitYes");
		Assert.True(Until(() => Application.quitRequested));
	}

	[Fact]
	public void SoundAndMusicTogglesAreKeptAndObeyed()
	{
		Settings();
		SoundManager sound = SoundManager.Instance;
		Assert.True(sound.isMusicPlaying("music_icecream_menu"));
		// Each Music click flips the saved flag and starts or stops the menu music with it.
		Click("Music", 0.5f);
		Assert.False(PrefManager.musicEnabled);
		Assert.False(sound.isMusicPlaying("music_icecream_menu"));
		Click("Music", 0.5f);
		Assert.True(PrefManager.musicEnabled);
		Assert.True(sound.isMusicPlaying("music_icecream_menu"));

		Click("Sound", 0.5f);
		Assert.False(PrefManager.soundEnabled);
		// With sound off, a played effect must not appear on any playing one-shot source.
		sound.PlaySound("sfx_ingame_bell");
		Assert.DoesNotContain(sound.audioSourcesOneShot, s => s.isPlaying && s.clip.name == "sfx_ingame_bell");
	}

	[Fact]
	public void AboutShowsTheChangelogAndItsButtonOpensThePrivacyPage()
	{
		Settings();
		Click("About", 1f);
		Assert.Contains("First release", Get<UILabel>("SettingsDialogText").text);
		// About shows the News and Close buttons but not Yes, and its Valid button opens the
		// privacy page.
		Assert.True(Shown("SettingsNews") && Shown("SettingsClose") && !Shown("SettingsYes"));
		Click("SettingsValid");
		Assert.Contains("http://www.gamestudio.example/privacypolicy/", Application.openedUrls);
		Click("SettingsClose", 1f);
		Assert.False(Shown("SettingsDialog"));
		Assert.True(Ready("SettingsStage"));
	}

	[Fact]
	public void ResetAsksThenClearsProgressAndTheCloudCopy()
	{
		// Day 7 is set before loading, so the reset question shows it zero-padded as 07.
		PrefManager.progressDay = 7;
		Settings();
		Click("Reset", 1f);
		Assert.Equal("You are on day 07. Erase your progress?", Get<UILabel>("SettingsDialogText").text);
		Click("SettingsYes", 1f);
		Assert.Equal(0, PrefManager.progressDay);
		// Erasing also pushes the cleared state to cloud slot 0, as the logged AppState update
		// shows.
		Assert.True(Logged("AppState update 0"));
		Assert.Equal("Your progress has been erased.", Get<UILabel>("SettingsDialogText").text);
		Click("SettingsValid", 1f);
		Assert.True(Ready("SettingsStage"));
		Host.Events.Clear();
		// With progress already at day 0, Reset opens no dialog, while About still opens it.
		Click("Reset", 1f);
		Assert.False(Shown("SettingsDialog"));
		Click("About", 1f);
		Assert.Contains("First release", Get<UILabel>("SettingsDialogText").text);
	}

	[Fact]
	public void RestorePurchasesAsksTheBillingWhichAnswersUnpaid()
	{
		Settings();
		SettingsStage settings = Get<SettingsStage>("SettingsStage");
		((MenuButton.ButtonEvent)settings).OnClick(Get<MenuButton>("Restore"));
		Host.Run(1f);
		Assert.True(Logged("Inapp loadPurchaseDetails"));
		// The single in-app item stays unpaid after the restore request.
		Assert.False(PluginScript.Instance.listInApp.Single().paid);
	}
}
