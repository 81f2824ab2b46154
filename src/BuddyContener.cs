using UnityEngine;

/// <summary>
/// The customer who comes with each order and leaves when it is served or missed.
/// </summary>
public class BuddyContener : MonoBehaviour {
	private const int BUDDIES = 4;

	public UISprite buddy;

	private float _hideIn = -1f;

	void Update() {
		if (_hideIn < 0f) return;
		_hideIn -= Time.deltaTime;
		if (_hideIn < 0f) buddy.gameObject.SetActive(false);
	}

	public void init() {
		_hideIn = -1f;
		buddy.gameObject.SetActive(false);
	}

	public void show() {
		_hideIn = -1f;
		buddy.spriteName = "Buddy" + Random.Range(1, BUDDIES + 1);
		buddy.gameObject.SetActive(true);
	}

	public void hide() {
		hide(0f);
	}

	public void hide(float delay) {
		_hideIn = delay;
	}
}
