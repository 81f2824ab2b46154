/*
 * Base for xUnit test classes: the constructor resets the host and the game's static state before
 * it registers the scenes, the helpers step the host by simulated seconds, and Dispose fails the
 * test on any error the host collected. Parallel test runs are off for the whole assembly, since
 * every test shares the one static server and this global state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using PromoServerStandIn;
using UnityEngine;
using UnityHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh, with its own data folder, the scenes as the example builds
/// them, and the game's web requests going to the promo servers' stand-in on 127.0.0.1.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected static readonly PromoServer Server = new PromoServer(Path.Combine(AppContext.BaseDirectory, "promo")).Start();
	protected readonly string Data = Path.Combine(Path.GetTempPath(), "icecream-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		// WWW reads http_proxy on every request and caches one HttpClient per value, so this must
		// be set before the game sends anything.
		Environment.SetEnvironmentVariable("http_proxy", Server.ProxyUrl);
		Host.Reset();
		lock (Server.Posts) Server.Posts.Clear();
		Application.persistentDataPath = Data;
		SecurePrefs.reloadKey();
		Application.systemLanguage = SystemLanguage.English;
		Screen.width = 640;
		Screen.height = 960;
		GameManager.startOnce = true;
		GameStage.activated = false;
		typeof(CloudManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Scenes.Register();
	}

	public void Dispose()
	{
		// The errors are copied before Reset and asserted last, so the data folder is removed even
		// when the test fails on them.
		string errors = string.Join("\n", Host.Errors);
		Host.Reset();
		try { Directory.Delete(Data, true); } catch (IOException) { }
		Assert.True(errors.Length == 0, "the game threw: " + errors);
	}

	protected static void Load(string scene, float seconds = 0.5f)
	{
		Host.Load(scene);
		Host.Run(seconds);
	}

	protected static void Click(string name, float after = 0.1f)
	{
		Assert.True(Host.Click(name), name + " cannot be clicked");
		Host.Run(after);
	}

	protected static bool Until(Func<bool> condition, float seconds = 10f) { return Host.RunUntil(condition, seconds); }

	protected static T Get<T>(string name) { return Host.Find(name).GetComponent<T>(); }

	protected static bool Shown(string name) { return GameObject.Find(name) != null; }

	protected static bool Logged(string text) { return Host.Events.Any(e => e.Contains(text)); }

	protected static bool Posted(string text) { lock (Server.Posts) return Server.Posts.Any(p => p.Contains(text)); }

	/// <summary>Waits until that stage is on and takes clicks.</summary>
	protected static bool Ready(string stage)
	{
		FieldInfo activated = typeof(Stages).GetField("_activated", BindingFlags.NonPublic | BindingFlags.Instance);
		// Shown is checked first, so GameObject.Find is not null when the private _activated flag
		// of its Stages component is read.
		return Until(() => Shown(stage) && (bool)activated.GetValue(GameObject.Find(stage).GetComponent<Stages>()));
	}
}
