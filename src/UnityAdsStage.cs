/*
 * Asks on a res_badjob screen whether to watch a rewarded video: the screen shows while a black
 * fader lifts, and any answer hides it and fades to black. Once the fader has finished, Update
 * activates the buttons if it is clear or calls navigate if it is not, which plays the video or
 * goes to the bad-job stage. continueAds returns to the game only for a finished video.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsStage : Stages, MenuButton.ButtonEvent {

    private MenuButton.buttonType _actionFrom;

    void MenuButton.ButtonEvent.OnClick(MenuButton button)
    {
        _actionFrom = button.type;
        // Calls base.hide rather than the override, which would overwrite _actionFrom with
        // UNITY_ADS_NO.
        base.hide();
        StageManager.Instance.background.jumpItems.stop();
        fader.color = Color.black;
        fader.show(1f);
    }

    public override void Start() {
		base.refreshForAds ();
		base.Start();
		title.setLabel(TextManager.GetText("res_badjob"));
		updateButtonsStrings("res_yes","res_no");
		UIunify.unify (buttons);
		foreach(MenuButton b in buttons) {
			if(b == null) continue;
			b.handler = this;
		}
	}
	
	public override void Update () {
		base.Update ();

		if(fader.isFinished()) {
            // Alpha 0 means the screen is showing, so the buttons activate; any other finished
            // state means the fade to black ended and navigate runs, on every frame this holds.
            if (fader.alpha <= 0) {
                activate();
            }
            else
            {
                navigate();
            }
		}
	}
	
	public override void OnEnable () {
        if (PluginScript.Instance != null) PluginScript.Instance.track("UnityAds/start");
		_previousStage= Stage.HOME;
		StageManager.Instance.background.type= Background.TYPE_STRIPS;
		StageManager.Instance.background.setColor(2);
		StageManager.Instance.background.jumpItems.hide ();
		StageManager.Instance.background.show ();
		show(0.5f);
        fader.color = Color.black;
        fader.hide();
    }

    public override void show()
    {
        // Passes false so the show keeps the background set in OnEnable instead of fading to the
        // current stage's colours.
        show(false);
    }
    

    public override void hide()
    {
        // Any hide through the virtual path, such as Escape via backButton, counts as declining.
        _actionFrom = MenuButton.buttonType.UNITY_ADS_NO;
        base.hide();
        fader.color = Color.black;
        fader.show(1f);
    }

    public void navigate()
    {
        switch (_actionFrom)
        {
            case MenuButton.buttonType.UNITY_ADS_YES:
            // default shares the yes branch, so any type other than UNITY_ADS_NO plays the video.
            default:
                PluginScript.Instance.track("UnityAds/Yes");
                ShowOptions options = new ShowOptions();
                // Unity Ads calls continueAds with the result when the video closes.
                options.resultCallback = continueAds;
                Advertisement.Show("rewardedVideoZone", options);
                break;

            case MenuButton.buttonType.UNITY_ADS_NO:
                PluginScript.Instance.track("UnityAds/No");
                GameStage.unityAds = false;
                StageManager.Instance.setStage(StageManager.STAGE_BADJOB);
                break;
        }
    }

    public void continueAds(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                PluginScript.Instance.track("UnityAds/finished");
                // Only a finished video leads back to the round and keeps GameStage.unityAds; a skip
                // or failure counts as declining.
                StageManager.Instance.setStage(Stage.GAME);
                break;

            case ShowResult.Skipped:
                PluginScript.Instance.track("UnityAds/skipped");
                GameStage.unityAds = false;
                StageManager.Instance.setStage(StageManager.STAGE_BADJOB);
                break;

            case ShowResult.Failed:
                PluginScript.Instance.track("UnityAds/failed");
                GameStage.unityAds = false;
                StageManager.Instance.setStage(StageManager.STAGE_BADJOB);
                break;
        }
    }
}
