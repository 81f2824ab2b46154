/*
 * Advert sizes and screen anchors, advert providers, in-app purchase outcomes and calendar units
 * for the plugin layer.
 */
namespace PluginProps {
	public enum AdType : int
	{
		BANNER = 1,
		SQUARE = 2,
		LEADERBOARD = 3,
		LARGEBANNER = 4,
		SMARTBANNER = 5
	}
	
	/// <summary>
	/// Each position is a single bit, so LEFT | TOP (5) can name a corner.
	/// </summary>
	public enum AdPos : int
	{
		LEFT = 1,
		TOP = 2,
		RIGHT = 4,
		BOTTOM = 8,
		CENTER_VERTICAL = 16,
		CENTER_HORIZONTAL = 32,
		CENTER = 64
	}

	[System.Serializable]
	public enum AdProvider : int
	{
		NONE = 0,
		DEBUG = 1,
		ADMOBMEDIATION = 2,
		MOPUB = 3
	}

	public enum InAppType : int
	{
		InAppNoPayment = 0,
		InAppNoWantToBuy,//No
		InAppWantToBuy,//yes
		InAppFailed,
		InAppRestored,
		InAppRestoredFailed,
		InAppBuyed,
	}

	public enum CalendarUnit : int
	{
		/// <summary>
		/// Shifted bits give Year 4 up to Week 256.
		/// </summary>
		Year = 1 << 2,
		Month = 1 << 3,
		Day = 1 << 4,
		Hour = 1 << 5,
		Minute = 1 << 6,
		Second = 1 << 7,
		Week = 1 << 8
	}
}
