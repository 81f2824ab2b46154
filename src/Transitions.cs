/*
 * Shows or hides an object by easing its local position and scale and blending its colour, and can
 * play a sound once per transition. Call init first so the resting pose is captured. Then show
 * drives the shared progress value _f from 0 to 1 and hide drives it from 1 to 0, each after an
 * optional delay. Update applies the pose on every frame, and isFinished reports once that a run
 * has ended.
 */
using UnityEngine;

public class Transitions : MonoBehaviour {
	public enum Method {
		Sine,Back,Elastic,Bounce
	}

	/// <summary>
	/// NONE is idle, SHOW moves _f upward and HIDE moves it downward.
	/// </summary>
	private const int STATE_NONE=0;
	private const int STATE_SHOW=1;
	private const int STATE_HIDE=2;

	public Method showMethod;
	public float showSpeed=1.0f;
	public float showDelay=0f;

	public Method hideMethod;
	public float hideSpeed=1.0f;
	public float hideDelay=0f;

	public bool position=false;
	public Vector3 translation;

	public bool scale=false;
	public Vector3 startScale;

	public bool color=false;
	public bool scaleFit=false;

	public Color fromColor=new Color(1,1,1,0);
	public Color toColor=Color.white;

	public float soundShowDelay=0.0f;
	public float soundHideDelay=0.0f;

	public string soundShow=string.Empty;
	public string soundHide=string.Empty;
	
   	private bool _finished = false;
	private bool _soundShow=false;
	private bool _soundHide=false;
	private int  _state=STATE_NONE;
	/// <summary>
	/// Progress is shared by both directions, so hide plays the show path backwards from the fully
	/// shown pose.
	/// </summary>
	private float _f=0.0f;
	private float _delay=0.0f;
	private float _soundDelay=0.0f;
	private Vector3 _startPos;
	private Vector3 _finalPos;
	private Vector3 _finalScale;

	//------------------------------------------------
	private UISprite _nguiSprite;

	//------------------------------------------------
	void Start () {
	
	}

	void Update () {

		// With no channel enabled, _state never advances and isFinished never becomes true.
		if(position==false && scale==false && color==false) {
			return;
		}

        if (_state == STATE_SHOW) {
            // The frame on which the delay reaches zero also advances _f.
            if (_delay > 0) {
                _delay -= Time.deltaTime;
            }
            if (_delay <= 0) {
                // With showSpeed 2 at 60 fps, _f gains about 0.033 per frame and reaches 1 in
                // about 30 frames. It is clamped before the pose is applied, so the last frame
                // lands exactly on the end pose.
                _f += showSpeed * Time.deltaTime;
                if (_f >= 1.0f) {
                    _f = 1.0f;
                    _state = STATE_NONE;
					_finished=true;
                }            
                if(position) {
                    transform.localPosition = Lerp.transition(_startPos, _finalPos, easing(showMethod,_f));
                }

                if(scale) {
                    transform.localScale = Lerp.transition(startScale, _finalScale, easing(showMethod,_f));

                }
    
                if(color){//buttons
               		// Colour uses raw _f without easing, so it changes linearly while position and
               		// scale follow the curve.
               		setColor(Color.Lerp(fromColor,toColor,_f));
                }   

                // play "show" sound
                if (_soundDelay > 0) _soundDelay -= Time.deltaTime;
                // The sound countdown starts only after the motion delay, and the flag limits the
                // sound to one play per show call.
                if (_soundDelay <= 0 && !_soundShow) {
                    _soundShow = true;
                    if (!string.IsNullOrEmpty(soundShow))
                        SoundManager.Instance.PlaySound(soundShow);
                }

            }
        }

        if (_state == STATE_HIDE) {
            if (_delay > 0) {
                _delay -= Time.deltaTime;
            }
            if (_delay <= 0) {
                // This mirrors the show branch, and _f is clamped at 0 so the last frame lands on
                // the start pose.
                _f -= hideSpeed * Time.deltaTime;
                if (_f <= 0) {
                    _f = 0.0f;
                    _state = STATE_NONE;
					_finished=true;
                }

                if (position) {
                    transform.localPosition = Lerp.transition(_startPos, _finalPos, easing(hideMethod, _f));
                }
                if (scale) {
                    transform.localScale = Lerp.transition(startScale, _finalScale, easing(hideMethod, _f));
                }
                
                if (color) {//buttons
                    setColor(Color.Lerp(fromColor, toColor,_f));
                }   
               // play "hide" sound
                if (_soundDelay > 0) _soundDelay -= Time.deltaTime;

                if (_soundDelay <= 0 && !_soundHide) {
                    _soundHide = true;
                    if (!string.IsNullOrEmpty(soundHide))
                        SoundManager.Instance.PlaySound(soundHide);
                }
            }
        }
    }

