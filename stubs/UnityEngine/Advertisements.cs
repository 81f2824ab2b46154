// Stand-in for the engine's ads service (UnityEngine.Advertisements): no ad network here; once
// initialised it is ready, and a shown video answers Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		private static bool _initialized;

		public static bool isSupported { get { return true; } }

		public static void Initialize(string gameId, bool testMode)
		{
			_initialized = true;
			UnityHost.Host.Record("Ads Initialize " + gameId);
		}

		public static bool IsReady() { return _initialized; }

		internal static void reset() { _initialized = false; }

		public static void Show(string zoneId, ShowOptions options)
		{
			UnityHost.Host.Record("Ads Show " + zoneId);
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}

namespace UnityEngine.Advertisements.Android
{
	/// <summary>The Android side of the ads service; the game only names its namespace.</summary>
	internal static class Platform { }
}
