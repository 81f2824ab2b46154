/*
 * Animates one background bubble that rises at a random speed while swaying sideways on a cosine
 * around a base x, and recycles itself below the screen once it passes the top. init rolls the
 * sprite, size, alpha, speed, sway rate and radius; placeAtStart or placeAtRandom set the
 * position, and start and stop gate the motion in LateUpdate. bounce, from a press or a caller,
 * squashes toward a target scale and then springs back to normal size elastically, on top of the
 * movement.
 */
using UnityEngine;

public class Bubble : MonoBehaviour {
	private const int SIZE = 128;
	private const float PERCENT = 0.65f;
	private const float MIN_SCALE = 0.5f;
	private const float MAX_SCALE = 1.25f;
	private const float MIN_ALPHA = 0.05f;
	private const float MAX_ALPHA = 0.5f;
	private const float MIN_SPEED = 50f;
	private const float MAX_SPEED = 150f;
	private const float MIN_SINUS = 0.3f;
	private const float MAX_SINUS = 2f;
	private const float MIN_RADIUS = 64f;
	/// <summary>
	/// Equal bounds make the sway radius 64 times the bubble's scale.
	/// </summary>
	private const float MAX_RADIUS = 64f;
	private const float MARGIN_W = 64f;
	private const float SPEED_BOUNCE = 1f;

	public UISprite sprite;

	private bool _moving;
	private bool _bouncing;
	private int _mHeight;
	private int _maxTop;
	private float _speed;
	private float _sinus;
	private float _radius;
	private float _fCos;
	private float _fBounce;
	private float _xBase;
	private Vector3 _pos;
	private Vector3 _startBounce;
	private Vector3 _finalBounce;
	private Vector3 _lightBounce = new Vector3(1.1f, 0.9f, 1f);
	private Vector3 _hardBounce = new Vector3(1.25f, 0.7f, 1f);

	void Start () {
		init ();
	}

	void LateUpdate () {
		if(_moving) {
			_pos= transform.localPosition;
			_pos.y+= _speed * Time.deltaTime;

			_fCos+= _sinus * Time.deltaTime;
			// Wrapping the phase at 2π keeps it small without changing the cosine.
			_fCos%= Mathf.PI * 2f;
			_pos.x= _xBase + Mathf.Cos(_fCos) * _radius;

			if(_bouncing) {
				_fBounce+= SPEED_BOUNCE * Time.deltaTime;
				if(_fBounce > 1f) {
					_fBounce= 1f;
					_bouncing= false;
				}

				float f;
				// The first 0.05 s (at SPEED_BOUNCE 1) is a quick squash, with f going 0 to 1 as
				// _fBounce goes 0 to 0.05; the rest eases back elastically, with f = (_fBounce -
				// 0.05) * 0.95, e.g. 0.475 at _fBounce 0.55.
				if(_fBounce < 0.05f) {
					f= _fBounce * 20f;
					transform.localScale= Lerp.transition(_startBounce, _finalBounce, Easing.easeOutSine(f));
				}
				else {
					f= (_fBounce - 0.05f) * 0.95f;
					transform.localScale= Lerp.transition(_finalBounce, Vector3.one, Easing.easeOutElastic(f));
				}
			}

			transform.localPosition= _pos;

			// _maxTop lies half the sprite height above ScreenManager.mHeight, so the bubble is
			// recycled only once it is fully past it; init rerolls its traits before it goes back
			// to the bottom.
			if(_pos.y > _maxTop) {
				init ();
				placeAtStart ();
			}
		}
	}

	private void init() {
		_pos= transform.localPosition;
		_xBase= _pos.x;

		sprite.spriteName= "Bubble" + (Random.value < PERCENT ? "01" : "02");
		sprite.MarkAsChanged();

		// Scale drives size, speed and radius together: at 1 the sprite is 128 px, rises at 50 to
		// 150 units/s and sways 64; at 0.5 it is 64 px, half as fast and sways 32.
		float scale= Random.Range(MIN_SCALE, MAX_SCALE);
		sprite.width= (int)(SIZE * scale);
		sprite.height= (int)(SIZE * scale);

		_mHeight= sprite.height / 2;
		_maxTop= ScreenManager.mHeight + _mHeight;

		sprite.alpha= Random.Range(MIN_ALPHA, MAX_ALPHA);

		_speed= Random.Range(MIN_SPEED, MAX_SPEED) * scale;
		// The sway rate also scales with speed, so a bubble at 75 units/s sways at 0.15 to 1
		// radians/s.
		_sinus= Random.Range(MIN_SINUS, MAX_SINUS) * (_speed / MAX_SPEED);
		_radius= Random.Range(MIN_RADIUS, MAX_RADIUS) * scale;
	}

	public void start() {
		_moving= true;
	}

	public void stop() {
		_moving= false;
	}

	public void OnPress(bool pressed) {
		if(pressed) bounce(true);
	}

	public void bounce() {
		bounce(false);
	}

	public void bounce(bool hard) {
		_fBounce= 0f;
		// Starting from the current scale lets a new bounce begin smoothly even if the last one
		// was mid-way.
		_startBounce= transform.localScale;
		_finalBounce= hard ? _hardBounce : _lightBounce;
		_bouncing= true;
	}

	public void placeAtStart() {
		// A random phase stops bubbles from swaying in step.
		_fCos= Random.Range(0f, Mathf.PI * 2f);
		_pos= transform.localPosition;
		_pos.x= Random.Range(-(ScreenManager.mScreenWidth + MARGIN_W), ScreenManager.mScreenWidth + MARGIN_W);
		// The start line mirrors the exit line at +_maxTop, 10 units further down.
		_pos.y= -(_maxTop + 10);
		_xBase= _pos.x;
		transform.localPosition= _pos;
	}

	public void placeAtRandom() {
		placeAtStart();
		// Keeps the x and phase from placeAtStart but spreads y over the screen height.
		_pos.y= Random.Range(-ScreenManager.mScreenHeight, ScreenManager.mScreenHeight);
		transform.localPosition= _pos;
	}
}
