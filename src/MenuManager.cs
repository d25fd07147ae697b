/*
 * Runs the menu scene: Start sets up and preloads the ad SDKs, keeps the screen awake, undoes a
 * leftover pause, opens the level list when asked, and hides the levels entries of already
 * unlocked levels. Buttons toggle sound, choose the body colour, and choose a level, which writes
 * LevelNumber to PlayerPrefs and loads Scene_1. The statics muted, color and activeLevelsPanel
 * carry state between this scene and the gameplay scripts, since static fields are not reset by a
 * scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using admob;

public class MenuManager : MonoBehaviour
{

    public GameObject levelsPanel;
    public GameObject gamePlayPanel;
    public GameObject[] levels;
    public GameObject soundBtn;
    public GameObject playerBody;
    /// <summary>
    /// Set by onSelectCol and read by GameManager.Start; it is kept only in memory, so it resets
    /// when the app restarts.
    /// </summary>
    public static Color color;
    /// <summary>
    /// onSound sets volume 0 when it turns this on.
    /// </summary>
    public static bool muted;
    /// <summary>
    /// GameManager sets this before loading the menu; when true, Start shows the level list in
    /// place of the gameplay panel.
    /// </summary>
    public static bool activeLevelsPanel;

    private void Start()
    {
        admob.Admob.Instance().removeNativeBanner("Native1");
        admob.Admob.Instance().removeNativeBanner("Native2");
        admob.Admob.Instance().initAdmob("ADMOB_BANNER_AD_UNIT_ID", "ADMOB_INTERSTITIAL_AD_UNIT_ID");
        admob.Admob.Instance().loadInterstitial();
        admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 80), admob.AdPosition.TOP_RIGHT, 0, "ADMOB_BANNER1_AD_UNIT_ID", "Banner_1");
        admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 80), admob.AdPosition.TOP_LEFT, 0, "ADMOB_BANNER2_AD_UNIT_ID", "Banner_2");

        // Runs only while the stored value is exactly 1, then writes 2 so it happens once; a
        // missing key reads 0 and skips it.
        if (PlayerPrefs.GetInt("startApp") == 1)
        {
            StartApp.StartAppWrapper.init();
            StartApp.StartAppWrapper.loadAd();
            StartApp.StartAppWrapper.showAd();
            StartApp.StartAppWrapper.showSplash();

            PlayerPrefs.SetInt("startApp", 2);
        }

        Advertisement.Initialize("UNITY_ADS_GAME_ID");

        Heyzap.HeyzapAds.Start("HEYZAP_PUBLISHER_ID", 0);
        Heyzap.HZInterstitialAd.Fetch();

        AppLovin.SetSdkKey("APPLOVIN_SDK_KEY");
        AppLovin.InitializeSdk();
        AppLovin.PreloadInterstitial();

        // NeverSleep stops the screen dimming while the menu waits for input; MoveTrain.Start sets
        // the same.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // A timeScale of 0 becomes 1 even when muted, while volume is raised only when not muted.
        if (Time.timeScale == 0 || !muted)
        {
            Time.timeScale = 1.0f;
            if (!muted)
            {
                AudioListener.volume = 1.0f;
            }
        }
        if (activeLevelsPanel)
        {
            levelsPanel.SetActive(true);
            gamePlayPanel.SetActive(false);
            admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 250), admob.AdPosition.BOTTOM_LEFT, 0, "ADMOB_NATIVE1_AD_UNIT_ID", "Native1");
        }

        // A first run has no key, so level 1 starts out unlocked.
        if (!PlayerPrefs.HasKey("UnlockedLevelNumber"))
        {
            PlayerPrefs.SetInt("UnlockedLevelNumber", 1);
        }
        // levels[i] hides once UnlockedLevelNumber reaches i + 2: with 4 unlocked, levels[0] to
        // levels[2] hide. levels needs at least 14 entries.
        for (var i = 0; i < 14; i++)
        {
            if (PlayerPrefs.GetInt("UnlockedLevelNumber") >= i + 2)
            {
                levels[i].SetActive(false);
            }
        }
    }

    public void OnGarageNext()
    {
        // OnGarageBack removes this same Native1 ad by name.
        admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 250), admob.AdPosition.BOTTOM_LEFT, 0, "ADMOB_NATIVE1_AD_UNIT_ID", "Native1");
    }

    public void OnGarageBack()
    {
        admob.Admob.Instance().removeNativeBanner("Native1");
    }

    /// <summary>
    /// Gameplay scripts check muted before setting volume back to 1, so this choice holds across
    /// pauses and scene loads.
    /// </summary>
    public void onSound()
	{
		if (muted == false)
		{
			AudioListener.volume = 0.0f;
			soundBtn.SetActive(false);
			muted = true;
		
		}
		else
		{
			AudioListener.volume = 1.0f;
			soundBtn.SetActive(true);
			muted = false;
        }
	}
	/// <summary>
	/// Only 1 to 7 pick a colour; any other index changes nothing. Reading the colour back stores
	/// what the material actually holds, which GameManager.Start applies to its own body.
	/// </summary>
	public void onSelectCol(int index)
	{
		switch (index)
		{
		case 1:
			playerBody.GetComponent<MeshRenderer>().materials[0].color = Color.red;
			color = playerBody.GetComponent<MeshRenderer> ().materials[0].color;
			break;
		case 2:
			playerBody.GetComponent<MeshRenderer>().materials[0].color = Color.green;
			color = playerBody.GetComponent<MeshRenderer> ().materials[0].color;

			break;
		case 3 :
			playerBody.GetComponent<MeshRenderer>().materials[0].color = Color.blue;
			color = playerBody.GetComponent<MeshRenderer> ().materials[0].color;
			break;
		case 4:
			playerBody.GetComponent<MeshRenderer>().materials[0].color = Color.white;
			color = playerBody.GetComponent<MeshRenderer> ().materials[0].color;
			break;
		case 5:
			playerBody.GetComponent<MeshRenderer>().materials[0].color = Color.black;
			color = playerBody.GetComponent<MeshRenderer> ().materials[0].color;
			break;
		case 6:
			playerBody.GetComponent<MeshRenderer>().materials[0].color = Color.yellow;
			color = playerBody.GetComponent<MeshRenderer> ().materials[0].color;
			break;
		case 7:
			playerBody.GetComponent<MeshRenderer>().materials[0].color = Color.cyan;
			color = playerBody.GetComponent<MeshRenderer> ().materials[0].color;
			break;
		}
	}

	public void onMoreGames()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
    }
	public void onRateUs()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.snow.ski.crazy.safari.hil.mountain.apps&hl=en");
    }

	//level
	public void onBtn1()
	{
        // Each level button stores its number before loading, since GameManager.Awake and
        // MoveTrain.Start read LevelNumber when Scene_1 starts.
        PlayerPrefs.SetInt("LevelNumber", 1);
        onLevelSelectAds();
        SceneManager.LoadSceneAsync("Scene_1");
    }
	public void onBtn2()
	{
		PlayerPrefs.SetInt("LevelNumber", 2);
        onLevelSelectAds();
        SceneManager.LoadSceneAsync("Scene_1");
    }
	public void onBtn3()
	{
		PlayerPrefs.SetInt("LevelNumber", 3);
        onLevelSelectAds();
        SceneManager.LoadSceneAsync("Scene_1");
    }
	public void onBtn4()
	{
        PlayerPrefs.SetInt("LevelNumber", 4);
        onLevelSelectAds();
        SceneManager.LoadSceneAsync("Scene_1");
    }
	public void onBtn5()
	{
        PlayerPrefs.SetInt("LevelNumber", 5);
        onLevelSelectAds();
        SceneManager.LoadSceneAsync("Scene_1");
    }
	public void onBtn6()
	{
		PlayerPrefs.SetInt("LevelNumber", 6);
        onLevelSelectAds();
        SceneManager.LoadSceneAsync("Scene_1");
    }
	public void onBtn7()
	{
		PlayerPrefs.SetInt("LevelNumber", 7);
        onLevelSelectAds();
        SceneManager.LoadSceneAsync("Scene_1");
    }
	public void onBtn8()
	{
		PlayerPrefs.SetInt("LevelNumber", 8);
        onLevelSelectAds();
        SceneManager.LoadSceneAsync("Scene_1");
    }
	public void onBtn9()
	{
		PlayerPrefs.SetInt("LevelNumber", 9);
        onLevelSelectAds();
        SceneManager.LoadSceneAsync("Scene_1");
    }
	public void onBtn10()
	{
        PlayerPrefs.SetInt("LevelNumber", 10);
        SceneManager.LoadSceneAsync("Scene_1");
    }
	public void onBtn11()
	{
		PlayerPrefs.SetInt("LevelNumber", 11);
        onLevelSelectAds();
        SceneManager.LoadSceneAsync("Scene_1");
    }
	public void onBtn12()
	{
        PlayerPrefs.SetInt("LevelNumber", 12);
        onLevelSelectAds();
        SceneManager.LoadSceneAsync("Scene_1");
    }
	public void onBtn13()
	{
		PlayerPrefs.SetInt("LevelNumber", 13);
        onLevelSelectAds();
        SceneManager.LoadSceneAsync("Scene_1");
    }
	public void onBtn14()
	{
        PlayerPrefs.SetInt("LevelNumber", 14);
        onLevelSelectAds();
        SceneManager.LoadSceneAsync("Scene_1");
    }
	public void onBtn15()
	{
        PlayerPrefs.SetInt("LevelNumber", 15);
        onLevelSelectAds();
        SceneManager.LoadSceneAsync("Scene_1");
    }
    void onLevelSelectAds()
    {
        // GameManager.Start removes Native2 by this same name once the level opens.
        admob.Admob.Instance().showInterstitial();
        admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 250), admob.AdPosition.BOTTOM_RIGHT, 0, "ADMOB_NATIVE2_AD_UNIT_ID", "Native2");
    }
}
