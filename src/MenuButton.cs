using UnityEngine;

/// <summary>
/// A menu button: it forwards clicks to its handler while it is activated and enabled, and keeps its
/// label within MAX_WIDTH by shrinking the font.
/// </summary>
public class MenuButton : MonoBehaviour {
	public enum buttonType {
		NONE,
		BACK,
		HOME_PLAY,
		HOME_MOREGAME,
		HOME_GAMECENTER,
		HOME_FACEBOOK,
		HOME_SHARE,
		HOME_SETTINGS,
		HOME_NEWS_LETTER,
		QUIT_YES,
		QUIT_NO,
		QUIT_OTHERGAMES,
		SETTINGS_SOUND,
		SETTINGS_MUSIC,
		SETTINGS_ABOUT,
		SETTINGS_RESET,
		SETTINGS_RESTORE,
		SOCIAL_CONNECT,
		SOCIAL_LEADERBOARD,
		SOCIAL_ACHIEVEMENT,
		DIALOGUE_YES,
		DIALOGUE_NO,
		DIALOGUE_ASK,
		DIALOGUE_VALID,
		DIALOGUE_CLOSE,
		DIALOGUE_NEWS,
		GAME_PAUSE,
		PAUSE_CONTINUE,
		PAUSE_RETRY,
		PAUSE_HOME,
		PAUSE_OTHERGAMES,
		GOODJOB_CONTINUE,
		GOODJOB_HOME,
		GOODJOB_REMOVEADS,
		BADJOB_RETRY,
		BADJOB_HOME,
		NEWITEM_CONTINUE,
		UNITY_ADS_YES,
		UNITY_ADS_NO
	}

	public interface ButtonEvent {
		void OnClick(MenuButton button);
	}

	protected const int MAX_WIDTH = 560;

	public buttonType type;
	public ButtonEvent handler;
	public UILabel label;
	public UISprite sprite;
	public bool adsReactif;

	public string text {
		get { return label != null ? label.text : string.Empty; }
		set { if (label != null) label.text = value; }
	}

	protected int _fontSize;
	private bool _activated;
	private bool _enabled = true;

	protected virtual void Start() {
	}

	protected virtual void Update() {
	}

	/// <summary>
	/// Keeps the label's design font size, which refresh starts from each time.
	/// </summary>
	public void init() {
		if (label != null && _fontSize == 0) _fontSize = label.fontSize;
	}

	public virtual void setLabel(string str) {
		text = str;
		refresh();
	}

	public void setActivated(bool activated) {
		_activated = activated;
	}

	/// <summary>
	/// A disabled button is dimmed and ignores clicks.
	/// </summary>
	public void setEnabled(bool enabled) {
		_enabled = enabled;
		if (sprite != null) sprite.alpha = enabled ? 1f : 0.5f;
	}

	public void disable() {
		setEnabled(false);
	}

	protected void resizeLabel(int maxWidth) {
		while (label.fontSize > 1 && label.width * label.transform.localScale.x > maxWidth) {
			label.fontSize--;
		}
	}

	public void resizeCollider(float width) {
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null) box.size = new Vector3(width, box.size.y, box.size.z);
	}

	protected virtual void refresh() {
		if (label == null) return;
		if (_fontSize > 0) label.fontSize = _fontSize;
		resizeLabel(MAX_WIDTH);
	}

	void OnClick() {
		if (_activated && _enabled && handler != null) handler.OnClick(this);
	}
}
