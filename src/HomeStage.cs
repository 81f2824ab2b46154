/*
 * Drives the main menu. Start adjusts the option buttons, picks a first-launch or returning fade
 * and music, and may sign in once. OnClick then routes each button to tracking, plugin calls, the
 * social dialog or a stage change through hide. Opening the social dialog deactivates the stage
 * and dims the fader to half. Escape or the close button undo that, and Update reactivates the
 * stage once the fader has finished and its object is inactive. The sign-in sprite is refreshed on
 * enable, on every activate and after each connect toggle.
 */
using System;
using UnityEngine;

public class HomeStage : Stages, MenuButton.ButtonEvent
{
	public GameObject logo;
    public DialogBox dial;
    public SocialConnect social;
    public UISprite gameCenter;
    public SocialConnect socialConnect;
    
    public void OnClick(MenuButton button)
    {
        switch (button.type)
        {
            case MenuButton.buttonType.HOME_PLAY:
                PluginScript.Instance.track("home/play");
                SoundManager.Instance.StopSoundFadeOut("music_icecream_menu");
                _nextStage = StageManager.LOADING;
                // hide() runs with _nextStage set to LOADING, which leads through the Loading scene
                // to the Game scene, while the black fade starts and the menu music fades out.
                hide();
                fader.color = Color.black;
                fader.fade(2f, 0f, 1f);
                break;
            case MenuButton.buttonType.HOME_MOREGAME:
                PluginScript.Instance.track("home/moregames");
                PluginScript.Instance.showMoreGames();
                // Besides opening more games, this submits an achievement. It shows an
                // interstitial only if StageManager has not recorded one as shown.
                PluginScript.Instance.submitAchievement(PluginScript.ACHIEVEMENT_JOKER, 100);
                if (StageManager.Instance.InterstitialShown == false)
                {
                    StageManager.Instance.InterstitialShown = true;
                    Interstial.Show();
                }
                break;
            case MenuButton.buttonType.HOME_GAMECENTER:
                showSocialDialBox();
                break;
            case MenuButton.buttonType.HOME_FACEBOOK:
                PluginScript.Instance.track("home/facebook");
                PluginScript.Instance.showFacebook("YOUR_FACEBOOK_PAGE_ID");
                PluginScript.Instance.submitAchievement(PluginScript.ACHIEVEMENT_FACEBOOK, 100);
                break;
            case MenuButton.buttonType.HOME_SHARE:
                PluginScript.Instance.track("home/share");
                PluginScript.Instance.submitAchievement(PluginScript.ACHIEVEMENT_SOCIAL, 100);
                // %1s becomes the app name and %2s a short link in the share text.
                string description = TextManager.GetText(GText.RES_SHARE).Replace("%1s", TextManager.GetText(GText.APP_NAME)).Replace("%2s", "http://short.renrivan.example/icecream");
                string nameApp = TextManager.GetText(GText.APP_NAME);
				PluginScript.Instance.share(description, nameApp, nameApp, "m.renrivan.example/IceCream/");
                break;
            case MenuButton.buttonType.HOME_SETTINGS:
                PluginScript.Instance.track("home/settings");
                _nextStage = Stage.OPTIONS;
                hide();
                break;
            case MenuButton.buttonType.HOME_NEWS_LETTER:
                Application.OpenURL("http://m.renrivan.example/redir.aspx?quid=nl&os=Android&source=IceCream");
                break;
            case MenuButton.buttonType.DIALOGUE_CLOSE:
                closeDial();
                break;
            case MenuButton.buttonType.SOCIAL_CONNECT:
                // Toggles sign-in. When signed in, it logs out and refreshes the connect panel as
                // disconnected; otherwise it starts a login. Both paths then refresh the sprite
                // from isSignedIn.
                if (AndroidPlugin.GameServices.isSignedIn())
                {
                    PluginScript.Instance.GPGSLogout();
                    socialConnect.refresh(false);
                    updateSocialButton();
                }
                else
                {
                    PluginScript.Instance.GPGSLogin();
                    updateSocialButton();
                }
                break;
            case MenuButton.buttonType.SOCIAL_LEADERBOARD:
                PluginScript.Instance.showLeaderboards();
                PluginScript.Instance.track("home/leaderboard");
                break;
            case MenuButton.buttonType.SOCIAL_ACHIEVEMENT:
                PluginScript.Instance.showAchievements();
                PluginScript.Instance.track("home/achievements");
                break;
        }
    }

	public override void Awake() {
		// When IsAmazon is true, the logo drops by 25 units and the first button by 50, and the
		// second button is hidden.
		if (AndroidPlugin.Core.IsAmazon()) {
			Vector3 pos = logo.transform.localPosition;
			pos.y -= 25;
			logo.transform.localPosition = pos;
			pos = buttons[0].transform.localPosition;
			pos.y -= 50;
			buttons[0].transform.localPosition = pos;
			buttons[1].gameObject.SetActive(false);

		}
	}

