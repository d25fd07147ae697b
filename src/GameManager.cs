/*
 * Runs the ride scene: Awake reads the 1-based LevelNumber from PlayerPrefs, gives both movers
 * that level's path and sets the instructions panel, while Update copies the speed slider to the
 * chair lift and the zoom slider to the camera each frame. Button handlers cycle cameras, run
 * short stop coroutines, pause and resume through Time.timeScale and AudioListener.volume, and
 * load other scenes with ad calls around them. Mute state and body colour come from static
 * MenuManager fields that outlive scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using SWS;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{

	public splineMove chairLift;
	public splineMove boxLift;
	public BezierPathManager[] path;
	public BezierPathManager[] path2;

	public GameObject mainCamera;
	public GameObject leftCamera;
	public GameObject rightCamera;
	public GameObject bridgeCamera;
	public GameObject interiorCamera;
    public GameObject outPassengers;
    public GameObject gamePlay;
    public GameObject instructPanel;
    public GameObject playerBody;
    public GameObject[] stationCamera;
    public GameObject[] stationPassengers;
    public AudioSource stationSound;
    public Camera mainCameraZoom;
    public Slider _slider;
    public Slider sliderZoom;
    public Text speedText;

    /// <summary>
    /// Stays 0 if LevelNumber was never saved, and the lookups at levelNumber - 1 then throw, so a
    /// level must be stored before this scene loads.
    /// </summary>
    private int levelNumber;
    private int cameraNumber = 1;
    private bool isBrakePressed = true;
    private void Awake()
    {
        levelNumber = PlayerPrefs.GetInt("LevelNumber");
        if (levelNumber == 1)
        {
            instructPanel.SetActive(true);
        }
        else
        {
            instructPanel.SetActive(false);
        }
        mainCameraZoom.fieldOfView = sliderZoom.value;
        // path and path2 need at least levelNumber entries each; level 3 uses index 2 of both.
        chairLift.pathContainer = path[levelNumber - 1];
        boxLift.pathContainer = path2[levelNumber - 1];
        // Restores full volume unless the player muted it, and undoes a timeScale of 0 left by a
        // pause before the scene reload.
        if (Time.timeScale == 0 || !MenuManager.muted)
        {
            Time.timeScale = 1.0f;
            if (!MenuManager.muted)
            {
                AudioListener.volume = 1.0f;
            }
        }
    }
    void Start () 
	{
        // MenuManager.color is static, so the menu's pick survives the scene load; if nothing was
        // picked it is default(Color), transparent black.
        playerBody.GetComponent<MeshRenderer>().materials[0].color = MenuManager.color;
        // Removes by name the native ads the menu shows, then preloads an interstitial for later
        // show calls.
        admob.Admob.Instance().removeNativeBanner("Native1");
        admob.Admob.Instance().removeNativeBanner("Native2");
        admob.Admob.Instance().removeNativeBanner("Banner_1");
        admob.Admob.Instance().loadInterstitial();
    }

    private void Update()
    {
        // chairLift.speed is rewritten from the slider every frame, so any speed set elsewhere
        // lasts only while the slider reads the same value.
        chairLift.speed = _slider.value;
        // Shown speed is mover speed times 3: slider 34 gives 102 in red, 33 gives 99 in black,
        // and the cast truncates 33.9 to 101.
        if (chairLift.speed * 3 >= 100)
        {
            speedText.color = Color.red;
        }
        else
        {
            speedText.color = Color.black;
        }
        speedText.text = ((int)(chairLift.speed * 3)).ToString();
        mainCameraZoom.fieldOfView = sliderZoom.value;
    }
    public void PickPassengers()
    {
        StartCoroutine(stopforPassengers());
    }
    /// <summary>
    /// Zeroes the slider and swaps the main camera and gameplay UI for this level's station camera;
    /// after 3 seconds it forces speed 0, shows the waiting passengers for 4 more, then restores
    /// the view with outPassengers shown. The waits use scaled time, so a pause stretches them.
    /// </summary>
    IEnumerator stopforPassengers()
    {
        _slider.value = 0;
        stationCamera[levelNumber - 1].SetActive(true);
        mainCamera.SetActive(false);
        gamePlay.SetActive(false);
        yield return new WaitForSeconds(3f);
        chairLift.speed = 0;
        isBrakePressed = false;
        stationPassengers[levelNumber - 1].SetActive(true);
        yield return new WaitForSeconds(4f);
        stationSound.Stop();
        stationPassengers[levelNumber - 1].SetActive(false);
        outPassengers.SetActive(true);
        stationCamera[levelNumber - 1].SetActive(false);
        mainCamera.SetActive(true);
        gamePlay.SetActive(true);
    }
    public void onStopTrain()
    {
        isBrakePressed = true;
        StartCoroutine(stop());
     }
    /// <summary>
    /// The slider is not touched here, so the next Update sets speed back to the slider value.
    /// </summary>
    IEnumerator stop()
    {
        yield return new WaitForSeconds(3f);
        chairLift.speed = 0;
        isBrakePressed = false;
    }


    public void onCameraBtn()
	{
        // cameraNumber steps 1 to 5 through right, left, interior and bridge cameras; any other
        // value falls through to the main camera and resets to 1.
        if (cameraNumber == 1)
        {
            rightCamera.SetActive(true);
            mainCamera.SetActive(false);
            cameraNumber++;
        }
        else if(cameraNumber ==2)
        {
            leftCamera.SetActive(true);
            rightCamera.SetActive(false);
            mainCamera.SetActive(false);
            cameraNumber++;
        }
        else if (cameraNumber == 3)
        {
            interiorCamera.SetActive(true);
            leftCamera.SetActive(false);
            rightCamera.SetActive(false);
            mainCamera.SetActive(false);
            cameraNumber++;
        }
        else if (cameraNumber == 4)
        {
            bridgeCamera.SetActive(true);
            interiorCamera.SetActive(false);
            leftCamera.SetActive(false);
            rightCamera.SetActive(false);
            mainCamera.SetActive(false);
            cameraNumber++;
        }
        else
        {

            mainCamera.SetActive(true);
            bridgeCamera.SetActive(false);
            interiorCamera.SetActive(false);
            leftCamera.SetActive(false);
            rightCamera.SetActive(false);
            cameraNumber = 1;
        }
	}

	/// <summary>
	/// timeScale 0 freezes the scaled waits in the coroutines above until onResume or a scene
	/// reload sets it back.
	/// </summary>
	public void onPause()
	{
		Time.timeScale = 0f;
		AudioListener.volume = 0f;

        // Shows one interstitial: Unity Ads if ready, else Heyzap if available, else AppLovin,
        // which is then asked to preload another.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else if (Heyzap.HZInterstitialAd.IsAvailable())
        {
            Heyzap.HZInterstitialAd.Show();
        }
        else
        {
            AppLovin.ShowInterstitial();
            AppLovin.PreloadInterstitial();
        }
        admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 250), admob.AdPosition.BOTTOM_LEFT, 0, "ADMOB_NATIVE2_AD_UNIT_ID", "Native2");
        admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 80), admob.AdPosition.TOP_RIGHT, 0, "ADMOB_BANNER1_AD_UNIT_ID", "Banner_1");
    }

	public void onResume()
	{
		Time.timeScale = 1.0f;
		// Volume returns only when not muted, so a muted player keeps the 0 set by onPause.
		if (!MenuManager.muted)
		{
			AudioListener.volume = 1.0f;
		}
        admob.Admob.Instance().removeNativeBanner("Native1");
        admob.Admob.Instance().removeNativeBanner("Native2");
        admob.Admob.Instance().removeNativeBanner("Banner_1");
    }

	public void onRestart()
	{
		if (!MenuManager.muted)
		{
			AudioListener.volume = 1.0f;
		}
        SceneManager.LoadSceneAsync("Scene_1");
    }
	/// <summary>
	/// With activeLevelsPanel false the menu keeps its default panels, since MenuManager.Start only
	/// acts on it when true.
	/// </summary>
	public void onMainMenu()
	{
		MenuManager.activeLevelsPanel = false;
		if (!MenuManager.muted)
		{
			AudioListener.volume = 1.0f;
		}
        admob.Admob.Instance().showInterstitial();
        admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 250), admob.AdPosition.BOTTOM_LEFT, 0, "ADMOB_NATIVE1_AD_UNIT_ID", "Native1");
        admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 250), admob.AdPosition.BOTTOM_RIGHT, 0, "ADMOB_NATIVE2_AD_UNIT_ID", "Native2");
        SceneManager.LoadSceneAsync("Menu");
    }
    public void onNextLevel()
    {
		if (!MenuManager.muted)
		{
			AudioListener.volume = 1.0f;
		}
		// Unlocks one more level only when the level just played is the highest unlocked: level 3
		// with 3 unlocked stores 4, level 2 with 3 unlocked leaves 3.
		if (PlayerPrefs.GetInt("LevelNumber") == PlayerPrefs.GetInt("UnlockedLevelNumber"))
		{
			PlayerPrefs.SetInt("UnlockedLevelNumber", PlayerPrefs.GetInt("UnlockedLevelNumber") + 1);
		}
		MenuManager.activeLevelsPanel = true;
        admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 250), admob.AdPosition.BOTTOM_LEFT, 0, "ADMOB_NATIVE1_AD_UNIT_ID", "Native1");
        admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 250), admob.AdPosition.BOTTOM_RIGHT, 0, "ADMOB_NATIVE2_AD_UNIT_ID", "Native2");
        SceneManager.LoadSceneAsync("Menu");

    }
}
