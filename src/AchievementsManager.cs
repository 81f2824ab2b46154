/// <summary>
/// Achievements earned by the progress, submitted through PluginScript.
/// </summary>
public static class AchievementsManager {
	private static readonly int[] DAYS = { 5, 10, 20 };
	private static readonly int[] DAY_ACHIEVEMENTS = { PluginScript.ACHIEVEMENT_DAY5, PluginScript.ACHIEVEMENT_DAY10, PluginScript.ACHIEVEMENT_DAY20 };

	public static void endOftheDay(int day) {
		for (int i = 0; i < DAYS.Length; i++) {
			if (day >= DAYS[i]) PluginScript.Instance.submitAchievement(DAY_ACHIEVEMENTS[i], 100);
		}
	}

	public static void anotherPerfectDay() {
		PluginScript.Instance.submitAchievementAndroidIncrement(PluginScript.ACHIEVEMENT_PERFECT, 1);
	}

	public static void unlockItem(int item) {
		if (item != 0) PluginScript.Instance.submitAchievement(PluginScript.ACHIEVEMENT_NEWITEM, 100);
	}

	/// <summary>
	/// Submits again what the saved progress has earned, for a player who signed in later.
	/// </summary>
	public static void refresh() {
		int day = PrefManager.progressDay;
		if (day > 1) endOftheDay(day - 1);
		if (day >= 2) unlockItem(ItemsManager.unlockedOn(2));
	}
}
