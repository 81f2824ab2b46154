/*
 * Runs the settings screen: sound and music check buttons, About, Reset with a yes/no dialog, and
 * back to home. Start moves and labels the buttons and makes this stage their click handler;
 * OnEnable reloads the checks from PrefManager each time the screen appears. Dialogs go through
 * openDial and closeDial, which pair the fader behind the dialog with deactivating and later
 * reactivating the buttons. _actionFrom remembers which button opened a dialog so its yes, no or
 * valid answer is routed, and after a confirmed reset Update brings the dialog back as a
 * confirmation notice.
 */
using UnityEngine;

public class SettingsStage : Stages, MenuButton.ButtonEvent
{

	public ButtonCheck soundCheck;
	public ButtonCheck musicCheck;
	public DialogBox dial;
	private string _changeLog;
	private MenuButton.buttonType _actionFrom;

    public override void Awake()
    {
        base.Awake();
        // When AndroidPlugin.Core.IsAmazon() is true, button 10 is made invisible and unclickable
        // but keeps its place.
        if (AndroidPlugin.Core.IsAmazon())
        {
            buttons[10].GetComponent<UISprite>().alpha = 0;
            buttons[10].GetComponent<BoxCollider>().enabled = false;
        }
    }

	public override void Start() {
		// Positions are moved before base.Start, so its button and transition init and UI rescale
		// run on the moved layout.
		hideRestore ();
        base.refreshForAds(dial.gameObject);
		base.Start ();
		title.setLabel(TextManager.GetText("res_settings"));
		// Keys map to buttons 0 to 4 by index: sound, music, about, reset, restore.
		updateButtonsStrings("res_sound","res_music","res_about","res_reset", "res_restore");

		UIunify.unify (new MenuButton[]{ buttons [0], buttons [1] });
		UIunify.unify (new MenuButton[]{ buttons [2], buttons [3] });


		foreach(MenuButton b in buttons) {
			if(b == null) continue;
			b.handler = this;
		}

		show ();
	}

	public override void Update () {
		base.Update ();

		// Escape closes the dialog only while the stage is deactivated; when it is active,
		// Stages.Update handles Escape as back.
		if(Input.GetKeyDown(KeyCode.Escape) && dial.isVisible() && !_activated) {
			closeDial();
		}

		// activate runs on every frame this holds, so the buttons stay off until the fader has
		// finished and its object is inactive.
		if(fader.isFinished() && !fader.gameObject.activeSelf) {
			activate ();
		}

		// Once a reset is confirmed, hasValid is true until the dialog closes and the dialog returns
		// as a confirmation box while the fader is still up and an action is pending.
		if(dial.isFinished ()) {
			if(dial.isVisible () && !dial.hasValid ) return;

			if (fader.gameObject.activeSelf && _actionFrom != MenuButton.buttonType.NONE) {
				dial.type = (int)DEnum.VALID;
				dial.titleText = string.Empty;
				dial.contentText = TextManager.GetText("res_resetconfirm");
				dial.show ();
			}
		}
	}

