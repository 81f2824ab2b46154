/*
 * Runs one round of the order game and decides what follows it. init resets state and fades in
 * with a day message, and the _delayS countdown then starts play. Update reacts each frame to the
 * panels: a completed order counts as sent, an expired timer counts as missed, and each finished
 * order leads to the next. When sends or misses run out, finishGame fades to black, and the same
 * countdown chooses between an ad continue, the good-job stage and the bad-job stage. The static
 * flags let the pause and ad stages hand control back through OnEnable.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.Advertisements;

public class GameStage : Stages, MenuButton.ButtonEvent
{
    /// <summary>
    /// These static flags persist across stage switches. paused and unityAds tell OnEnable to fade
    /// back in instead of restarting, and watchedAds limits a round to one ad continue until init
    /// clears it.
    /// </summary>
    public static bool activated;
    public static bool paused;
    public static bool unityAds;
    public static bool watchedAds;

    private bool _running;
    private bool _ending;
    private bool _winGame;
    private bool _takeScreen;
    
    /// <summary>
    /// Unity calls OnEnable before Start, and Start already calls init, so the first OnEnable is
    /// skipped to avoid a second init.
    /// </summary>
    private bool _runOnce = true;

    /// <summary>
    /// Counts down in Update. If the screen is not fully black when it ends, play starts; if the
    /// screen is already black, the round is settled.
    /// </summary>
    private float _delayS;
    private float _startTime;
    /// <summary>
    /// _pauseTime and _totalPause keep paused time out of the play time passed to
    /// PrefManager.addGameTime.
    /// </summary>
    private float _pauseTime;
    private float _totalPause;

    public ItemsPanel items;
    public PartsPanel parts;
    public CommandPanel command;
    public CounterPanel counter;
    public MessageGame message;
    public BuddyContener buddy;

    #region ButtonEvent implementation

    void MenuButton.ButtonEvent.OnClick(MenuButton button)
    {
        switch (button.type)
        {
            case MenuButton.buttonType.GAME_PAUSE:
                pauseGame();
                break;
        }
    }
    #endregion

    public override void Start()
    {
        refreshForAds();
        
        base.Start();
        
        foreach(MenuButton btn in buttons)
        {
            if(btn == null)
            {
                continue;
            }
            btn.handler = this;
        }
        
        init();

        InitUnityAds(false);
    }

    public override void OnEnable()
    {
        if (PluginScript.Instance != null)
        {
            PluginScript.Instance.track("game/start");
        }

        StageManager.Instance.background.hide();

        if (_runOnce)
        {
            _runOnce = false;
            return;
        }

        // On return from the pause or ad stage the fader fades back in, and Update resumes once it
        // finishes.
        if (paused)
        {
            fader.color = Color.black;
            fader.hide(4f);
        }
        else if (unityAds)
        {
            fader.color = Color.black;
            fader.hide(4f);
        }
        else
        {
            init();
        }
    }

    /// <summary>
    /// Here paused is the parameter, which hides the static field. Going to the background
    /// mid-round jumps straight to the pause stage with no fade.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (paused && !_ending)
        {
            pauseGame(true);
        }
    }

    public override void Update()
    {
        base.Update();

        if (_delayS > 0)
        {
            _delayS -= Time.deltaTime;

            // Alpha below 1 means finishGame has not blacked the screen, so play begins. A lost
            // round with no ad watched yet and an ad ready goes to the ad stage; any other case
            // calls endGame.
            if (_delayS <= 0)
            {
                _delayS = 0;
                if (fader.alpha < 1)
                {
                    startGame();
                }
                else if (_winGame == false && watchedAds == false && Advertisement.IsReady())
                {
                    unityAds = true;
                }
                else
                {
                    endGame();
                }
            }
        }

        // Fully black means go to the ad stage. Faded back in means the player returns to
        // continue.
        if (unityAds && fader.isFinished())
        {
            if (fader.alpha >= 1)
            {
                StageManager.Instance.setStage(StageManager.STAGE_UNITYADS);
            }
            else
            {
                resumeUnityAds();
            }
        }

        // Same pattern for pause: black means the pause stage, faded in means resume.
        if (paused && fader.isFinished())
        {
            if (fader.alpha >= 1)
            {
                StageManager.Instance.setStage(StageManager.STAGE_PAUSE);
            }
            else
            {
                resumeGame();
            }
        }

        // A completed order locks input, validates the command and counts it as sent, which may
        // end the round.
        if (parts.isCompleted())
        {
            activated = false;
            items.deactivate();
            command.validate();
            buddy.hide(0.5f);
            
            commandValidated();
            
            SoundManager.Instance.StopSound("sfx_ingame_timer");
        }

        // When the command panel reports finished and is visible, input opens for the order. A
        // cancelled command with no parts left leads straight to the next order.
        if (command.isFinished())
        {
            if (command.isVisible())
            {
                activated = true;
                items.activate();
                
                if (TutoManager.showTuto())
                    parts.tutoHand.showAt(IceCreamManager.currentItem);
            }
            else if (command.isCanceled())
            {
                if (parts.parts.Count == 0)
                {
                    showNewCommand();
                }
            }
        }

        // An expired timer throws away the parts, counts a miss and may end the round.
        if (command.isTimerEnded())
        {
            activated = false;
            items.deactivate();
            command.invalidate();
            parts.trashByCancel();
            buddy.hide();
            
            SoundManager.Instance.PlaySound("sfx_ingame_bell");
            SoundManager.Instance.PlaySound("sfx_ingame_wrong",0.25f);
            
            commandMissed();
        }

        // Validated parts lead to the next order, or to finishGame once _running is false.
        if (parts.isValidated())
        {
            showNewCommand();
        }
    }

    void LateUpdate()
    {
        // Commits the cloud snapshot once per frame, after every Update has run.
        CloudManager.Instance.commitSnapshot();
    }

    public void init()
    {
        _running = false;
        _ending = false;
        paused = false;
        _winGame = false;
        unityAds = false;
        watchedAds = false;
        _startTime = 0;
        _pauseTime = 0;
        _totalPause = 0;

        _previousStage = StageManager.STAGE_PAUSE;

        fader.color = Color.black;
        fader.fade(2f, 1f, 0f, 2f);

        GameManager.init();
        ItemsManager.init();
        GameManager.initDifficulty();
        items.init();
        parts.init();
        command.init();
        counter.refresh();
        buddy.init();

        // Day 0 is the training round, with its own start and end messages.
        if (GameManager.currentDay == 0)
        {
            message.initMessage(TextManager.GetText("res_message_training"));
        }
        else
        {
            message.initDay();
        }
        message.show(1f);
        _delayS = 3.5f;

        SoundManager.Instance.PlayMusic("music_icecream_ingame", 1.2f);
        
        if(PluginScript.Instance != null)
        {
       		PluginScript.Instance.changeDefaultPub(0);
       		PluginScript.Instance.showPub();
       		
            PluginScript.Instance.track("game/" + GameManager.currentDay);
        }
    }

    protected override void backButton()
    {
        pauseGame();
    }

    void startGame()
    {
        _running = true;
        activate();
        showNewCommand();

        _startTime = Time.time;
    }

    void pauseGame()
    {
        pauseGame(false);
    }

    /// <summary>
    /// forceNext switches to the pause stage at once and tells PauseStage through forcePause.
    /// Otherwise the screen fades to black and Update switches stages once the fade ends.
    /// </summary>
    void pauseGame(bool forceNext)
    {
        deactivate();
        items.deactivate();
        command.pauseTimer();
        paused = true;

        PauseStage.forcePause = forceNext;

        if (!forceNext)
        {
            fader.color = Color.black;
            fader.show(4f);

            SoundManager.Instance.Pause();

            SoundManager.Instance.PlaySound("sfx_menu_pause");
        }
        else
        {
            StageManager.Instance.setStage(StageManager.STAGE_PAUSE);
        }

        // resumeGame reads this to add the paused span to _totalPause.
        _pauseTime = Time.time;
    }

    void resumeGame()
    {
        // A pause from 40 s to 52 s adds 12 s.
        _totalPause += Time.time - _pauseTime;

        activate();
        items.activate();
        command.resumeTimer();
        paused = false;

        SoundManager.Instance.Resume();
    }

    protected override void refreshForAds(params GameObject[] objects)
    {
        // Moves the counter down by the banner height and the command panel's anchor down by half
        // of it.
        ScreenManager.init();

        Vector3 tempPos = counter.transform.localPosition;
        tempPos.y -= ScreenManager.adsBannerHeight;
        counter.transform.localPosition = tempPos;

        UIAnchor commandAnchor = command.GetComponent<UIAnchor>();
        commandAnchor.pixelOffset.y -= ScreenManager.adsBannerHeight / 2f;
    }

    public void commandValidated()
    {
        GameManager.orderSended++;
        counter.refresh();

        // With no sends left the round is won. finishGame runs on the next showNewCommand because
        // _running is now false.
        if (!GameManager.sendLeft())
        {
            _running = false;
            _winGame = true;
        }
    }

    public void commandMissed()
    {
        GameManager.orderMissed++;
        counter.refresh();

        // With no misses left the round is lost, and it ends the same way on the next
        // showNewCommand.
        if (!GameManager.missLeft())
        {
            _running = false;
            _winGame = false;
        }
    }

    void showNewCommand()
    {
        // The parts panel is reset before every order, and also before finishGame.
        parts.clear();
        parts.init();
        if (_running)
        {
            buddy.show();
            command.newCommand();
        }
        else
        {
            finishGame();
        }
    }

    void finishGame()
    {
        // Prevents a second end sequence. resumeUnityAds clears _ending so a continued round can
        // end again.
        if (_ending)
        {
            return;
        }
        _ending = true;

        // Starting at 10 s with 5 s paused and finishing at 70 s records 55 s.
        PrefManager.addGameTime(Time.time - (_startTime + _totalPause));

        deactivate();

        PrefManager.addGameCount();

        if (_winGame)
        {
            _takeScreen = true;

            // The training day gets no achievements.
            if (GameManager.currentDay > 0)
            {
                AchievementsManager.endOftheDay(GameManager.currentDay);
                if (GameManager.orderMissed == 0)
                {
                    AchievementsManager.anotherPerfectDay();
                }
            }

            if (PluginScript.Instance != null)
            {
                // The submitted score is the day number plus one, read before nextDay advances it.
                PluginScript.Instance.submitScore(0, GameManager.currentDay + 1);
            }

            string tmpStr;
            if (GameManager.currentDay == 0)
            {
                tmpStr = TextManager.GetText("res_message_trainingfinish");
            }
            else
            {
                tmpStr = TextManager.GetText("res_message_dayend");
            }

            message.initMessage(tmpStr);

            GameManager.nextDay();
            
            StartCoroutine(playSound("sfx_ingame_jinglevictory", 0.75f));
        }
        else
        {
            message.initError(TextManager.GetText("res_message_badday"));
            StartCoroutine(playSound("sfx_jingle_defeat", 0.75f));
        }

        message.show(0.5f);
        fader.fade(2f, 0f, 1f, 1.5f);

        SoundManager.Instance.StopSoundFadeOut("music_icecream_ingame",1f);

        // The 3 s delay lets the fade to black, 0.5 s long after its 1.5 s start delay, end before
        // Update decides between the ad and endGame.
        _delayS = 3f;
    }

    void endGame()
    {
        if (_winGame)
        {
            StageManager.Instance.setStage(StageManager.STAGE_GOODJOB);
        }
        else
        {
            StageManager.Instance.setStage(StageManager.STAGE_BADJOB);
        }
    }

    IEnumerator playSound(string name, float delay)
    {
        yield return new WaitForSeconds(delay);
        SoundManager.Instance.PlayMusic(name);
    }

    void resumeUnityAds()
    {
        // Continues the lost round after the ad. One miss is undone and the round runs again,
        // while watchedAds blocks a second ad until the next init.
        activate();
        items.activate();

        _running = true;
        _ending = false;
        watchedAds = true;
        // The play time before the ad was counted when the round first ended.
        _startTime = Time.time;
        _totalPause = 0;

        GameManager.orderMissed--;
        counter.refresh();
        showNewCommand();

        unityAds = false;

        SoundManager.Instance.PlayMusic("music_icecream_ingame", 1.2f);
    }

    private void InitUnityAds(bool test)
    {
        // Skips ad setup where the ads library is not supported; Start passes false for the test
        // flag.
        if (!Advertisement.isSupported)
        {
            return;
        }

        Advertisement.Initialize("UNITY_ADS_GAME_ID", test);
    }
}
