using UnityEngine;

public class PauseStage : Stages, MenuButton.ButtonEvent
{
    public GameStage game;
    public static bool forcePause = false;
    
    private MenuButton.buttonType _actionFrom;
    private bool _runOnce = true;
    
    public void OnClick(MenuButton button)
    {
        Debug.Log("####-PauseStage--"+button.type); 
        if (button.type == MenuButton.buttonType.PAUSE_OTHERGAMES)
        {
            Debug.Log("####-PauseStage-.PAUSE_OTHERGAMES-"); 
            PluginScript.Instance.track("pause/othergames");

            PluginScript.Instance.showOtherGames();
            if (StageManager.Instance.InterstitialShown == false)
            {
                StageManager.Instance.InterstitialShown = true;
                Interstial.Show();
            }
        }
        else
        {
            buttonPress(button);
        }
    }
    
    public override void Awake(){
        base.Awake();
        if (AndroidPlugin.Core.IsAmazon()) {
            buttons[3].GetComponent<UISprite>().alpha = 0;
            buttons[3].GetComponent<BoxCollider>().enabled = false;
        }
    }
    
    public override void Start()
    {
        Debug.Log("####-PauseStage-.Start-");
        XxAdsManager.Instance.ShowAds(eMyAdsTypes.INTERSTITIAL, "intervalmainmenu");
        refreshForAds();
        base.Start();

        title.setLabel(TextManager.GetText(GText.RES_PAUSE));
        updateButtonsStrings(
            GText.RES_CONTINUE,
            GText.RES_RETRY,
            GText.RES_HOME,
            GText.RES_OTHERGAMES);

        UIunify.unify(buttons);

        foreach (MenuButton b in buttons)
        {
            if (b == null) continue;
            b.handler = this;
        }
        if (forcePause)
        {
            activate();
            forcePause = false;
        }
        _runOnce = false;
    }

#if UNITY_ANDROID || UNITY_IPHONE
	void OnApplicationPause(bool paused) {
		if (!paused) {
			SoundManager.Instance.Pause();
		}
	}
#endif

    public override void Update()
    {
        base.Update();
        if (fader.isFinished())
        {
            if (fader.alpha <= 0f)
            {
                activate();
            }
            else
            {
                navigate();
            }
        }
    }

    public override void OnEnable()
    {
        
        if (PluginScript.Instance != null)
            PluginScript.Instance.track("pause/start");
        
        _previousStage = Stage.HOME;
        StageManager.Instance.background.jumpItems.clear();
        StageManager.Instance.background.jumpItems.play(true);
        StageManager.Instance.background.type = Background.WAVE;
        StageManager.Instance.background.setColor(Background.GREEN);
        StageManager.Instance.background.show();

        if (forcePause)
        {
            fader.gameObject.SetActive(false);
            activate();
            
        }
        else
        {
            fader.color = Color.black;
            fader.hide(4f);
        }
        forcePause = _runOnce && forcePause;
    }

    public override void hide()
    {
        buttonPress(buttons[0]);
    }

    private void navigate()
    {
        switch (_actionFrom)
        {
            case MenuButton.buttonType.PAUSE_CONTINUE:
                Debug.Log("####-PauseStagePAUSE_CONTINUE-");
                XxAdsManager.Instance.ShowAds(eMyAdsTypes.INTERSTITIAL, "intervalmainmenu");
                StageManager.Instance.setStage(Stage.GAME);
                break;
            case MenuButton.buttonType.PAUSE_RETRY:
                Debug.Log("####-PauseStage-PAUSE_RETRY-");
                XxAdsManager.Instance.ShowAds(eMyAdsTypes.INTERSTITIAL, "intervalmainmenu");
                game.init();
                StageManager.Instance.setStage(Stage.GAME);
                break;
            case MenuButton.buttonType.PAUSE_HOME:
                Debug.Log("####-PauseStage-PAUSE_HOME-");
                XxAdsManager.Instance.ShowAds(eMyAdsTypes.INTERSTITIAL, "intervalmainmenu");
                Application.LoadLevel("Menus");
                break;
        }
    }

    private void buttonPress(MenuButton button)
    {
        deactivate();
        _actionFrom = button.type;
        fader.color = Color.black;

        if (button.type == MenuButton.buttonType.PAUSE_CONTINUE)
        {
          Debug.Log("####-PauseStage-.PAUSE_CONTINUE-");

            fader.show(4f);
        }
        else
        {
            fader.show();
        }
    }
}
