/*
 * A menu button with a check mark that animates in and out: toggle flips the checked flag and
 * picks a direction, and Update moves _f toward 1 or 0 at 5 per second (about 0.2 s), easing the
 * scale and setting alpha from it. initCheck sets the mark without animating. refresh widens the
 * background sprite to fit the label plus margins, capped at MAX_WIDTH, and then places the check
 * relative to the new width.
 */
using UnityEngine;

public class ButtonCheck : MenuButton {
	private const int MARGIN_LEFT = 32;
	private const int MARGIN_RIGHT = 128;
	
	private const int STATE_NONE = 0;
	private const int STATE_IN = 1;
	private const int STATE_OUT = 2;

	private const float SPEED = 5f;

	public UISprite check;
	public bool resize= true;

	private bool _checked= false;
	private int _state= STATE_NONE;
	private float _f= 0f;
	private Vector3 _scale;
	
	/// <summary>
	/// Overrides without calling base.Start, so MenuButton's own Start does not run for this
	/// button.
	/// </summary>
	protected override void Start() {
        
    }

	protected override void Update() {
		if(_state == STATE_NONE) return;
		
		if(_state == STATE_IN) {
			_f+= SPEED * Time.deltaTime;
			
			if(_f >= 1f) {
				_state= STATE_NONE;
				_f= 1f;
			}
		}
		else {
			_f-= SPEED * Time.deltaTime;
				
			if(_f <= 0f) {
				_state= STATE_NONE;
				_f= 0f;
			}
		}
		
		// _f runs from 0 to 1 and drives both scale and alpha; toggling mid-animation reverses it.
		_scale= Vector3.one * Easing.easeOutSine(_f);
		
		check.transform.localScale= _scale;
		check.alpha= _f;
	}
	
	public void initCheck(bool c) {
		_checked= c;
		check.transform.localScale= c ? Vector3.one : Vector3.zero;
	}

	public override void setLabel(string str) {
		label.text= str;
		refresh ();
	}

	protected override void refresh() {
		if(!resize) return;
		
		// The margins total 160, so a 200-wide label gives a 360-wide sprite; past MAX_WIDTH the
		// sprite is capped and the label shrunk to MAX_WIDTH - 160.
		int m= MARGIN_LEFT + MARGIN_RIGHT;
		float w= label.width + m;
		
		if(w > MAX_WIDTH) {
			w= MAX_WIDTH;
			resizeLabel(MAX_WIDTH - m);
		}

		sprite.width = (int)w;
		resizeCollider (w);
        refreshCheck ();
	}

    public void refreshCheck()
    {
        Vector3 v = check.transform.localPosition;
		// Keeps the check 57 units in from the sprite's right edge, so it has to run after every
		// width change.
		v.x = (sprite.width / 2f) - 57;
		check.transform.localPosition= v;
    }

    public bool toggle() {
        if (_state == STATE_NONE)
        {
            // When idle, the animation starts from the current end state; in mid-animation it
            // turns back from where it is.
            _f = _checked ? 1 : 0;
        }
        _state = _checked ? STATE_OUT : STATE_IN;
        _checked = !_checked;
        return _checked;
    }
}
