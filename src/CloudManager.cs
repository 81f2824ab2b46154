using System.Text;
using AndroidPlugin;

/// <summary>
/// The progress kept in the game services' cloud state (key 0): committed when it changes and the
/// player is signed in, and restored from the cloud when the cloud copy is further.
/// </summary>
public class CloudManager {
	private const int STATE_KEY = 0;
	private static CloudManager _instance;

	private int _committed = -1;

	public static CloudManager Instance {
		get {
			if (_instance == null) _instance = new CloudManager();
			return _instance;
		}
	}

	public void commitSnapshot() {
		int day = PrefManager.progressDay;
		if (day == _committed || !GameServices.isSignedIn()) return;
		_committed = day;
		GameServices.AppState.update(STATE_KEY, Encoding.UTF8.GetBytes(day.ToString()));
	}

	public void snapshotLoaded(byte[] data) {
		int day;
		if (data == null || !int.TryParse(Encoding.UTF8.GetString(data), out day)) return;
		if (day > PrefManager.progressDay) PrefManager.progressDay = day;
	}

	public void resetCloud() {
		_committed = 0;
		GameServices.AppState.update(STATE_KEY, new byte[0]);
	}
}
