/*
 * Presents the newly unlocked item. OnEnable loads the item and fades in from white, and a fade
 * that finishes transparent activates the buttons. Continue or hide fades to black, which Update
 * turns into a return to the home stage.
 */
using UnityEngine;

public class NewItemStage : Stages, MenuButton.ButtonEvent
{
    public Part newItem;
    public ButtonBanner description;
    public int forceItem;

    private Vector3 itemPos;

    public void OnClick(MenuButton button)
    {
        if (button.type == MenuButton.buttonType.NEWITEM_CONTINUE)
        {
            XxAdsManager.Instance.ShowAds(eMyAdsTypes.VIDEO, "videoeverything");
            Debug.Log("####--NewItemStage");
            nextStage();
        }
    }

    public override void Awake()
    {
        // The item's starting position is kept so initItem can put it back on each entry.
        itemPos = newItem.transform.localPosition;
    }

    public override void Start()
    {
        XxAdsManager.Instance.ShowAds(eMyAdsTypes.INTERSTITIAL, "intervalmainmenu");
        refreshForAds();
        base.Start();
        title.setLabel(TextManager.GetText(GText.RES_NEWITEM));
        updateButtonsStrings(GText.RES_CONTINUE);

        foreach (MenuButton b in buttons)
        {
            if(b == null)continue;
            b.handler = this;
        }
    }

    public override void Update()
    {
        base.Update();
        // A fade that finishes at any non-zero alpha, here after nextStage's black fade, sends the
        // game to the home stage.
        if (fader.isFinished())
        {
            if (fader.alpha <= 0f)
            {
                activate();
            }
            else
            {
                StageManager.Instance.setStage(Stage.HOME);
            }
        }
    }

    public override void OnEnable()
    {
        if (PluginScript.Instance != null)
            PluginScript.Instance.track("newitem/start");
        _previousStage = Stage.HOME;
        StageManager.Instance.background.type = Background.FLAT;
        StageManager.Instance.background.setColor(Background.GREEN);
        initItem();

        fader.color = Color.white;
        fader.hide(2f, 0.5f);
        SoundManager.Instance.PlaySoundFadeIn("loop_ingame_newingredient", 1f);

        base.OnEnable();
    }

    public override void hide()
    {
        nextStage();
    }

    private void nextStage()
    {
        fader.color = Color.black;
        fader.show();
        SoundManager.Instance.StopSoundFadeOut("loop_ingame_newingredient");
    
    }

    private void initItem(){
        newItem.transform.localPosition = itemPos;
        // A nonzero forceItem replaces the daily item, so 0 means no override.
        int item = forceItem==0?GameManager.dailyItem:forceItem;

        description.setLabel(Item.getItemName(item));
        newItem.set(Part.ICE, item);
        // The item is unlocked for achievements and tracked each time the stage is entered.
        AchievementsManager.unlockItem(item);
        if (PluginScript.Instance != null)
            PluginScript.Instance.track("newitem/item_"+item);

    }
}
