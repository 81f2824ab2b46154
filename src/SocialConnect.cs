using UnityEngine;

/// <summary>
/// The sign-in panel of the social dialog: the connect button's label follows the sign-in state, and
/// the leaderboard and achievement buttons work only when signed in.
/// </summary>
public class SocialConnect : MonoBehaviour {
	public static SocialConnect Instance;

	public GameObject panel;
	public MenuButton connect;
	public MenuButton leaderboard;
	public MenuButton achievement;

	private float _showIn = -1f;

	void Awake() {
		Instance = this;
	}

	void Update() {
		if (_showIn < 0f) return;
		_showIn -= Time.deltaTime;
		if (_showIn < 0f) {
			panel.SetActive(true);
			connect.setActivated(true);
			leaderboard.setActivated(true);
			achievement.setActivated(true);
		}
	}

	public void refresh() {
		refresh(PluginScript.Instance.isSignedIn());
	}

	public void refresh(bool signedIn) {
		connect.setLabel(TextManager.GetText(signedIn ? "res_signout" : "res_signin"));
		leaderboard.setEnabled(signedIn);
		achievement.setEnabled(signedIn);
	}

	public void show(float delay) {
		_showIn = delay;
	}

	public void hide() {
		_showIn = -1f;
		connect.setActivated(false);
		leaderboard.setActivated(false);
		achievement.setActivated(false);
		panel.SetActive(false);
	}
}
