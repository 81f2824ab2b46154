/*
 * Wraps each setting in a property over SecurePrefs, with a default used when a key was never
 * written. Sound, music, first sign-in and the rating prompt default to 1, and counters default to
 * 0. Booleans are stored as 1 or 0 and read back as true only for exactly 1.
 */
using UnityEngine;

/// <summary>
/// The player's settings and progress, kept in SecurePrefs.
/// </summary>
public static class PrefManager {
	private const string SOUND = "sound";
	private const string MUSIC = "music";
	private const string PROGRESS_DAY = "progressDay";
	private const string FIRST_SIGN_IN = "firstSignIn";
	private const string GAME_COUNT = "gameCount";
	private const string GAME_TIME = "gameTime";
	private const string ASK4RATE = "ask4rate";
	private const string LAST_ASK4RATE = "lastAsk4rate";

	public static bool soundEnabled {
		get { return SecurePrefs.GetInt(SOUND, 1) == 1; }
		set { SecurePrefs.SetInt(SOUND, value ? 1 : 0); }
	}

	public static bool musicEnabled {
		get { return SecurePrefs.GetInt(MUSIC, 1) == 1; }
		set { SecurePrefs.SetInt(MUSIC, value ? 1 : 0); }
	}

	public static int progressDay {
		get { return SecurePrefs.GetInt(PROGRESS_DAY, 0); }
		set { SecurePrefs.SetInt(PROGRESS_DAY, value); }
	}

	public static bool isFirstSignIn {
		get { return SecurePrefs.GetInt(FIRST_SIGN_IN, 1) == 1; }
		set { SecurePrefs.SetInt(FIRST_SIGN_IN, value ? 1 : 0); }
	}

	public static int gameCount {
		get { return SecurePrefs.GetInt(GAME_COUNT, 0); }
	}

	public static void addGameCount() {
		// Reads the stored count and writes it back plus one. Apart from resetGameData, the count
		// and the time change only through these add methods.
		SecurePrefs.SetInt(GAME_COUNT, gameCount + 1);
	}

	public static float gameTime {
		get { return SecurePrefs.GetFloat(GAME_TIME, 0f); }
	}

	public static void addGameTime(float time) {
		SecurePrefs.SetFloat(GAME_TIME, gameTime + time);
	}

	public static bool ask4RateEnabled {
		get { return SecurePrefs.GetInt(ASK4RATE, 1) == 1; }
	}

	public static void disableAsk4Rate() {
		// resetGameData leaves this flag as it is, so it stays 0 after a reset.
		SecurePrefs.SetInt(ASK4RATE, 0);
	}

	public static int lastAsk4RateGame {
		get { return SecurePrefs.GetInt(LAST_ASK4RATE, 0); }
		set { SecurePrefs.SetInt(LAST_ASK4RATE, value); }
	}

	/// <summary>
	/// Progress, counts and times back to zero; the sound and music settings stay.
	/// </summary>
	public static void resetGameData() {
		// isFirstSignIn and ask4rate are kept too, along with sound and music.
		progressDay = 0;
		SecurePrefs.SetInt(GAME_COUNT, 0);
		SecurePrefs.SetFloat(GAME_TIME, 0f);
		lastAsk4RateGame = 0;
	}
}
