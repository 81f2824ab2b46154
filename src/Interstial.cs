using AndroidPlugin;

/// <summary>
/// One interstitial ad, loaded ahead through Adskit and shown when asked if it is ready; each close
/// loads the next.
/// </summary>
public static class Interstial {
	private const int INDEX = 0;
	private static bool _loaded;

	public static void Initialize() {
		_loaded = false;
		Adskit.loadInterstitial(INDEX);
	}

	public static void Show() {
		if (!_loaded) return;
		_loaded = false;
		Adskit.showInterstitial(INDEX);
	}

	public static void NotifyLoaded() {
		_loaded = true;
	}

	public static void NotifyClosed() {
		Initialize();
	}
}
