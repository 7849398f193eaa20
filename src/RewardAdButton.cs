using UnityEngine;
using TMPro;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class RewardAdButton : MonoBehaviour
{
    public UpdateCoins coins;
    private RewardBasedVideoAd rewardBasedVideo;
    public AudioMixer audioMixer;
    public TextMeshProUGUI adLabel;
    public TextMeshProUGUI coinsLabel;
    public GameObject adButton;
    private int amountToIssue;
    private AudioManager audioManager;
    private GameManager gameManager;
    public GameObject gameOverMenu;
    private bool reAdLoaded;

    private void Awake()
    {
        gameOverMenu.SetActive(false);
        GameObject tmp = GameObject.FindGameObjectWithTag("AudioManager");
        audioManager = tmp.GetComponent<AudioManager>();
        gameManager = tmp.GetComponent<GameManager>();
        if (gameManager.supporter || StaticVariables.earlySupporter)
        {
            Destroy(this.gameObject);
        }
#if UNITY_ANDROID
        MobileAds.Initialize("ca-app-pub-0000000000000000~0000000000");
#elif UNITY_IOS || UNITY_IPHONE
        MobileAds.Initialize("ca-app-pub-0000000000000000~0000000000");
#else
        MobileAds.Initialize("ca-app-pub-0000000000000000~0000000000");
#endif
    }
    // Use this for initialization
    public void Start()
    {
        if (this.rewardBasedVideo != null)
        {
            return;
        }

        // Get singleton reward based video ad reference.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;
        // Called when an ad request has successfully loaded.
        this.rewardBasedVideo.OnAdLoaded += this.HandleOnAdLoaded;
        // Called when an ad request failed to load.
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
        // Called when an ad is shown.
        this.rewardBasedVideo.OnAdOpening += this.HandleOnAdOpening;
        // Called when the ad starts to play.
        this.rewardBasedVideo.OnAdStarted += this.HandleOnAdStarted;
        // Called when the user should be rewarded for watching a video.
        this.rewardBasedVideo.OnAdRewarded += this.HandleOnAdRewarded;
        // Called when the ad is closed.
        this.rewardBasedVideo.OnAdClosed += this.HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        this.rewardBasedVideo.OnAdLeavingApplication += this.HandleOnAdLeavingApplication;
        //Load the ad for use
        this.loadAd();
    }
    // The ad is a singleton that outlives this scene, so its handlers are removed with the button.
    private void OnDestroy()
    {
        if (this.rewardBasedVideo == null)
        {
            return;
        }
        this.rewardBasedVideo.OnAdLoaded -= this.HandleOnAdLoaded;
        this.rewardBasedVideo.OnAdFailedToLoad -= this.HandleOnAdFailedToLoad;
        this.rewardBasedVideo.OnAdOpening -= this.HandleOnAdOpening;
        this.rewardBasedVideo.OnAdStarted -= this.HandleOnAdStarted;
        this.rewardBasedVideo.OnAdRewarded -= this.HandleOnAdRewarded;
        this.rewardBasedVideo.OnAdClosed -= this.HandleOnAdClosed;
        this.rewardBasedVideo.OnAdLeavingApplication -= this.HandleOnAdLeavingApplication;
    }
    private void LateUpdate()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            adLabel.text = "Get A Bonus 20%";
            gameObject.GetComponent<Button>().interactable = true;
        }
    }
    public void showAd()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            amountToIssue = Mathf.RoundToInt(coins.coinsEarned * 0.2f);
            rewardBasedVideo.Show();
            return;
        }
        loadAd();
    }
    private void loadAd()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            return;
        }
        reAdLoaded = false;
        adLabel.text = "Loading Bonus...";
        gameObject.GetComponent<Button>().interactable = false;
#if UNITY_ANDROID
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";
#elif UNITY_IOS
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";
#elif UNITY_IPHONE
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";
#else
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";
#endif

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the rewarded video ad with the request.
        this.rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public bool isAdLoaded()
    {
        return this.rewardBasedVideo.IsLoaded();
    }

    public void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        reAdLoaded = true;
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        loadAd();
    }

    public void HandleOnAdOpening(object sender, System.EventArgs args)
    {
        Time.timeScale = 0;
    }

    public void HandleOnAdStarted(object sender, System.EventArgs args)
    {
        audioMixer.SetFloat("EFVolume", -80);
        audioMixer.SetFloat("BGMVolume", -80);
    }

    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        Time.timeScale = 1;
        audioManager.setBGMVolume(audioManager.BGMVolume);
        audioManager.setEfVolume(audioManager.EfVolume);
        loadAd();
    }

    public void HandleOnAdRewarded(object sender, Reward args)
    {
        Time.timeScale = 1;
        if(amountToIssue == 0)
        {
            return;
        }
        int before = coins.coinsEarned;
        coins.addCoins(amountToIssue, true);
        coinsLabel.SetText("Coins Earned:\t" + string.Format("{0:N0} + {1:N0}", before, amountToIssue));
        amountToIssue = 0;
        adButton.SetActive(false);
    }

    public void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {
    }
}
