/*
 * Plays game days through the Game scene. Round sets the saved day and waits for the game stage to
 * activate; Serve clicks the items of the current order, WinDay repeats Serve while sendLeft
 * holds, and LoseDay waits until misses are used up. The tests then follow what comes after a day:
 * the tutorial hand, pause, retry, the good-job and bad-job stages, the ad that continues a lost
 * round, the rate request and new items.
 */
using UnityEngine;
using UnityHost;
using Xunit;

public class RoundTests : GameTest
{
	private static void Round(int day)
	{
		// Set before Load so the scene starts on that day.
		PrefManager.progressDay = day;
		Load("Game");
		Assert.True(Until(() => GameStage.activated));
	}

	/// <summary>Clicks the items of the current order, in order.</summary>
	private static void Serve()
	{
		// The loop below ends when currentItem reaches 0, which is how a finished order shows
		// here.
		Assert.True(Until(() => GameStage.activated && IceCreamManager.currentItem != 0));
		while (IceCreamManager.currentItem != 0) Click("Item_" + IceCreamManager.currentItem, 0.02f);
	}

	private static void WinDay()
	{
		while (GameManager.sendLeft()) Serve();
	}

	/// <summary>Lets orders run out of time until the day is lost.</summary>
	private static void LoseDay()
	{
		// Waits up to 60 seconds while orders time out until missLeft turns false, which the rules
		// test puts at 3 misses.
		Assert.True(Until(() => !GameManager.missLeft(), 60f));
	}

	[Fact]
	public void TrainingDayServesTheTutorialOrdersWithTheHand()
	{
		Round(0);
		Assert.Equal(TutoManager.getOrder(0), IceCreamManager.order);
		Assert.True(Shown("TutoHand"));
		// The hand sits on Item_1, the first item needed, and after Item_1 is served it moves to
		// Item_6.
		Assert.Equal(Get<Part>("Item_1").transform.localPosition, Get<TutoHand>("TutoHand").transform.localPosition);
		// A wrong item adds no part and plays the wrong sound.
		Click("Item_6");
		Assert.Empty(Get<PartsPanel>("Parts").parts);
		Assert.Contains(SoundManager.Instance.audioSourcesOneShot, s => s.isPlaying && s.clip.name == "sfx_ingame_wrong");
		Click("Item_1");
		Assert.Single(Get<PartsPanel>("Parts").parts);
		Assert.Equal(Get<Part>("Item_6").transform.localPosition, Get<TutoHand>("TutoHand").transform.localPosition);

		WinDay();
		// Day 0 has 7 orders, and all of them were served.
		Assert.Equal("7/7", Get<UILabel>("Sent").text);
		Assert.True(Ready("GoodJobStage"));
		// Winning raises the saved day to 1 and counts one game.
		Assert.Equal(1, PrefManager.progressDay);
		Assert.Equal(1, PrefManager.gameCount);
	}

	[Fact]
	public void ADayHasRandomOrdersOfItsItemsAndMissesLoseIt()
	{
		Round(4);
		// Day 4 offers these six items, and its first order holds four of them, starting with item
		// 1.
		Assert.Equal(new[] { 1, 5, 6, 13, 7, 8 }, ItemsManager.items);
		Assert.Equal(4, IceCreamManager.order.Count);
		Assert.Equal(1, IceCreamManager.order[0]);
		Assert.False(Shown("TutoHand"));
		Serve();
		Assert.True(Until(() => Get<UILabel>("Sent").text == "1/9"));

		LoseDay();
		// Three misses end the day on the ad offer, and the saved day stays at 4.
		Assert.Equal("3/3", Get<UILabel>("Missed").text);
		Assert.True(Ready("UnityAdsStage"));
		Assert.Equal(4, PrefManager.progressDay);
	}

	[Fact]
	public void PauseContinuesTheSameRoundAndRetryRestartsIt()
	{
		Round(2);
		Serve();
		Click("PauseButton");
		Assert.True(Ready("PauseStage"));
		Assert.Equal("Pause", Get<TitleLabel>("PauseTitle").label.text);
		Click("PauseContinue");
		Assert.True(Until(() => Shown("GameStage") && !GameStage.paused));
		// Continue keeps the one order already sent, while Retry below restarts the count at 0.
		Assert.Equal(1, GameManager.orderSended);

		Host.Press(KeyCode.Escape);
		Assert.True(Ready("PauseStage"));
		Click("PauseRetry");
		Assert.True(Until(() => Shown("GameStage") && GameStage.activated));
		Assert.Equal(0, GameManager.orderSended);

		WinDay();
		Assert.True(Until(() => PrefManager.progressDay == 3));
		// A host pause and a single step between the win and the good-job stage must not keep that
		// stage from showing.
		Host.Pause(true);
		Host.Step();
		Host.Pause(false);
		Assert.True(Ready("GoodJobStage"));
		Click("GoodJobContinue");
		Assert.True(Until(() => Shown("GameStage") && GameStage.activated));

		// Pausing the host during play opens the pause stage with forcePause left false.
		Host.Pause(true);
		Host.Step();
		Assert.True(Shown("PauseStage") && PauseStage.forcePause == false);
		zalrivia.Instance.StartZALRIVIA();
		Assert.True(Until(() => zalrivia.Instance.api != null && Ready("PauseStage")));
		Click("PauseOtherGames");
		Assert.True(Shown("ZALRIVIAMoreGames"));
		Click("MoreGamesClose");
		Click("PauseHome", 1f);
		Assert.True(Until(() => Host.CurrentScene == "Menus"));
	}

