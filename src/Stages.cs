/*
 * Base for menu screens: Start initialises the title, buttons and transitions once, then Update
 * runs a small show/hide state machine. show starts every transition in, optionally after a delay,
 * and once lastTransitionIn finishes it snaps all transitions to their final state and activates
 * the buttons; hide plays them out, and once lastTransitionOut finishes it resets them and asks
 * StageManager to load _nextStage. While activated, Escape goes to backButton, which quits or
 * returns to _previousStage. The class also rescales the UI for the screen and shifts elements up
 * for an ad banner.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]

public class Stages : MonoBehaviour {
	protected const int STATE_NONE= 0;
	protected const int STATE_SHOW= 1;
	protected const int STATE_HIDE= 2;

	public Camera cam;

	public TitleLabel title;
	public Fader fader;
	public MenuButton[] buttons;
	public Transitions[] transitions;
	public Transitions lastTransitionIn;
	public Transitions lastTransitionOut;
	public GameObject[] objectsToResize;

    public bool zalriviaIsOpen;
	
	protected bool _activated;
	protected bool _started;
	protected int _state= STATE_NONE;
	protected int _previousStage= 0;
	protected int _nextStage= 0;
	protected float _delay= 0f;

    public virtual void Awake()
    {

    }

	public virtual void Start() {
		ScreenManager.init();

		if(title != null) {
			title.init();
		}

		foreach(MenuButton button in buttons) {
			if(button == null) continue;
			button.init();
		}

		foreach(Transitions trans in transitions) {
			if(trans == null) continue;
			trans.init();
		}

        rescaleUI();

		setToStart ();
		
		_started= true;
	}


	public virtual void OnEnable () {
		// Re-enabling clears any pending state and replays show, but only after Start has run once
		// and initialised the transitions.
		_state= STATE_NONE;
		
		if(_started) {
			show();
		}
	}

    private bool needPub;
    private void ZALRIVIAListOpen()
    {
        // Remembers whether an ad was showing so closing the list restores it only in that case.
        needPub = PluginScript.Instance.pubShown;
        PluginScript.Instance.hidePub();
        zalriviaIsOpen = true;
    }

    private void ZALRIVIAListClose()
    {
        if (needPub) PluginScript.Instance.showPub();
        zalriviaIsOpen = false;
    }

	public virtual void Update () {
        if (_activated)
        {
            // Returning here while activated also pauses the show and hide progress below, not
            // just the key handling.
            if (zalriviaIsOpen) return;
            if (Input.GetKeyDown(KeyCode.Escape)) backButton();
		}
		
		if(_state == STATE_NONE) return;
		
		if(_state == STATE_SHOW) {
			if(_delay > 0f) {
				_delay-= Time.deltaTime;
				if(_delay < 0f) {
					_delay= 0f;
					// show() is virtual, so a subclass override decides how the delayed show
					// starts.
					show ();
				}
			}
			else {
				// A null lastTransitionIn finishes showing at once; on the hide side the stage
				// leaves only when a non-null lastTransitionOut reports finished.
				if(lastTransitionIn == null || lastTransitionIn.isFinished()) {
					_state= STATE_NONE;
					
					foreach(Transitions trans in transitions) {
						if(trans == null) continue;
						trans.setToFinal ();
					}
				
					activate ();
				}
			}
		}
		
		if(_state == STATE_HIDE) {
			if(_delay > 0f) {
				_delay-= Time.deltaTime;
				if(_delay < 0f) {
					_delay= 0f;
					hide ();
				}
			}
			else {
				if(lastTransitionOut != null && lastTransitionOut.isFinished()) {
					_state= STATE_NONE;
						
					foreach(Transitions trans in transitions) {
						if(trans == null) continue;
						trans.setToStart();
					}
					
					StageManager.Instance.setStage (_nextStage);
				}
			}
		}
	}

	protected void updateButtonsStrings(params string[] strings) {
		for (int i = 0; i < strings.Length; i++ ) {
			// An empty key leaves that button's label as it is; there must be no more keys than
			// buttons.
			if(strings[i] == string.Empty) continue;
			buttons[i].setLabel(TextManager.GetText(strings[i]));
		}
	}

	protected virtual void activate() {
		_activated = true;
		foreach(MenuButton button in buttons) {
			if(button == null) continue;
			button.setActivated (true);
		}
	}

	protected virtual void deactivate() {
		_activated = false;
		foreach(MenuButton button in buttons) {
			if(button == null) continue;
			button.setActivated (false);
		}
	}

    private void rescaleUI() {
		// With forceResize the stage gets scaleForced and the listed objects scaleMiddle, while
		// the background takes scale and its bubbles and jump items scaleForced.
		if(ScreenManager.forceResize) {
			transform.localScale= ScreenManager.scaleForced;

			foreach(GameObject obj in objectsToResize) {
				obj.transform.localScale= ScreenManager.scaleMiddle;
			}
			
			StageManager.Instance.background.transform.localScale= ScreenManager.scale;
			StageManager.Instance.background.bubbles.transform.localScale= ScreenManager.scaleForced;
			StageManager.Instance.background.jumpItems.transform.localScale= ScreenManager.scaleForced;
		}
		else {
			foreach(GameObject obj in objectsToResize) {
				obj.transform.localScale= ScreenManager.scale;
			}

			StageManager.Instance.background.transform.localScale= ScreenManager.scale;
		}
    }

    protected virtual void refreshForAds(params GameObject[] objects) {
        // Maps each y from the ±mHeight range onto the space above the banner: with height 1000,
        // banner 100 and mHeight 500, h2 is 450 and fh -50, so y 500 moves to 400, 0 to -50 and
        // -500 stays -500.
        float h = ScreenManager.height - ScreenManager.adsBannerHeight;
        float h2 = h / 2;

        float fh = h2 - ScreenManager.mHeight;
        
		float y;
        Vector3 v;

        if (title != null)
        {
            v = title.transform.localPosition;
            // The title moves down by the full banner height instead of being remapped.
            v.y -= ScreenManager.adsBannerHeight;
            title.transform.localPosition = v;
        }

        foreach (MenuButton button in buttons)
        {
            if (button == null) continue;
            if (!button.adsReactif) continue;
            v = button.transform.localPosition;
            y = v.y / ScreenManager.mHeight;
            v.y = fh + y * h2;
            button.transform.localPosition = v;
        }

        foreach (GameObject obj in objects)
        {
            v = obj.transform.localPosition;
            y = v.y / ScreenManager.mHeight;
            v.y = fh + y * h2;
            obj.transform.localPosition = v;
        }
    }

	protected virtual void backButton() {
		deactivate();
        // A previous stage of APPQUIT marks the root screen, where back quits the app.
        if (_previousStage == Stage.APPQUIT)
        {
            Application.Quit();
        } else
        {
            _nextStage = _previousStage;
            hide();
        }
	}

	
	public void setToStart () {
		foreach(Transitions trans in transitions) {
			if(trans == null) continue;
			trans.setToStart ();
		}
	}

	public void show(float delay) {
		_state= STATE_SHOW;
		_delay= delay;
	}
	
	public virtual void show () {
		show(true);
	}
	
	/// <summary>
	/// false leaves the background alone; true fades it to the pair for StageManager.currentStage.
	/// </summary>
	public void show (bool bg) {
		_state= STATE_SHOW;
		foreach(Transitions trans in transitions) {
			if(trans == null) continue;
			trans.show ();
		}
		if(bg) StageManager.Instance.background.fadeToStage (StageManager.currentStage);
	}
	
	public void hide (float delay) {
		_state= STATE_HIDE;
		_delay= delay;
	}
	
	/// <summary>
	/// hide() is virtual, so backButton and BACK clicks reach a subclass override.
	/// </summary>
	public virtual void hide () {
		_state= STATE_HIDE;
		foreach(Transitions trans in transitions) {
            if (trans == null) continue;
			trans.hide ();
		}
	}
	
	public void fadeIn() {
		fade(1f, 1f, 0f);
	}
	
	public void fadeIn(float duration) {
		fade(duration, 1f, 0f);
	}
	
	public void fadeOut() {
		fade(1f, 0f, 1f);
	}
	
	public void fadeOut(float duration) {
		fade(duration, 0f, 1f);
	}
	
	/// <summary>
	/// Sets the camera overlay to black at alpha from, then fades it to alpha to; fadeIn goes from
	/// 1 to 0 and fadeOut from 0 to 1.
	/// </summary>
	public void fade (float duration, float from, float to) {
		cam.GetComponent<CameraFade> ().SetScreenOverlayColor (new Color (0, 0, 0, from));
		cam.GetComponent<CameraFade> ().StartFade (new Color (0, 0, 0, to), duration);
	}
}
