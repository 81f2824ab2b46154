using System.Collections.Generic;

/// <summary>
/// The items of the current day: the training items, and one more every second day from day 2 on.
/// </summary>
public static class ItemsManager {
	private static readonly int[] TRAINING = { 1, 5, 6, 13 };
	private static readonly int[] UNLOCKS = { 7, 8, 9, 10, 11, 12 };
	public static readonly int LAST_UNLOCK_DAY = UNLOCKS.Length * 2;

	public static List<int> items = new List<int>(TRAINING);

	public static void init() {
		items = new List<int>(TRAINING);
		for (int day = 2; day <= GameManager.currentDay && day <= LAST_UNLOCK_DAY; day += 2) {
			items.Add(unlockedOn(day));
		}
	}

	public static int unlockedOn(int day) {
		if (day < 2 || day % 2 != 0 || day > LAST_UNLOCK_DAY) return 0;
		return UNLOCKS[day / 2 - 1];
	}
}