	void MenuButton.ButtonEvent.OnClick(MenuButton button) {
		switch(button.type) {
			case MenuButton.buttonType.SETTINGS_SOUND:
				// toggle returns the new checked state, which is stored straight into the
				// preference.
				PrefManager.soundEnabled= soundCheck.toggle();
                SoundManager.Instance.PlaySound("sfx_menu_pause");
				break;
			case MenuButton.buttonType.SETTINGS_MUSIC:
				PrefManager.musicEnabled= musicCheck.toggle();
                if (PrefManager.musicEnabled)
                {
                    // Stopping first makes the menu track start over from the beginning when music
                    // is switched back on.
                    SoundManager.Instance.StopSound("music_icecream_menu");
                    SoundManager.Instance.PlayMusic("music_icecream_menu");
                }
                else
                {
                    SoundManager.Instance.StopSoundFadeOut("music_icecream_menu", 0.25f);
                }
				break;
			case MenuButton.buttonType.SETTINGS_ABOUT:
                PluginScript.Instance.track("settings/about");
                // The changelog is loaded once, cached for later About dialogs, and replaces %1s
                // in the about text.
                if(string.IsNullOrEmpty(_changeLog)) _changeLog= getChangeLog();
				_actionFrom= button.type;
				dial.type= (int)DEnum.ABOUT;
				dial.titleText = TextManager.GetText("res_about");
                dial.contentText = TextManager.GetText("about").Replace("%1s", _changeLog);
				openDial();
			break;
			case MenuButton.buttonType.SETTINGS_RESET:
                PluginScript.Instance.track("settings/reset");
                // Pads the day to two digits for %1d, e.g. 7 becomes "07" and 12 stays "12".
                string day = PrefManager.progressDay < 10 ? "0" + PrefManager.progressDay : "" + PrefManager.progressDay;
            	_actionFrom= button.type;
				dial.type= (int)DEnum.YESNO;
                dial.titleText = TextManager.GetText("res_reset");
                dial.contentText = TextManager.GetText("res_resetask").Replace("%1d", day);
				openDial();
				break;
            case MenuButton.buttonType.SETTINGS_RESTORE:
                PluginScript.Instance.track("settings/restore");
                _actionFrom = button.type;
                // No dialog opens here, but _actionFrom is set, so a later yes or no is handled as
                // a restore answer.
                PluginScript.Instance.restorePurchases();
                break;

			case MenuButton.buttonType.DIALOGUE_CLOSE:
				closeDial();
			break;
			case MenuButton.buttonType.DIALOGUE_VALID:
				// In the About dialog the valid button opens the privacy policy page; from any
				// other source it just closes the dialog.
				if (_actionFrom == MenuButton.buttonType.SETTINGS_ABOUT)
                {
                    Application.OpenURL("http://www.gamestudio.example/privacypolicy/");
				}
				else {
					closeDial();
				}
			break;
			case MenuButton.buttonType.DIALOGUE_YES:
                if (_actionFrom == MenuButton.buttonType.SETTINGS_RESET)
                {
                    // A confirmed reset wipes local and cloud data, disables the reset button and
                    // sets hasValid so Update can show the confirmation after this dialog hides.
                    PrefManager.resetGameData ();
                    CloudManager.Instance.resetCloud ();
                    PluginScript.Instance.track("settings/reset/yes");
                    buttons [3].disable ();
                    dial.hasValid = true;
                }
                if (_actionFrom == MenuButton.buttonType.SETTINGS_RESTORE)
                {
                    PluginScript.Instance.restorePurchases ();
                    PluginScript.Instance.track("settings/restore/yes");
                }
			    // Only the dialog hides; the fader and _actionFrom remain and the buttons stay
			    // inactive, which is what Update checks before showing the confirmation.
			    dial.hide ();
			break;
			case MenuButton.buttonType.DIALOGUE_NO:
                if (_actionFrom == MenuButton.buttonType.SETTINGS_RESET)
                {
                    dial.hasValid = false;
                    PluginScript.Instance.track("settings/reset/no");
                }
                if (_actionFrom == MenuButton.buttonType.SETTINGS_RESTORE)
                {
                    PluginScript.Instance.track("settings/restore/no");
                }
				closeDial();
			break;
			case MenuButton.buttonType.DIALOGUE_NEWS:
				PluginScript.Instance.showNews();
				break;
            case MenuButton.buttonType.SOCIAL_CONNECT:
                break;
            case MenuButton.buttonType.SOCIAL_LEADERBOARD:
                break;
            case MenuButton.buttonType.SOCIAL_ACHIEVEMENT:
                break;
            case MenuButton.buttonType.HOME_NEWS_LETTER:
                break;
			case MenuButton.buttonType.BACK:
                // The stage switch happens later, in Stages.Update, once the hide transitions end.
                _nextStage = Stage.HOME;
                deactivate();
                hide();
			    break;
		}
	}

	public override void OnEnable () {
        PluginScript.Instance.track("settings/start");
        base.OnEnable ();
		PluginScript.Instance.changeDefaultPub(0);
		PluginScript.Instance.showPub ();
		// Back from settings returns home.
		_previousStage = Stage.HOME;
		StageManager.Instance.background.jumpItems.limited = true;
		soundCheck.initCheck(PrefManager.soundEnabled);
		musicCheck.initCheck(PrefManager.musicEnabled);
        // Reset is enabled only when there is progress to reset, i.e. progressDay above 0.
        buttons[3].setEnabled(PrefManager.progressDay > 0);
	}

	private void hideRestore() {
		// Closes the gap left by the hidden restore button: buttons 2 and 3 both move by half
		// their spacing toward button 3, so with 2 at y 0 and 3 at -100, d is -50 and they end at
		// -50 and -150.
		Vector3 p1= buttons [3].transform.localPosition;
		float d= (p1.y - buttons [2].transform.localPosition.y) / 2;

		Vector3 p;
		for(int i= 2; i<= 3; i++) {
			p= buttons [i].transform.localPosition;
			p.y+= d;
			buttons [i].transform.localPosition= p;
		}

		buttons [4].gameObject.SetActive (false);

        // Stages.Update then treats showing as done once button 3's transition finishes.
        lastTransitionIn = buttons[3].GetComponent<Transitions>();
	}

	private void openDial() {
		// Deactivating first keeps the screen's buttons from reacting while the dialog is up.
		deactivate ();
		fader.fade (4f, 0f, 0.5f);
		dial.show (0.2f);
	}

	private void closeDial() {
		// Clearing _actionFrom is what stops Update from bringing the dialog back as a
		// confirmation.
		_actionFrom = MenuButton.buttonType.NONE;
		dial.hasValid = false;
		fader.fade (3f, 0.5f, 0f, 0.3f);
		dial.hide ();
	}

	private string getChangeLog() {
		TextAsset textAsset = Resources.Load("changelog/changelog_android") as TextAsset;
		return textAsset.ToString();
	}
}
