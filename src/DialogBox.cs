using UnityEngine;

/// <summary>
/// Dialog types: which of the dialog's buttons each one shows.
/// </summary>
public enum DEnum {
	SIMPLETEXT = 1,
	YESNO = 2,
	VALID = 3,
	SOCIAL = 4,
	ABOUT = 5
}

/// <summary>
/// A dialog over a stage. Its buttons belong to the stage's buttons array, so the stage handles their
/// clicks; showing turns on and activates the buttons of the dialog's type, hiding deactivates them.
/// isFinished is true once when a show or a hide has ended.
/// </summary>
public class DialogBox : MonoBehaviour {
	private const float ANIM = 0.3f;

	public int type;
	public int finalHeight;
	public string titleText = string.Empty;
	public string contentText = string.Empty;
	public bool hasValid;

	public UILabel title;
	public UILabel content;
	public MenuButton[] buttons;

	private bool _visible;
	private bool _finished;
	private float _timer;

	void Update() {
		if (_timer <= 0f) return;
		_timer -= Time.deltaTime;
		if (_timer > 0f) return;
		_finished = true;
		if (_visible) {
			foreach (MenuButton b in buttons) {
				if (b.gameObject.activeSelf) b.setActivated(true);
			}
		}
		else {
			gameObject.SetActive(false);
		}
	}

	public void clearTexts() {
		titleText = string.Empty;
		contentText = string.Empty;
	}

	public void show() {
		show(0f);
	}

	/// <summary>
	/// Showing an open dialog only refreshes its texts and buttons.
	/// </summary>
	public void show(float delay) {
		gameObject.SetActive(true);
		title.text = titleText;
		content.text = contentText;
		if (finalHeight > 0) GetComponent<UISprite>().height = finalHeight;
		foreach (MenuButton b in buttons) {
			b.gameObject.SetActive(isOfType(b.type));
			b.setActivated(_visible && isOfType(b.type));
		}
		if (_visible) return;
		_visible = true;
		_finished = false;
		_timer = delay + ANIM;
	}

	public void hide() {
		hide(0f);
	}

	public void hide(float delay) {
		if (!_visible) return;
		_visible = false;
		_finished = false;
		foreach (MenuButton b in buttons) b.setActivated(false);
		_timer = delay + ANIM;
	}

	public bool isVisible() {
		return _visible;
	}

	public bool isFinished() {
		if (_finished) {
			_finished = false;
			return true;
		}
		return false;
	}

	private bool isOfType(MenuButton.buttonType t) {
		switch ((DEnum)type) {
			case DEnum.SIMPLETEXT:
				return t == MenuButton.buttonType.DIALOGUE_YES || t == MenuButton.buttonType.DIALOGUE_NO || t == MenuButton.buttonType.DIALOGUE_ASK;
			case DEnum.YESNO:
				return t == MenuButton.buttonType.DIALOGUE_YES || t == MenuButton.buttonType.DIALOGUE_NO;
			case DEnum.VALID:
				return t == MenuButton.buttonType.DIALOGUE_VALID;
			case DEnum.SOCIAL:
				return t == MenuButton.buttonType.DIALOGUE_CLOSE;
			case DEnum.ABOUT:
				return t == MenuButton.buttonType.DIALOGUE_VALID || t == MenuButton.buttonType.DIALOGUE_CLOSE || t == MenuButton.buttonType.DIALOGUE_NEWS;
		}
		return false;
	}
}
