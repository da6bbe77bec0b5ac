/*
 * Runs one fight round. Awake loads the current level's config, takes the number of AI entries as
 * the kills needed, and subscribes to death and coin events; OnDestroy removes the subscriptions.
 * Deaths decide the outcome: the last AI kill schedules win and a non-AI death schedules fail,
 * each two seconds later. fail offers a revive first, and WatchVideo then respawns the player
 * through GaintManGenManager and resumes the timer. win fills the result panel, unlocks the next
 * level and saves a one-to-three star score; the other methods handle pause, scene-change and ad
 * buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class GaintGameManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake; the most recently loaded manager replaces any earlier one.
    /// </summary>
    public static GaintGameManager Instance;
    public GameObject resultPanel;
    public GameObject videoPanel;

    public GameObject successBtns;
    public GameObject failBtns;

    public GameObject pausePanel;

    public GameObject userGuide;
    public GameObject countDown;

    public Image resultImg;
    public Sprite resultTitleWin;
    public Sprite resultTitleFail;
    public Text coins;
    public Image star1;
    public Image star2;
    public Image star3;
    public Text starTxt1;
    public Text starTxt2;
    public Text starTxt3;
    public Color starTxtColorFail;
    public Sprite starFail;

    public TimeCount timeCount;

    /// <summary>
    /// Written by pause and restored by resume.
    /// </summary>
    private float lastTimeScale;

    private int enemyCount;
    private int killCount;
    private int level;
    private LevelConfig levelConfig;

    /// <summary>
    /// Static, so it keeps counting across scene reloads for the life of the process.
    /// </summary>
    private static int showTimes = 0;
    private bool revived = false;

    public GameObject exitPanel;

    public GaintManGenManager gain;

    void Awake()
    {
        Instance = this;

        SoundManager.instance.playBgMusic(true);
        level = OneLevelMode.getLevelCurrent();
        levelConfig = OneLevelMode.getConfig(level);

        // One kill is needed per AI entry; with three entries, win is scheduled on the third AI
        // death.
        enemyCount = levelConfig.aiConfig.Count;

        EventService.Instance.GetEvent<MessageImp.DIE_MAN>().Subscribe(onManEntityDie);
        EventService.Instance.GetEvent<MessageImp.COIN_UPDATED>().Subscribe(onCoinUpdate);


        // A first-time player sees the guide with time frozen and the countdown hidden;
        // onUserGuideFinish records completion and shows the countdown.
        if (!Data.isUserGuideFinish())
        {
            userGuide.SetActive(true);
            countDown.SetActive(false);
            Time.timeScale = 0f;
        }
    }

    void OnDestroy()
    {
        // Drops any pending win or fail call and both event handlers, so a destroyed manager isn't
        // called after a scene change.
        CancelInvoke();
        EventService.Instance.GetEvent<MessageImp.DIE_MAN>().Unsubscribe(onManEntityDie);
        EventService.Instance.GetEvent<MessageImp.COIN_UPDATED>().Unsubscribe(onCoinUpdate);
    }

    void Start()
    {
        // Fills the coin label once, because the handler otherwise runs only on later COIN_UPDATED
        // events.
        onCoinUpdate();
    }

    void Update()
    {
       

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            exitPanel.SetActive(true);
        }
    }
    public void onUserGuideFinish()
    {
        if (userGuide.activeSelf)
        {
            userGuide.SetActive(false);
            Data.setUserGuideFinish();
            countDown.SetActive(true);
        }
    }

    void onCoinUpdate()
    {
        coins.text = Data.getCoins() + string.Empty;
    }

    void onManEntityDie(Man man)
    {
        // Only men tagged AI count as kills; any other death, such as the player's, schedules
        // fail.
        if (man.gameObject.CompareTag("AI"))
        {
            killCount++;
            if (killCount >= enemyCount)
            {
                Invoke("win", 2f);
            }
        }
        else
        {
            Invoke("fail", 2f);
        }
    }

    /// <summary>
    /// Shows the failed result with all three stars marked failed; the star texts still show the
    /// level's time and HP targets.
    /// </summary>
    public void watchvideo()
    {
        resultPanel.SetActive(true);
        resultImg.overrideSprite = resultTitleFail;
        successBtns.SetActive(false);
        failBtns.SetActive(true);
        starTxt2.text = "在" + levelConfig.mission_time + " 秒内胜利";
        starTxt3.text = "剩余血量超过 " + levelConfig.mission_hp + "％";
        star1.overrideSprite = starFail;
        starTxt1.color = starTxtColorFail;
        star2.overrideSprite = starFail;
        starTxt2.color = starTxtColorFail;
        star3.overrideSprite = starFail;
        starTxt3.color = starTxtColorFail;
        showInterstitial();
    }

    /// <summary>
    /// The first loss offers a revive video. After a revive, WatchVideo has set revived, so the
    /// next loss opens the failed result panel.
    /// </summary>
    void fail()
    {
        if (revived==false) {
            Debug.Log("111111111111");
            videoPanel.SetActive(true);
            EventService.Instance.GetEvent<MessageImp.GAME_FINISH>().Publish();
            return;
        }
        watchvideo();


    }

    void win()
    {
        // Every third level takes the SDK full-screen path instead of opening the result panel
        // here. Levels 1, 4 and 7 give 3, 6 and 9, which divide by three; level 0 gives 2 and goes
        // to watchTv.
        if ((level + 2) > 0 && (level + 2) % 3 == 0) {
            SDKManager.Instance.SDFull();
            return;
        }
        watchTv();

    }

    public void watchTv()
    {
        resultPanel.SetActive(true);

        resultImg.overrideSprite = resultTitleWin;
        int levelCount = OneLevelMode.getLevelCount();
        // The last level has no next level, so the fail buttons take the place of the success
        // buttons.
        if (level >= (levelCount - 1))
        {
            failBtns.SetActive(true);
            successBtns.SetActive(false);
        }
        else
        {
            successBtns.SetActive(true);
        }
        int unlockedLevel = OneLevelMode.getUnlockedLevel();
        // Unlocks only forward, so replaying an earlier level never lowers progress.
        if ((level + 1) > unlockedLevel)
        {
            OneLevelMode.unlockLevel(level + 1);
        }
        EventService.Instance.GetEvent<MessageImp.GAME_FINISH>().Publish();
        starTxt2.text = "在 " + levelConfig.mission_time + " 秒内胜利";
        starTxt3.text = "剩余血量超过 " + levelConfig.mission_hp + "％";
        // A win is worth one star, finishing within mission_time adds one, and keeping enough HP
        // adds another, for at most three.
        int starCount = 1;
        if (timeCount.getTimeCount() > levelConfig.mission_time)
        {
            star2.overrideSprite = starFail;
            starTxt2.color = starTxtColorFail;
        }
        else
        {
            starCount++;
        }

        // The player is found by tag among the fighters registered with the camera; if several
        // match, the last one in the list is used.
        List<GameObject> manList = Camera.main.GetComponent<CameraResize>().manEntity;
        Man playerInstance = null;
        foreach (GameObject man in manList)
        {
            if (man.CompareTag("Player1"))
            {
                playerInstance = man.GetComponent<ManPlayer>();

            }
        }
        // Requires HP / HP_BASE above mission_hp percent; with mission_hp 50 the player must end
        // with more than half of base HP. If no player is found, the star is lost.
        if (playerInstance != null && ((playerInstance.HP / playerInstance.HP_BASE) > (levelConfig.mission_hp / 100f)))
        {
            starCount++;
        }
        else
        {
            star3.overrideSprite = starFail;
            starTxt3.color = starTxtColorFail;
        }
        OneLevelMode.saveLevelStar(level, starCount);

        showInterstitial();
    }

    public void replay(bool fromPause)
    {
        SoundManager.instance.playClick();
        SceneManager.LoadScene("OneLevel_gaint");
        // Time scale persists across scene loads, so each scene change resets it to 1 in case the
        // game was paused or frozen.
        Time.timeScale = 1f;
    }

    public void pause()
    {
        EventService.Instance.GetEvent<MessageImp.PAUSE>().Publish();

        SoundManager.instance.playClick();
        pausePanel.SetActive(true);
        // resume restores this value, so pause and resume have to be called as a pair.
        lastTimeScale = Time.timeScale;
        Time.timeScale = 0f;

    }

    public void resume()
    {
        EventService.Instance.GetEvent<MessageImp.UNPAUSE>().Publish();

        SoundManager.instance.playClick();
        pausePanel.SetActive(false);
        Time.timeScale = lastTimeScale;

    }

    public void selectLevel(bool fromPause)
    {
        SoundManager.instance.playBgMusic(false);
        SoundManager.instance.playClick();
        Time.timeScale = 1f;
        SceneManager.LoadScene("LevelSelect");
    }

    public void onSelectCharacter()
    {
        SoundManager.instance.playBgMusic(false);
        SoundManager.instance.playClick();
        Time.timeScale = 1f;
        SceneManager.LoadScene("CharacterSelect");
    }

    public void video()
    {
        SDKManager.Instance.index = 1;
        SDKManager.Instance.SDKAD(939962228);
    }

    public void WatchVideo()
    {
        // Spawns a fresh player from the level's player config rather than restoring the dead one.
        // The timer continues from its current value, so the time star still measures the whole
        // round.
        revived = true;
        videoPanel.SetActive(false);
      
        EventService.Instance.GetEvent<MessageImp.GAME_RELIVE>().Publish();
        gain.GenPlayer();
        timeCount.revive(timeCount.value);
        resultPanel.SetActive(false);
    }

    public void nextLevel()
    {
        SoundManager.instance.playClick();
        // The current level is saved first so the reloaded scene reads the next level from
        // OneLevelMode.
        OneLevelMode.saveLevelCurrent(level + 1);
        SceneManager.LoadScene(OneLevelMode.getSceneName());
        revived = false;
    }

    public void home()
    {
        SoundManager.instance.playBgMusic(false);
        SoundManager.instance.playClick();
        Time.timeScale = 1f;
        SceneManager.LoadScene("Start");
    }

    private void showInterstitial()
    {
        // The counter goes up on every result screen, whether or not an ad is shown.
        showTimes++;
        if (shouldShowInterstital())
        {
            AdsControl.Instance.showAds();
        }
    }

    private bool shouldShowInterstital()
    {
        return false;
    }
}
