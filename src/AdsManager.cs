using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Advertisements;
using ChartboostSDK;

public class AdsManager : MonoBehaviour
{
    [SerializeField]
    private string androidGameId="YOUR_ANDROID_GAME_ID";
    [SerializeField]
    private string iosGameId="YOUR_IOS_GAME_ID";

    public bool forceDisableAds;
    private string gameId;

    private float lastAdShownAt;
    private int fails;

    private UnityAction completeCallback, failedCallback;
    private VideoPlayFailReason failedReason;
    public VideoPlayFailReason FailedReason { get { return failedReason; } }

    static string rewardedZone = "rewardedVideo";
    static string videoZone = "video";

    private WaitForSeconds waitForInitialization = new WaitForSeconds(5);

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start ()
    {
#if UNITY_ANDROID
        gameId = androidGameId;
#elif UNITY_IOS
        gameId=iosGameId;
#elif UNITY_EDITOR
        gameId = androidGameId;
#endif

        if (string.IsNullOrEmpty(gameId))
        {
            Debug.LogError("Failed to initialize Unity Ads. Game ID is null or empty.");
        }
        else if (!Advertisement.isSupported)
        {
            Debug.LogWarning("Unable to initialize Unity Ads. Platform not supported.");
        }
        else
        {
            if (!Advertisement.isInitialized)
                Advertisement.Initialize(gameId);
            else
            {
                Debug.Log("Unity Ads is already initialized.");
            }
        }

        Chartboost.setAutoCacheAds(true);

    }

    public static bool HasInternetConnection()
    {
        bool returnValue = true;
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            returnValue = false;
        }
        return returnValue;
    }

    void OnEnable()
    {
        Chartboost.didCloseInterstitial += DidCloseStaticInterstitial;
    }

    void OnDisable()
    {
        Chartboost.didCloseInterstitial -= DidCloseStaticInterstitial;
    }

    public void ShowStaticInterstitial()
    {
        if (!Chartboost.hasInterstitial(CBLocation.HomeScreen))
            Chartboost.cacheInterstitial(CBLocation.HomeScreen);
       
        fails++;
        if ((Time.realtimeSinceStartup - lastAdShownAt > 300f)
            || (Time.realtimeSinceStartup - lastAdShownAt > 180f && fails >= 3)
            || fails > 5)
        {
            if (Chartboost.hasInterstitial(CBLocation.HomeScreen))
            {
                Chartboost.showInterstitial(CBLocation.HomeScreen);
            }
        }
    }

    void DidCloseStaticInterstitial(CBLocation location)
    {
        fails = 0;
        lastAdShownAt = Time.realtimeSinceStartup;
    }

    public void TryShowingAd(AdType adType, UnityAction _callbackComplete, UnityAction _callbackFailed, ref VideoPlayFailReason _failedReason)
    {
        if (!Advertisement.isInitialized)
        {
            if (!HasInternetConnection())
            {
                failedReason = _failedReason = VideoPlayFailReason.noInternet;
                _callbackFailed.Invoke();
            }
            else
            {
                failedReason = _failedReason = VideoPlayFailReason.notInitialized;
                _callbackFailed.Invoke();
            }
            Advertisement.Initialize(gameId);
            Debug.Log("NOT INITIALIZED : TRY INITIALIZE AGAIN");
            return;
        }

        Debug.Log("IS INITIALIZED");
        completeCallback = _callbackComplete;
        failedCallback = _callbackFailed;
        failedReason = _failedReason;

        switch (adType)
        {
            case AdType.rewardedVideo:
                ShowAd(rewardedZone);
                break;
            case AdType.normalVIdeo:
                ShowAd(videoZone);
                break;
            case AdType.staticInterstitial:
                Debug.Log("STATIC INTERSTITIALS ARE NOT IMPLEMENTED");
                break;
        }
    }

    public void ShowAd(string zone)
    {
         if (forceDisableAds == false)
        {
            if (string.Equals(zone, string.Empty))
                zone = null;

            ShowOptions options = new ShowOptions();
            options.resultCallback = AdCallbackhandler;

            if (Advertisement.IsReady(zone))
            {
                Advertisement.Show(zone, options);
            }
            else
            {
                failedReason = VideoPlayFailReason.noVideoLoaded;
                failedCallback.Invoke();
            }
        }
        else
        {
            Debug.LogWarning("ADVERTISMENT CURRENTLY DISABLED!");
        }
    }

    private void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                completeCallback.Invoke();
                break;
            case ShowResult.Skipped:
                failedReason = VideoPlayFailReason.videoSkipped;
                failedCallback.Invoke();
                break;
            case ShowResult.Failed:
                failedReason = VideoPlayFailReason.videoFailed;
                failedCallback.Invoke();
                break;
        }
    }
}
