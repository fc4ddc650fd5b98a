/*
 * Wraps the mobile ads SDK. RequestBanner builds and loads a bottom banner that GameController
 * destroys later, and the two button methods load a rewarded video. Loading pauses time and audio,
 * the loaded handler shows the ad, and a failed load or a closed ad resumes play. A reward calls
 * GameController.Video, which reloads the scene and keeps the score. Sleep is disabled so the
 * screen stays on.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class adScript : MonoBehaviour {

    public  BannerView bannerView;
    private RewardBasedVideoAd rewardBasedVideoAd;
    public GameController gm;
    
    // Use this for initialization
    void Start () {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        string appId = "YOUR_ADMOB_APP_ID";
        MobileAds.Initialize(appId);
        // gm is found once here, so a GameController has to be in the scene before any reward
        // arrives.
        gm = FindObjectOfType<GameController>();
        this.rewardBasedVideoAd = RewardBasedVideoAd.Instance;
        // Handlers are attached once here to the SDK's shared instance, so running Start again
        // would make each event fire twice. OnDestroy takes them off when the scene goes.
        this.rewardBasedVideoAd.OnAdLoaded += HandleOnAdLoaded;
        this.rewardBasedVideoAd.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        this.rewardBasedVideoAd.OnAdOpening += HandleOnAdOpening;
        this.rewardBasedVideoAd.OnAdStarted += HandleOnAdStarted;
        this.rewardBasedVideoAd.OnAdRewarded += HandleOnAdRewarded;
        this.rewardBasedVideoAd.OnAdClosed += HandleOnAdClosed;
        this.rewardBasedVideoAd.OnAdLeavingApplication += HandleOnAdLeavingApplication;

    }

    /// <summary>
    /// The SDK's instance outlives the scene, so this object's handlers go with it.
    /// </summary>
    void OnDestroy()
    {
        this.rewardBasedVideoAd.OnAdLoaded -= HandleOnAdLoaded;
        this.rewardBasedVideoAd.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
        this.rewardBasedVideoAd.OnAdOpening -= HandleOnAdOpening;
        this.rewardBasedVideoAd.OnAdStarted -= HandleOnAdStarted;
        this.rewardBasedVideoAd.OnAdRewarded -= HandleOnAdRewarded;
        this.rewardBasedVideoAd.OnAdClosed -= HandleOnAdClosed;
        this.rewardBasedVideoAd.OnAdLeavingApplication -= HandleOnAdLeavingApplication;
    }

    public void RequestBanner()
    {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
        // Each call creates a new BannerView and overwrites the field, so only the latest banner
        // can be reached for Destroy.
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);
    }
    // Update is called once per frame
    void Update () {
	}

    /// <summary>
    /// Both button methods do the same thing: load a rewarded video, which is then shown once it
    /// loads.
    /// </summary>
    public void requestbutton()
    {
        this.LoadRewardBasedAd();
        
    }
    public void showbutton()
    {

        this.LoadRewardBasedAd();
    }

    private void LoadRewardBasedAd()
    {
        // Setting timeScale to 0 freezes time-scaled movement and WaitForSeconds coroutines until
        // ContinueGame runs.
        PauseGame();
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
        AdRequest request = new AdRequest.Builder().Build();
        this.rewardBasedVideoAd.LoadAd(request, adUnitId);

        PauseGame();

    }
    public void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        PauseGame();
        Debug.Log("Handled");
        // The ad is shown as soon as it loads, so a button press leads straight to playback.
        rewardBasedVideoAd.Show();
 


    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("1");
        ContinueGame();

    }

    public void HandleOnAdOpening(object sender, System.EventArgs args)
    {
        Debug.Log("2");
        PauseGame();

    }

    public void HandleOnAdStarted(object sender, System.EventArgs args)
    {
        Debug.Log("3");
        PauseGame();

    }

    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        Debug.Log("4");
        ContinueGame();
    }

    public void HandleOnAdRewarded(object sender, Reward args)
    {
        Debug.Log("5");

        // timeScale and volume are global, so the ContinueGame call after Video still restores
        // them for the reloaded scene.
        gm.Video();

        ContinueGame();
    }

    public void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {
        Debug.Log("6");
    }


    private void PauseGame()
    {
        Time.timeScale = 0f;
        // Volume 0 mutes all game audio while the ad plays.
        AudioListener.volume = 0f;
    }

    private void ContinueGame()
    {
        Time.timeScale = 1f;
        AudioListener.volume = 1f;
    }
}