	[Fact]
	public void GoodJobLeadsToTheNextDayOrHome()
	{
		Round(2);
		WinDay();
		Assert.True(Ready("GoodJobStage"));
		// Winning day 2 posts score 3 to lb_days, with one day left to the next item.
		Assert.True(Logged("Leaderboard lb_days score 3"));
		Assert.Equal("New item in 1 days", Get<UILabel>("DayLeftText").text);
		Click("GoodJobContinue");
		Assert.True(Until(() => Shown("GameStage") && GameStage.activated));
		Assert.Equal(3, GameManager.currentDay);

		WinDay();
		Assert.True(Ready("GoodJobStage"));
		Click("GoodJobHome");
		Assert.True(Until(() => Host.CurrentScene == "Menus"));
	}

	[Fact]
	public void EveryTenGamesGoodJobAsksForARate()
	{
		// With ten games already counted, Continue after this win shows the rate dialog.
		for (int i = 0; i < 10; i++) PrefManager.addGameCount();
		Round(1);
		WinDay();
		Assert.True(Ready("GoodJobStage"));
		Click("GoodJobContinue", 1f);
		Assert.True(Shown("RateDialog") && Shown("RateNever"));
		Assert.Equal("Do you like Ice Cream Shop? Rate it!", Get<UILabel>("RateDialogText").text);
		Click("RateYes");
		Assert.True(Logged("Store page of the game"));
		// Yes opens the game's store page and switches further rate requests off, and the new-item
		// stage follows.
		Assert.False(PrefManager.ask4RateEnabled);
		Assert.True(Until(() => Shown("NewItemStage")));
	}

	[Fact]
	public void BadJobRetriesTheDayOrGoesHome()
	{
		Round(1);
		LoseDay();
		Assert.True(Ready("UnityAdsStage"));
		Click("UnityAdsNo");
		Assert.True(Ready("BadJobStage"));
		Click("BadJobRetry");
		Assert.True(Until(() => Shown("GameStage") && GameStage.activated));
		// Retry clears the misses.
		Assert.Equal(0, GameManager.orderMissed);

		LoseDay();
		Assert.True(Ready("UnityAdsStage"));
		Click("UnityAdsNo");
		Assert.True(Ready("BadJobStage"));
		Click("BadJobHome");
		Assert.True(Until(() => Host.CurrentScene == "Menus"));
	}

	[Fact]
	public void WatchingTheAdContinuesTheRoundOnce()
	{
		Round(1);
		LoseDay();
		Assert.True(Ready("UnityAdsStage"));
		Click("UnityAdsYes");
		Assert.True(Until(() => Shown("GameStage") && GameStage.activated));
		Assert.True(Logged("Ads Show rewardedVideoZone"));
		// The ad continues the round with 2 misses, so one more miss ends it, and with watchedAds
		// set the next loss reaches BadJobStage without the offer.
		Assert.Equal(2, GameManager.orderMissed);
		Assert.True(GameStage.watchedAds);

		Assert.True(Until(() => Shown("BadJobStage"), 30f));
	}

	[Fact]
	public void ASkippedOrFailedVideoCountsAsDeclining()
	{
		Round(1);
		LoseDay();
		Assert.True(Ready("UnityAdsStage"));
		// Calling continueAds with Skipped acts like No: bad job follows and unityAds stays false.
		Get<UnityAdsStage>("UnityAdsStage").continueAds(UnityEngine.Advertisements.ShowResult.Skipped);
		Assert.True(Ready("BadJobStage"));
		Assert.False(GameStage.unityAds);
	}

	[Fact]
	public void NewItemShowsTheUnlockedItemThenTheNextDay()
	{
		AndroidPlugin.GameServices.signIn();
		Round(1);
		WinDay();
		Assert.True(Ready("GoodJobStage"));
		Click("GoodJobContinue");
		Assert.True(Ready("NewItemStage"));
		// Winning day 1 sets progressDay to 2, whose dailyItem is 7, so Pistachio is shown with
		// its Item_7 sprite and day 2 includes it.
		Assert.Equal("Pistachio", Get<UILabel>("NewItemNameText").text);
		Assert.Equal("Item_7", Get<Part>("NewItem").sprite.spriteName);
		Assert.True(Logged("Achievement unlock ach_newitem"));
		Click("NewItemContinue");
		Assert.True(Until(() => Shown("GameStage") && GameStage.activated));
		Assert.Equal(2, GameManager.currentDay);
		Assert.Contains(7, ItemsManager.items);
	}
}