    /// <summary>
    /// This must run before show or hide, because until then _startPos and _finalPos are zero. For
    /// example, resting at (0,0,0) with translation (0,-500,0), the object slides in from
    /// (0,-500,0).
    /// </summary>
    public void init() {
		_finished = false;
		_state = STATE_NONE;
		
		// store panel initial position
		_finalPos = transform.localPosition;
		_startPos = _finalPos + translation;

		_finalScale=transform.localScale;

		// set delays to zero
		_delay = 0;
		_soundDelay = 0;
		
		_soundShow = false;
		_soundHide = false;

		if (translation == Vector3.zero) {
			_startPos = _finalPos;
		}

		// The sprite is cached here for setColor's fallback, so colour changes before init cannot
		// reach it.
		_nguiSprite = this.GetComponent<UISprite>();
	}

	public Vector3 finalPos {
		get {
			return _finalPos;
		}
		// Changing the target leaves _startPos as init computed it.
		set {
			_finalPos=value;
		}
	}
	
	public Vector3 finalScale {
		get {
			return _finalScale;
		}
		set {
			_finalScale=value;
		}
	}
	
	public void show() {
        show(showDelay);
    }

    public void show(float delay) {
        // A repeated show is ignored. A show during a hide resets _f to 0, so the object snaps to
        // the start pose.
        if (_state == STATE_SHOW) return;

        _state = STATE_SHOW;
        _f = 0;
        _delay = delay;
		_finished = false;
		
		_soundDelay = soundShowDelay;
        _soundShow = false;
    }

    public void hide() {
        hide(hideDelay);
    }

    public void hide(float delay) {
        if (_state == STATE_HIDE) return;

        _state = STATE_HIDE;
        _f = 1;
        _delay = delay;
		_finished = false;
		
		_soundDelay = soundHideDelay;
      	_soundHide = false;
    }

    /// <summary>
    /// This jumps straight to the start pose without animating, and it cancels any running
    /// transition.
    /// </summary>
    public void setToStart() {
        if (position) {
            transform.localPosition = _startPos;
        }
        if (scale) {
            transform.localScale = startScale;
        }
        if (color) {
            setColor(fromColor);
        }
        _finished=false;
        _state = STATE_NONE;
    }

    public void setToFinal() {
        if (position) {
            transform.localPosition = _finalPos;
        }
        if (scale) {
            transform.localScale = _finalScale;
        }
        if (color) {
            setColor(toColor);
        }
		_finished=false;
        _state = STATE_NONE;
    }

    /// <summary>
    /// The flag clears on read, so only the first caller after completion sees true.
    /// </summary>
    public bool isFinished() {
		if(_finished) {
			_finished=false;
			return true;
		}
		return false;
	}
	
	//EASING
	private float easing(Method method, float f) {
		switch(method) {
            case Method.Sine:
                return Easing.easeOutSine(f);
            case Method.Back:
                return Easing.easeOutBack(f);
            case Method.Elastic:
                return Easing.easeOutElastic(f);
            case Method.Bounce:
                return Easing.easeOutBounce(f);
        }
		// This fallback is reached only for a Method value outside the four cases.
		return Easing.easeOutSine(f);
	}

	/// <summary>
	/// A Renderer's material takes priority over the sprite, and with neither present the colour is
	/// dropped.
	/// </summary>
	private void setColor(Color color) {
		if (gameObject.GetComponent<Renderer>() != null) {
            gameObject.GetComponent<Renderer>().material.color = color;
        } else if (_nguiSprite != null) {
			_nguiSprite.color=color;
		}

    }
}
