/*
 * Shows the failed-day screen with retry and home buttons and leaves it through a fade to black. A
 * button click or hide records the destination and starts that fade. Update waits for the fader to
 * finish: a fully transparent fader ends the entry fade and activates the buttons. Any other alpha
 * ends the exit fade, after which navigate opens the game stage or the menu scene.
 */
using UnityEngine;

public class BadJobStage : Stages, MenuButton.ButtonEvent
{
    private MenuButton.buttonType _actionFrom;

    #region ButtonEvent implementation

    void MenuButton.ButtonEvent.OnClick(MenuButton button)
    {
        // The clicked button's type decides where navigate goes once the fade ends.
        this._actionFrom = button.type;
        base.hide();

        StageManager.Instance.background.jumpItems.stop();

        fader.color = Color.black;
        fader.show();
    }
    #endregion

    public override void Start()
    {
        refreshForAds();
        base.Start();

        title.setLabel(TextManager.GetText("res_badjob"));
        updateButtonsStrings("res_retry", "res_home");

        UIunify.unify(buttons);

        foreach (MenuButton btn in buttons)
        {
            if (btn == null)
            {
                continue;
            }
            btn.handler = this;
        }
    }

    public override void Update()
    {
        base.Update();
        if (fader.isFinished())
        {
            if (fader.alpha <= 0)
            {
                activate();
            }
            else
            {
                navigate();
            }
        }
    }
    #region implemented abstract members of Stages

    public override void OnEnable()
    {
        if (PluginScript.Instance != null)
        {
            PluginScript.Instance.track("badjob/start");
        }
        this._previousStage = Stage.HOME;

        StageManager.Instance.background.type = Background.WAVE;
        StageManager.Instance.background.setColor(2);
        StageManager.Instance.background.jumpItems.hide();
        StageManager.Instance.background.show();

        show(0.5f);

        fader.color = Color.black;
        fader.hide();
    }

    public override void show()
    {
        show(false);
    }

    public override void hide()
    {
        // Hiding without a click always leads to the menu scene.
        _actionFrom = MenuButton.buttonType.BADJOB_HOME;
        base.hide();

        fader.color = Color.black;
        fader.show();
    }

    #endregion

    public void navigate()
    {
        // Button types other than retry and home leave the stage faded to black with no
        // navigation.
        switch (this._actionFrom)
        {
            case MenuButton.buttonType.BADJOB_RETRY:
                PluginScript.Instance.track("badjob/retry");
                // The game stage's OnEnable calls init because neither pause nor the ad flag is set.
                StageManager.Instance.setStage(Stage.GAME);
                break;

            case MenuButton.buttonType.BADJOB_HOME:
                PluginScript.Instance.track("badjob/home");
                Application.LoadLevel("Menus");
                break;
        }
    }
}
