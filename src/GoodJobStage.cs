/*
 * Runs the end-of-round screen. It shows the result panel and a days-left banner, and routes the
 * Continue, Home and Remove Ads buttons. Each exit starts a fade, and Update polls the two faders
 * every frame, turning a finished fade into activation, nextStage or navigate. _actionFrom links a
 * click to the destination that navigate picks once the main fader is opaque. Every ten games or
 * more, a rate dialog with its own fader sits between Continue and that transition.
 */
using UnityEngine;

public class GoodJobStage : Stages, MenuButton.ButtonEvent
{
    public ButtonBanner dayLeft;
    public DialogBox dial;
    public Fader faderDial;

    public bool forceASK4RATE;

    /// <summary>
    /// Holds the button that started the current exit. navigate reads it once the main fader is
    /// opaque, and hide() sets it to Continue.
    /// </summary>
    private MenuButton.buttonType _actionFrom;

    public void OnClick(MenuButton button)
    {
        // A rate dialog answer keeps the pending Continue, which navigate() still acts on.
        if (!dial.isVisible()) _actionFrom = button.type;

        switch (button.type)
        {
            case MenuButton.buttonType.DIALOGUE_YES:
                if (PluginScript.Instance != null)
                {
                    PluginScript.Instance.track("goodjob/ask4rate/yes");
                    PluginScript.Instance.rate();
                }
                
                // Yes and "stop asking" both turn off future rate prompts. No leaves them on, so
                // askForRate can ask again ten games later.
                PrefManager.disableAsk4Rate();
                closeDial();
                break;
            case MenuButton.buttonType.DIALOGUE_NO:
                if (PluginScript.Instance != null)
                    PluginScript.Instance.track("goodjob/ask4rate/no");
                
                closeDial();
                break;
            case MenuButton.buttonType.GOODJOB_CONTINUE:
                XxAdsManager.Instance.ShowAds(eMyAdsTypes.VIDEO, "videoeverything");
                Debug.Log("####--goodjob"); 
                if (PluginScript.Instance != null)
                    PluginScript.Instance.track("goodjob/continue");
                
                // Input is switched off and the jump items are stopped before either the rate
                // dialog or the fade to the next stage begins.
                deactivate();
                StageManager.Instance.background.jumpItems.stop();
                if (askForRate())
                    showAsk4Rate();
                else
                    nextStage();
                break;
            case MenuButton.buttonType.GOODJOB_HOME:
                if (PluginScript.Instance != null)
                    PluginScript.Instance.track("goodjob/home");
                // Fades to opaque black. Update then sees alpha at 1 and calls navigate, which
                // reloads the Menus scene because _actionFrom is GOODJOB_HOME.
                deactivate();
                base.hide();
                dayLeft.hide();
                fader.color = Color.black;
                fader.show(1f);
                break;
            case MenuButton.buttonType.GOODJOB_REMOVEADS:
                if (PluginScript.Instance != null)
                {
                    PluginScript.Instance.track("goodjob/removeads");
                    string articlename = "com.renrivan.game.IceCream.RemoveAds";
                    // The purchase id is lowercased before use, and the analytics event name is
                    // built from that lowercased form.
                    articlename = articlename.ToLower();
                    string eventname = "Purchase - " + articlename;
                    PluginScript.Instance.showBuyFeature(articlename, TextManager.GetText("res_removeads"), TextManager.GetText("res_removeads"), eventname);
                }
                break;
            case MenuButton.buttonType.DIALOGUE_ASK:
                if (PluginScript.Instance != null)
                    PluginScript.Instance.track("goodjob/ask4rate/stop");

                PrefManager.disableAsk4Rate();
                closeDial();
                break;

        }
    }

    public override void Start()
    {
        // Remove Ads is hidden and the other two buttons are moved before refreshForAds and
        // base.Start run.
        hideRemoveAds();
        refreshForAds(dayLeft.gameObject, dial.gameObject);
        
        base.Start();

        title.setLabel(TextManager.GetText(GText.RES_GOODJOB));
        
        updateButtonsStrings(
        GText.RES_CONTINUE,
        GText.RES_HOME, GText.RES_REMOVEADS);

        UIunify.unify(buttons[0], buttons[1]);

        foreach (MenuButton b in buttons)
        {
            if (b == null) continue;
            b.handler = this;
        }
    }

    public override void Update()
    {
        base.Update();
        // A main fade that finishes transparent makes the buttons usable. One that finishes opaque
        // ends an exit, so the stage resets and navigate moves on.
        if (fader.isFinished())
        {
            if (fader.alpha <= 0f)
            {
                activate();
            }
            else if (fader.alpha >= 1f)
            {
                setToStart();
                navigate();
            }
        }
        // faderDial ends at alpha 0 when the rate dialog closes with a new item waiting, and that
        // path continues to nextStage. Any other finished value calls activate, such as the dimmed
        // state after openDial or full opacity after closeDial.
        if (faderDial.isFinished())
        {
            if (faderDial.alpha <= 0f)
            {
                nextStage();
            }
            else
            {
                activate();
            }
        }
    }

