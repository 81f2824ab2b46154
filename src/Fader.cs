/*
 * Moves the sprite's alpha toward a target by a fixed step each frame, after an optional delay,
 * then raises a completion flag that isFinished reads and clears. show and hide start from the
 * current alpha, so reversing a fade midway carries on without a jump.
 */
using UnityEngine;

/// <summary>
/// A full-screen sprite fading between two alphas at a speed in alpha per second. Fading turns its
/// object on, and reaching zero turns it off; isFinished is true once per fade.
/// </summary>
public class Fader : MonoBehaviour {
	private const float DEFAULT_SPEED = 2f;

	private UISprite _sprite;
	private bool _fading;
	private bool _finished;
	private float _speed;
	private float _to;
	private float _delay;

	private UISprite sprite {
		get {
			if (_sprite == null) _sprite = GetComponent<UISprite>();
			return _sprite;
		}
	}

	public Color color {
		get { return sprite.color; }
		// Only the RGB changes, so a running fade keeps its alpha.
		set { sprite.color = new Color(value.r, value.g, value.b, sprite.alpha); }
	}

	public float alpha {
		get { return sprite.alpha; }
	}

	void Update() {
		if (!_fading) return;
		// The starting alpha is already applied by fade, so it stays visible during the delay.
		if (_delay > 0f) {
			_delay -= Time.deltaTime;
			return;
		}
		float step = _speed * Time.deltaTime;
		float a = sprite.alpha;
		// Snapping within one step prevents overshoot: speed 2 at 0.02 s frames gives a step of
		// 0.04, so alpha 0.97 heading to 1 lands exactly on 1.
		if (Mathf.Abs(_to - a) <= step) {
			sprite.alpha = _to;
			_fading = false;
			_finished = true;
			if (_to <= 0f) gameObject.SetActive(false);
		}
		else {
			sprite.alpha = a + (_to > a ? step : -step);
		}
	}

	public void fade(float speed, float from, float to) {
		fade(speed, from, to, 0f);
	}

	public void fade(float speed, float from, float to, float delay) {
		gameObject.SetActive(true);
		sprite.alpha = from;
		_speed = speed;
		_to = to;
		_delay = delay;
		_fading = true;
		_finished = false;
	}

	public void show() {
		show(DEFAULT_SPEED);
	}

	public void show(float speed) {
		fade(speed, sprite.alpha, 1f);
	}

	public void hide() {
		hide(DEFAULT_SPEED);
	}

	public void hide(float speed) {
		hide(speed, 0f);
	}

	public void hide(float speed, float delay) {
		fade(speed, sprite.alpha, 0f, delay);
	}

	public bool isFinished() {
		if (_finished) {
			_finished = false;
			return true;
		}
		return false;
	}
}
