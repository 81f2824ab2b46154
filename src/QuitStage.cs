/*
 * Runs the quit confirmation. Yes fades out and goes to the app-quit stage, No returns home, and
 * the third button opens other games with a one-time interstitial. Its own refreshForAds moves the
 * title down for the ad square and refits the buttons into the remaining height.
 */
using UnityEngine;

public class QuitStage : Stages, MenuButton.ButtonEvent
{
    public void OnClick(MenuButton button)
    {
        switch (button.type)
        {
            case MenuButton.buttonType.QUIT_YES:
                PluginScript.Instance.track("quit/yes");
                PluginScript.Instance.hidePub();
                _nextStage = Stage.APPQUIT;
                hide();
                fadeOut(1.2f);
                SoundManager.Instance.StopSoundFadeOut("music_icecream_menu");
                break;
            case MenuButton.buttonType.QUIT_NO:
                PluginScript.Instance.track("quit/no");
                _nextStage = Stage.HOME;
                hide();
                break;
            case MenuButton.buttonType.QUIT_OTHERGAMES:
                PluginScript.Instance.track("quit/othergames");
                // The interstitial is shown at most once while StageManager's flag stays set.
                if (StageManager.Instance.InterstitialShown == false)
                {
                    StageManager.Instance.InterstitialShown = true;
                    Interstial.Show();
                }
                PluginScript.Instance.showOtherGames();
                break;
        }
    }

    public override void Awake() {
        base.Awake();
        // On Amazon builds, the third button keeps its place in the layout but is invisible and
        // takes no clicks.
        if (AndroidPlugin.Core.IsAmazon()) {
            buttons[2].GetComponent<UISprite>().alpha = 0;
            buttons[2].GetComponent<BoxCollider>().enabled = false;
        }
    }

    public override void Start()
    {
        refreshForAds();

        base.Start();
        foreach (MenuButton b in buttons)
        {
            if (b == null) continue;
            b.handler = this;
        }
        title.setLabel(TextManager.GetText(GText.RES_QUIT));
        updateButtonsStrings(
            GText.RES_YES,
            GText.RES_NO,
            GText.RES_OTHERGAMES
            );

        UIunify.unifyLabel(
            buttons[0],
            buttons[1]
            );
        _previousStage = Stage.HOME;
        show();
    }

    public override void Update()
    {
        base.Update();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        StageManager.Instance.background.jumpItems.stop();
        // Entering makes the quit screen the default ad event and shows the ad.
        PluginScript.Instance.changeDefaultPub(ObjCAppDescription.pubEvent.QUIT);
        PluginScript.Instance.showPub();
    }

    protected override void refreshForAds(params GameObject[] objects){
        float coef;
        Vector3 pos = title.transform.localPosition;
        // The title moves down by the ad square height. Each button y becomes h - mHeight +
        // (y/mHeight)*h, with h = (height - adsSquareHeight/2)/2. For example, height 1000, ad 200
        // and mHeight 500 give h 450 and move y -250 to -275.
        pos.y -= ScreenManager.adsSquareHeight;
        title.transform.localPosition = pos;
        float h = (ScreenManager.height-ScreenManager.adsSquareHeight/2f)/2f;
        float bottomFooter = h-ScreenManager.mHeight;
        foreach(MenuButton button in buttons){
            pos = button.transform.localPosition;
            coef = pos.y/ScreenManager.mHeight;
            pos.y = bottomFooter+coef*h;
            button.transform.localPosition = pos;
        }
        // If the title's bottom edge is below the first button's top edge, all buttons move down
        // by that overlap plus 10.
        if (title.transform.localPosition.y - title.GetComponent<UISprite>().localSize.y/2 < buttons[0].transform.localPosition.y + buttons[0].GetComponent<UISprite>().localSize.y/2)
        {
            float gap = Mathf.Abs(title.transform.localPosition.y
                                  - title.GetComponent<UISprite>().localSize.y/2
                                  - (buttons[0].transform.localPosition.y
                                     + buttons[0].GetComponent<UISprite>().localSize.y/2)) + 10;
            
            foreach (MenuButton button in buttons)
            {
                pos = button.transform.localPosition;
                pos.y -= gap;
                button.transform.localPosition = pos;
            }
            // A third button pushed past the bottom edge at -height/2 is made invisible and its
            // collider disabled.
            if (buttons[2].transform.localPosition.y - buttons[2].GetComponent<UISprite>().localSize.y/2 < -(ScreenManager.height/2f))
            {
                buttons[2].GetComponent<UISprite>().alpha = 0;
                buttons[2].GetComponent<BoxCollider>().enabled = false;
            }
        }
    }
}