    public override void Start()
    {
        // Option buttons are rearranged before base.Start and rescaled after it.
        manageOptions();

        base.Start();

        rescaleOptions();
        
        // Sign-in is tried automatically only on the first run outside Amazon builds. The flag is
        // cleared first, so it never repeats.
        if (PrefManager.isFirstSignIn && !AndroidPlugin.Core.IsAmazon())
        {
            PrefManager.isFirstSignIn = false;
            PluginScript.Instance.GPGSLogin();
        }

        foreach (MenuButton b in buttons)
        {
            if (b == null) continue;
            b.handler = this;
        }
        updateButtonsStrings(
            GText.RES_PLAY,
            GText.RES_MOREGAMES);

        // startOnce marks the first entry after launch. That entry fades from white, starts the
        // music with an extra argument and shows the promo. Later entries fade from black, reinit
        // StageManager and set a green background.
        if (GameManager.startOnce)
        {
            GameManager.startOnce = false;
            fader.color = Color.white;
            fader.fade(1f, 1f, 0f);
            show(1f);
            SoundManager.Instance.PlayMusic("music_icecream_menu", 2);
            PluginScript.Instance.showPromo();
	    AchievementsManager.refresh();
        }
        else
        {
            fader.color = Color.black;
            fader.fade(2f, 1f, 0f);
            StageManager.Instance.reinit();
            StageManager.Instance.background.setColor(Background.GREEN);
            show();
            SoundManager.Instance.PlayMusic("music_icecream_menu");
        }
        
        SocialConnect.Instance.refresh();
    }

    public override void Update()
    {
        base.Update();
        // Escape closes the social dialog only while the stage is deactivated, which
        // showSocialDialBox does before opening it.
        if (Input.GetKeyDown(KeyCode.Escape) && dial.isVisible() && !_activated)
        {
            closeDial();
        }
        // Reactivation waits for the fader to finish and for its GameObject to be inactive.
        if (fader.isFinished() && !fader.gameObject.activeSelf)
        {
            activate();
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
			
        _previousStage = Stage.QUIT;
        StageManager.Instance.background.jumpItems.play(false);
        // The jump items get a delay of 3 on the first entry and 1 afterwards.
        StageManager.Instance.background.jumpItems.delay = GameManager.startOnce?3f:1f;
        PluginScript.Instance.track("home/start");
        PluginScript.Instance.hidePub();
        updateSocialButton();
    }

    protected override void activate()
    {
        base.activate();
        updateSocialButton();
    }

    public void updateSocialButton()
    {
        updateSocialButton(PluginScript.Instance.isSignedIn());

    }

    public void updateSocialButton(bool connected)
    {
        gameCenter.spriteName = "Bouton_Option_GooglePlay" + ((!connected) ? "_Off" : "_On");
    }

    private void openDial()
    {
        fader.color = Color.black;
        // The fader dims to half opacity behind the dialog, and closeDial fades it from 0.5 back
        // to 0.
        fader.fade(4f, 0f, 0.5f);
        dial.type = (int)DEnum.SOCIAL;
        dial.finalHeight = 640;
        dial.clearTexts();
        dial.show(0.2f);
        social.show(0.5f);
    }

    private void closeDial()
    {
        fader.fade(3f, 0.5f, 0f, 0.3f);
        dial.hide(0.2f);
        social.hide();
    }

    private void showSocialDialBox()
    {
        deactivate();


        openDial();
        socialConnect.refresh();
    }

    private void manageOptions()
    {
        if (AndroidPlugin.Core.IsAmazon())
        {
            // On Amazon builds, buttons 2 and 3 are hidden and buttons 4 to 7 are spread at
            // half-width steps, keeping the y of buttons[2]. With mWidth 800 the x values are
            // -600, -200, 200 and 600.
            Vector3 pos = buttons[2].transform.localPosition;
            buttons[2].gameObject.SetActive(false);
            buttons[3].gameObject.SetActive(false);
			for(int i = 0; i < 4; i++)
			{
				pos.x = (ScreenManager.mWidth / 2f) * (i + 0.5f) - ScreenManager.mWidth;
				buttons[i + 4].transform.localPosition = pos;	
			}
        }
    }

    private void rescaleOptions()
    {
        
        float scale;

        // The spacing between buttons 4 and 5 is compared with the sprite width of buttons[3].
        // Above 1.15 times the width, the scale is 1. Above 1.15 times the scaled width, the scale
        // is spacing / 1.15 / width: width 100, scale 0.8 and spacing 100 give about 0.87.
        // Otherwise nothing changes.
        float speW = buttons[3].GetComponent<UISprite>().width;
        float speScale = buttons[3].transform.localScale.x;
        float realSpace = buttons[5].transform.localPosition.x - buttons[4].transform.localPosition.x;

        if (realSpace > speW*1.15f)
            scale = 1;
        else if (realSpace > speW*speScale*1.15f)
            scale = realSpace/1.15f/speW;
        else
            return;

        Vector3 newScale = new Vector3(scale, scale, scale);
        // The chosen scale is applied to buttons 2 to 7, including any hidden by manageOptions.
        for (int i = 2; i < 8; i++)
        {
            buttons[i].transform.localScale = newScale;
        }
    }
}
