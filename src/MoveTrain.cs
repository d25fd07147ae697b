/*
 * Decides how a level ends: Start reads LevelNumber, enables that level's barriers, sets sky, fog
 * and weather, and starts the countdowns. Trigger contacts with tagged objects then decide the
 * outcome: reaching the station barrier with speed under 10 completes the level, touching or
 * leaving it with the slider above 10 ends the game, and a StationStop trigger pauses once. Either
 * ending zeroes speed and slider, sets timerStopped, disables the barriers and, 5 seconds later,
 * shows its panel and ads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using SWS;
using DG.Tweening;

public class MoveTrain : MonoBehaviour
{

    public GameObject[] stationBarriers;
    public GameObject[] stationCamera;
    public GameObject[] cameraBarrier;
    public GameObject[] arrivalPassengers;
    public GameObject mainCamera;
    public GameObject bridgeCamera;
    public GameObject outPassengers;
    public GameObject gameOverPanel;
    public GameObject gamePlayPanel;
    public GameObject nextLevelPanel;
    public GameObject snowFall;
    public GameObject lightRain;
    public GameObject stopPanel;
    public Material snowSkybox;
    public Material forestSkybox;
    public splineMove chairLift;
    public Slider _slider;
    public Text timerText;

    private int levelNumber;
    /// <summary>
    /// Starts equal to levelNumber; StationStop acts only while it is 1 and then raises it past 1,
    /// so only level 1 pauses there, and only once.
    /// </summary>
    private int count;
    /// <summary>
    /// Set by either ending and never cleared here; every TimerShow loop checks it, so all
    /// countdowns stop together.
    /// </summary>
    private bool timerStopped;
    public AudioSource crashSound;
    public AudioSource stationSound;

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        count = levelNumber = PlayerPrefs.GetInt("LevelNumber");
        // Arrays are read at levelNumber - 1 and need one entry per level; stationBarriers needs
        // at least 15 for the ending loops.
        stationBarriers[levelNumber - 1].SetActive(true);
        cameraBarrier[levelNumber - 1].SetActive(true);
        // Levels 2, 6, 9, 11, 13, 14 and 15 get snow and fog; 1, 3, 5, 8 and 10 get the forest sky
        // with rain; 4, 7, 12 and any other number get the forest sky with neither.
        if (levelNumber == 2 || levelNumber == 6 || levelNumber == 9 || levelNumber == 11 || levelNumber == 13 || levelNumber == 14 || levelNumber == 15)
        {
            RenderSettings.skybox = snowSkybox;
            RenderSettings.fog = true;
            snowFall.SetActive(true);
            lightRain.SetActive(false);
        }
        else if (levelNumber == 1 || levelNumber == 3 || levelNumber == 5 || levelNumber == 8 || levelNumber == 10)
        {
            RenderSettings.skybox = forestSkybox;
            RenderSettings.fog = false;
            lightRain.SetActive(true);
            snowFall.SetActive(false);
        }

        else
        {
            RenderSettings.skybox = forestSkybox;
            RenderSettings.fog = false;
            snowFall.SetActive(false);
            lightRain.SetActive(false);
        }

        // Starts one TimerShow per loop pass, so level n runs n countdowns at once; they show the
        // same value and only the first to pass zero calls onGameOver.
        for (var i = 1; i <= levelNumber; i++)
        {
            // Start values: 100 for levels 1 to 4, 90 for 5 to 8, 80 for 9 to 12, 75 for 13 and
            // 14, 70 for 15; any other level starts none.
            if (levelNumber == 1 || levelNumber == 2)
            {
                StartCoroutine(TimerShow(100));
            }
            else if (levelNumber == 3 || levelNumber == 4)
            {
                StartCoroutine(TimerShow(100));
            }
            else if (levelNumber == 5 || levelNumber == 6)
            {
                StartCoroutine(TimerShow(90));
            }
            else if (levelNumber == 7 || levelNumber == 8)
            {
                StartCoroutine(TimerShow(90));
            }
            else if (levelNumber == 9 || levelNumber == 10)
            {
                StartCoroutine(TimerShow(80));
            }
            else if (levelNumber == 11 || levelNumber == 12)
            {
                StartCoroutine(TimerShow(80));
            }
            else if (levelNumber == 13 || levelNumber == 14)
            {
                StartCoroutine(TimerShow(75));
            }
            else if (levelNumber == 15)
            {
                StartCoroutine(TimerShow(70));
            }
        }
    }

    void Update()
    {
    }
    void OnTriggerEnter(Collider coll)
    {
       


        switch (coll.gameObject.tag)
        {

            // Speed under 10 wins whatever the slider says; otherwise game over needs the slider
            // above 10, so speed and slider both at exactly 10 decide nothing on entry.
            case "StationBarrier":
                stationCamera[levelNumber - 1].SetActive(true);
                bridgeCamera.SetActive(false);
                if (chairLift.speed < 10)
                {
                    onLevelComplete();
                }
                else if (_slider.value > 10)
                {
                    onGameOver();
                }
                break;


            case "CamBarrier":
                bridgeCamera.SetActive(true);
                mainCamera.SetActive(false);
                stationSound.Play();
                break;

            case "StationStop":
                if (count == 1)
                {
                    Debug.Log("In" + count++);
                    // timeScale 0 also freezes every TimerShow wait until exitPanel sets it back
                    // to 1.
                    Time.timeScale = 0;
                    gamePlayPanel.SetActive(false);
                    stopPanel.SetActive(true);
                    count++;

                }

                break;


        }
    }
    /// <summary>
    /// OnTriggerEnter checks speed only on entry, so this catches a ride that slows below 10 while
    /// still inside the barrier.
    /// </summary>
    void OnTriggerStay(Collider coll)
    {
        if (coll.gameObject.tag == "StationBarrier" && chairLift.speed < 10)
        {
            onLevelComplete();
        }
    }
    /// <summary>
    /// Passing out of the barrier with the slider still above 10 ends the game, covering entries
    /// that decided nothing.
    /// </summary>
    void OnTriggerExit(Collider coll)
    {
        switch (coll.gameObject.tag)
        {
            case "StationBarrier":
                if (_slider.value > 10)
                {
                    onGameOver();
                }
                break;
        }
    }
    public void exitPanel()
    {
        Time.timeScale = 1;
        gamePlayPanel.SetActive(true);
        stopPanel.SetActive(false);
    }
    public void onLevelComplete()
    {
        // Speed and slider are both zeroed, and the coroutine disables _slider, so no input can
        // raise them during the 5-second wait.
        chairLift.speed = 0;
        _slider.value = 0;
        AudioListener.volume = 0;

        arrivalPassengers[levelNumber - 1].SetActive(true);
        outPassengers.SetActive(false);
        timerStopped = true;
        // Deactivating every barrier object stops its triggers, so neither ending can fire again
        // from them.
        for (var i = 0; i < 15; i++)
        {
            stationBarriers[i].SetActive(false);
        }
        StartCoroutine(ArrivalWaitComp(nextLevelPanel));
    }

    /// <summary>
    /// Same shutdown as onLevelComplete plus crash sound and vibration; audio is muted only later,
    /// in ArrivalWaitOver.
    /// </summary>
    public void onGameOver()
    {
        crashSound.Play();
        chairLift.speed = 0;
        _slider.value = 0;

        Handheld.Vibrate();
        timerStopped = true;
        for (var i = 0; i < 15; i++)
        {
            stationBarriers[i].SetActive(false);
        }
        StartCoroutine(ArrivalWaitOver(gameOverPanel));
    }

    /// <summary>
    /// Waits 5 scaled seconds, then shows the given panel, mutes audio and shows one interstitial:
    /// Heyzap if available, else Unity Ads if ready, else AppLovin, followed by two AdMob ads.
    /// </summary>
    IEnumerator ArrivalWaitOver(GameObject Panel)
    {
        _slider.enabled = false;
        yield return new WaitForSeconds(5f);
        gamePlayPanel.SetActive(false);
        Panel.SetActive(true);
        AudioListener.volume = 0;
        if (Heyzap.HZInterstitialAd.IsAvailable())
        {
            Heyzap.HZInterstitialAd.Show();
        }
        else if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            AppLovin.ShowInterstitial();
            AppLovin.PreloadInterstitial();
        }
        
        //for Admob Banner and native ads
        admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 250), admob.AdPosition.BOTTOM_LEFT, 0, "ADMOB_NATIVE2_AD_UNIT_ID", "Native2");
        admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 80), admob.AdPosition.TOP_RIGHT, 0, "ADMOB_BANNER1_AD_UNIT_ID", "Banner_1");
    }
    IEnumerator ArrivalWaitComp(GameObject Panel)
    {
        _slider.enabled = false;
        yield return new WaitForSeconds(5f);
        gamePlayPanel.SetActive(false);
        Panel.SetActive(true);
        AudioListener.volume = 0;
        // Tries Unity Ads if ready, then the AdMob interstitial if ready, and falls back to
        // Heyzap.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else if (Advertisement.IsReady())
        {
            AppLovin.ShowInterstitial();
            AppLovin.PreloadInterstitial();
        }
        else if (admob.Admob.Instance().isInterstitialReady())
        {
            admob.Admob.Instance().showInterstitial();
        }
        else
        {
            Heyzap.HZInterstitialAd.Show();
        }
        //for Admob Banner and native ads
        admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 250), admob.AdPosition.BOTTOM_LEFT, 0, "ADMOB_NATIVE2_AD_UNIT_ID", "Native2");
        admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 80), admob.AdPosition.TOP_RIGHT, 0, "ADMOB_BANNER1_AD_UNIT_ID", "Banner_1");
    }
    /// <summary>
    /// Counts down from time to 0 once per scaled second, turning red at 20 or less; game over
    /// fires one second after 0 is shown unless the level ended meanwhile.
    /// </summary>
    IEnumerator TimerShow(int time)
    {
        while (time >= 0 && !timerStopped)
        {

            timerText.text = time.ToString();
            if (time <= 20)
            {
                timerText.color = Color.red;
            }
            else
            {
                timerText.color = Color.black;
            }
            yield return new WaitForSeconds(1f);
            // Checked after the wait, so 0 stays visible a full second; TimerShow(3) shows 3, 2,
            // 1, 0 and calls onGameOver about 4 seconds in, after which the loop exits.
            if (time == 0 && !timerStopped)
            {
                onGameOver();
            }
            time--;
        }
    }
}
