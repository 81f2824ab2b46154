using UnityEngine;

/// <summary>
/// A banner with a label that slides in and out with the Transitions on its object.
/// </summary>
public class ButtonBanner : MonoBehaviour {
	public UILabel label;

	private Transitions _transition;

	public void init() {
		if (_transition != null) return;
		_transition = GetComponent<Transitions>();
		if (_transition != null) {
			_transition.init();
			_transition.setToStart();
		}
	}

	public void setLabel(string str) {
		label.text = str;
	}

	public void show(float delay) {
		init();
		if (_transition != null) _transition.show(delay);
	}

	public void hide() {
		init();
		if (_transition != null) _transition.hide();
	}
}
