// Stand-in for the native Android plug-in: the device bridge, Google game services (sign-in, cloud
// state, achievements, leaderboards), the promo plug-in, billing, ads and analytics. Nothing here
// reaches a device or a service: each call is logged; sign-in succeeds, billing answers unpaid, and
// the answers reach the handler given to Core.Initialize on the next frame, as the plug-in's do.
using System;
using System.IO;
using UnityEngine;

namespace AndroidPlugin
{
	/// <summary>The plug-in's answers; the game overrides the ones it listens to.</summary>
	public abstract class EventHandler
	{
		public virtual void Zalrivia_AppOfTheDayReady(String key) { }
		public virtual void GameServices_onSignInSucceeded() { }
		public virtual void GameServices_onSignInFailed() { }
		public virtual void GameServices_onSignInCanceled() { }
		public virtual void GameServices_onSnapshotLoaded(byte[] data) { }
		public virtual void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data) { }
		public virtual void Adskit_onInterstitialAdClosed(int index) { }
		public virtual void Adskit_onInterstitialAdLoaded(int index) { }
	}

	public static class Core
	{
		public const int DEFAULT_DPI = 160;
		/// <summary>A setting: the stand-in device's screen density.</summary>
		public static int deviceDpi = 320;
		internal static EventHandler handler;

		public static void Initialize(EventHandler eventHandler)
		{
			handler = eventHandler;
			UnityHost.Host.Record("Core Initialize");
		}

		internal static void reset()
		{
			handler = null;
			GameServices.signedIn = false;
		}

		internal static void answer(Action<EventHandler> call)
		{
			if (handler != null) Engine.Later(() => call(handler));
		}

		public static bool IsAmazon() { return false; }

		public static string getUniqueID() { return "standin-" + Environment.MachineName.ToLowerInvariant(); }

		public static float dpi(int defaultDpi) { return deviceDpi > 0 ? deviceDpi : defaultDpi; }

		public static bool HasFacebookApp() { return false; }

		public static void share(string msg, string subject, string title, string url)
		{
			UnityHost.Host.Record("Share " + title + ": " + msg + " " + url);
		}

		public static void showBrowser(string url) { UnityHost.Host.Record("Browser " + url); }

		public static void showGooglePlayGamePage() { UnityHost.Host.Record("Store page of the game"); }
	}

	public static class GameServices
	{
		internal static bool signedIn;

		public static bool isSignedIn() { return signedIn; }

		public static void signIn()
		{
			UnityHost.Host.Record("GameServices signIn");
			signedIn = true;
			Core.answer(h => h.GameServices_onSignInSucceeded());
		}

		public static void signOut()
		{
			UnityHost.Host.Record("GameServices signOut");
			signedIn = false;
		}

		public static class Achievements
		{
			public static void unlock(string id) { UnityHost.Host.Record("Achievement unlock " + id); }
			public static void increment(string id, int steps) { UnityHost.Host.Record("Achievement increment " + id + " " + steps); }
			public static void show() { UnityHost.Host.Record("Achievements show"); }
		}

		public static class Leaderboards
		{
			public static void submitScore(string id, long score) { UnityHost.Host.Record("Leaderboard " + id + " score " + score); }
			public static void showAll() { UnityHost.Host.Record("Leaderboards show"); }
		}

		/// <summary>The cloud state: kept in a file per key, in place of the player's account.</summary>
		public static class AppState
		{
			private static string file(int key) { return Path.Combine(Application.persistentDataPath, "cloudstate" + key); }

			public static void update(int key, byte[] data)
			{
				UnityHost.Host.Record("AppState update " + key);
				File.WriteAllBytes(file(key), data);
			}

			public static void load(int key)
			{
				UnityHost.Host.Record("AppState load " + key);
				byte[] data = File.Exists(file(key)) ? File.ReadAllBytes(file(key)) : new byte[0];
				Core.answer(h => h.GameServices_onStateLoaded(0, key, data));
			}
		}
	}

	public static class Zalrivia
	{
		public static void sendAppOfTheDay()
		{
			UnityHost.Host.Record("Zalrivia sendAppOfTheDay (none)");
			Core.answer(h => h.Zalrivia_AppOfTheDayReady("NOAPPOFDAY"));
		}

		public static void logAppOfDayClick(string id) { UnityHost.Host.Record("AppOfDay click " + id); }
		public static void startAsk4Rate() { UnityHost.Host.Record("Ask4Rate start"); }
		public static void showAsk4Rate() { UnityHost.Host.Record("Ask4Rate show"); }
	}

	/// <summary>Billing: the stand-in never reports a purchase.</summary>
	public static class Inapp
	{
		public static void addProduct(string id) { UnityHost.Host.Record("Inapp addProduct " + id); }
		public static void purchaseItem(string id, string payload) { UnityHost.Host.Record("Inapp purchaseItem " + id + " (unpaid)"); }
		public static void loadPurchaseDetails() { UnityHost.Host.Record("Inapp loadPurchaseDetails (none)"); }
	}

	public static class Adskit
	{
		public static bool UseHeader;

		public static void addAdView(string key, Enum provider, Enum type, Enum pos)
		{
			UnityHost.Host.Record("Adskit addAdView " + key + " " + type + " " + pos);
		}

		public static void setKeywords(int index, string[] keywords) { UnityHost.Host.Record("Adskit keywords " + index + " " + string.Join(",", keywords)); }
		public static void showAds(int index) { UnityHost.Host.Record("Adskit showAds " + index); }
		public static void hideAds(int index) { UnityHost.Host.Record("Adskit hideAds " + index); }

		public static void loadInterstitial(int index)
		{
			UnityHost.Host.Record("Adskit loadInterstitial " + index);
			Core.answer(h => h.Adskit_onInterstitialAdLoaded(index));
		}

		public static void showInterstitial(int index)
		{
			UnityHost.Host.Record("Adskit showInterstitial " + index);
			Core.answer(h => h.Adskit_onInterstitialAdClosed(index));
		}
	}

	public static class Analytics
	{
		public static void trackAndDispatch(string track) { UnityHost.Host.Record("Track " + track); }
	}
}
