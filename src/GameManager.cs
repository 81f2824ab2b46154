using System;

/// <summary>
/// The round's rules. Day 0 is the training day: the tutorial's orders, one each, 30 s each. Day d
/// has 5+d orders (20 at most) of 2+d/2 items (6 at most), max(6, 16-d) s each. Three misses end
/// the day on every day.
/// </summary>
public static class GameManager {
	public const int MAX_MISSED = 3;
	private const int TRAINING_TIME = 30;

	public static bool startOnce = true;
	public static int currentDay;
	public static int gameMode;
	public static int orderSended;
	public static int orderMissed;
	public static int totalOrders;
	public static int itemsPerOrder;
	public static float orderTime;

	public static void init() {
		currentDay = PrefManager.progressDay;
		gameMode = currentDay == 0 ? 1 : 0;
		orderSended = 0;
		orderMissed = 0;
	}

	public static void initDifficulty() {
		if (currentDay == 0) {
			totalOrders = TutoManager.totalOrder;
			itemsPerOrder = 0;
			orderTime = TRAINING_TIME;
		}
		else {
			totalOrders = Math.Min(20, 5 + currentDay);
			itemsPerOrder = Math.Min(6, 2 + currentDay / 2);
			orderTime = Math.Max(6, 16 - currentDay);
		}
	}

	public static bool sendLeft() {
		return orderSended < totalOrders;
	}

	public static bool missLeft() {
		return orderMissed < MAX_MISSED;
	}

	public static void nextDay() {
		PrefManager.progressDay = currentDay + 1;
	}

	/// <summary>
	/// The item that the reached day unlocks, 0 if it unlocks none.
	/// </summary>
	public static int dailyItem {
		get { return ItemsManager.unlockedOn(PrefManager.progressDay); }
	}

	public static bool hasNewItem() {
		return dailyItem != 0;
	}

	/// <summary>
	/// Days from the reached day to the next one that unlocks an item; 0 when it is this day or none
	/// is left.
	/// </summary>
	public static int nextItemDayLeft {
		get {
			for (int day = PrefManager.progressDay; day <= ItemsManager.LAST_UNLOCK_DAY; day++) {
				if (ItemsManager.unlockedOn(day) != 0) return day - PrefManager.progressDay;
			}
			return 0;
		}
	}
}
