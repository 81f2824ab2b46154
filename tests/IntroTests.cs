/*
 * Runs the Intro scene through the test host and checks its two jobs: filling the promoted-games
 * list, whose button opens the store, and following the background load of Menus with the loading
 * bar until Play switches scenes.
 */
using System.IO;
using UnityEngine;
using UnityHost;
using Xunit;

public class IntroTests : GameTest
{
	[Fact]
	public void PromotedGamesListIsFilledAndAClickOpensTheStore()
	{
		Load("Intro", 1f);
		Assert.True(Posted("https://api.example/api/prehome.ashx di="));
		Assert.Equal("Racing Fun", Get<IntroScreenButton>("0001button").label.text);
		Assert.NotNull(Get<IntroScreenButton>("0001button").texture.mainTexture);
		// The cached icon's file name is its URL with the punctuation removed, so the racing icon
		// URL becomes httpiconspromoserviceexampleracingpng.
		Assert.True(File.Exists(Path.Combine(Data, "imgcache", "httpiconspromoserviceexampleracingpng")));

		Click("0001button");
		Assert.Contains("http://store.example/apps/com.example.games.racing", Application.openedUrls);
		Assert.True(Posted("a=cph"));
		Host.Run(3f);
		Host.Press(KeyCode.Escape);
		Host.Run(0.1f);
		Assert.Equal("Menus", Host.CurrentScene);
	}

	[Fact]
	public void LoadingFollowsTheMenusSceneAndPlayActivatesIt()
	{
		Load("Intro", 0.5f);
		Assert.InRange(Get<UISlider>("LoadingBar").value, 0.3f, 0.6f);
		// The label is the slider value times 100, rounded, with a percent sign, so 0.45 reads as
		// 45%.
		Assert.Equal(System.Math.Round(Get<UISlider>("LoadingBar").value * 100) + "%", Get<UILabel>("LoadingPercent").text);
		Host.Run(4f);
		Assert.Equal("Intro", Host.CurrentScene);
		Assert.Equal("100%", Get<UILabel>("LoadingPercent").text);

		Click("PlayNow");
		Assert.Equal("Menus", Host.CurrentScene);
	}
}