    public override void OnEnable()
    {
        
        if (PluginScript.Instance != null)
            PluginScript.Instance.track("goodjob/start");
        
        _previousStage = Stage.HOME;
        StageManager.Instance.background.type = Background.WAVE;
        StageManager.Instance.background.setColor(Background.BLUE);
        StageManager.Instance.background.jumpItems.clear();
        StageManager.Instance.background.jumpItems.play(false);
        StageManager.Instance.background.show();
        dayLeft.init();
        // The banner is active only while nextItemDayLeft is above zero, and the count replaces
        // %1s in its text.
        dayLeft.gameObject.SetActive(GameManager.nextItemDayLeft > 0);
        dayLeft.setLabel(TextManager.GetText(GText.RES_ITEMDAYLEFT).Replace("%1s",GameManager.nextItemDayLeft.ToString()));
        dayLeft.show(0.6f);
        show(0.5f);
        faderDial.gameObject.SetActive(false);
        fader.color = Color.black;
        fader.hide();

    }

    private void hideRemoveAds()
    {
        // Half the vertical gap between the first two buttons is added to both. For example, with
        // y values 0 and -100 the offset is -50, so they move to -50 and -150.
        float offset = (buttons[1].transform.localPosition.y - buttons[0].transform.localPosition.y) / 2f;
        for (int i = 0; i <= 1; i++)
        {
            Vector3 pos = buttons[i].transform.localPosition;
            pos.y += offset;
            buttons[i].transform.localPosition = pos;
        }
        buttons[2].gameObject.SetActive(false);
    }

    public override void show()
    {
        show(false);
    }

    public override void hide()
    {
        // A hide request acts like Continue for navigate, but skips the video ad and the rate
        // check.
        _actionFrom = MenuButton.buttonType.GOODJOB_CONTINUE;
        nextStage();
    }

    public void nextStage()
    {
        // With a new item, a white fade and a wave sound lead to the new item stage, which starts
        // from white. Otherwise the panels hide under a black fade.
        if (GameManager.hasNewItem())
        {
            fader.color = Color.white;
            fader.show();
            SoundManager.Instance.PlaySound("sfx_menu_wave");
        }
        else
        {
            base.hide();
            dayLeft.hide();
            fader.color = Color.black;
            fader.show(1f);
        }
    }

    public void navigate()
    {
        // Continue goes to the new item stage or home depending on hasNewItem, Home reloads the
        // Menus scene, and any other value does nothing.
        switch (_actionFrom)
        {
            case MenuButton.buttonType.GOODJOB_CONTINUE:
                if (GameManager.hasNewItem())
                {
                    StageManager.Instance.setStage(Stage.NEWITEM);
                }
                else
                {
                    StageManager.Instance.setStage(Stage.HOME);
                }
			    break;
            case MenuButton.buttonType.GOODJOB_HOME:
                Application.LoadLevel("Menus");
                break;
        }
    }

    private bool askForRate()
    {
        if (forceASK4RATE)
            return true;
        if (!PrefManager.ask4RateEnabled)
            return false;
        // With lastAsk4RateGame at 5, a gameCount of 15 asks and 14 does not. forceASK4RATE skips
        // both checks.
        if (PrefManager.gameCount >= PrefManager.lastAsk4RateGame+10)
            return true;
        return false;
    }

    private void showAsk4Rate()
    {
        if (PluginScript.Instance != null)
            PluginScript.Instance.track("goodjob/ask4rate");
        // Storing the current count restarts the ten-game wait.
        PrefManager.lastAsk4RateGame = PrefManager.gameCount;
        base.hide();
        dayLeft.hide();
        deactivate();
        openDial();
    }

    private void openDial()
    {
        faderDial.color = Color.black;
        faderDial.fade(4f, 0f, 0.5f);
        dial.type = (int)DEnum.SIMPLETEXT;
        dial.titleText = TextManager.GetText(GText.RES_ASK4RATETITLE);
        dial.contentText = TextManager.GetText(GText.RES_ASK4RATE).Replace("%1s",TextManager.GetText(GText.APP_NAME));
        dial.show(0.2f);
    }

    private void closeDial()
    {
        // With a new item waiting, only faderDial fades to 0 and Update then calls nextStage.
        // Otherwise both faders head to full opacity, so Update runs navigate with the Continue
        // kept from before the dialog.
        if (GameManager.hasNewItem())
        {
            faderDial.fade(3f, 0.5f, 0f, 0.3f);
        }
        else
        {
            fader.fade(2f, 0f, 1f, 0.3f);
            faderDial.fade(2f, 0.5f, 1f, 0.3f);
        }
        
        dial.hide(0.2f);
    }
}
