using GoogleMobileAds.Api;
using System;
using UnityEngine;

/// <summary>
/// Static façade over banner and interstitial ads; every member is static, so all scenes share one
/// banner and one interstitial.
/// </summary>
public class AdmobController : MonoBehaviour
{

    public static string INCENTIVADO_ANDROID = "ca-app-pub-3940256099942544/5224354917";
    public static string APPID_ANDROID = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";
    private static string BANNER_ANDROID = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_ID";
    private static string INTER_ANDROID = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_UNIT_ID";

    /// <summary>
    /// Unix seconds of the last interstitial shown; 0 means none yet this session, so the first
    /// call passes the 60-second gap.
    /// </summary>
    private static int tiempo_ultimo_inter = 0;

    public static BannerView bannerView;
    public static InterstitialAd interstitial;
    public static bool cargarbanner = true;

    // Use this for initialization
    void Start () {
        MobileAds.Initialize(APPID_ANDROID);
        RequestInterstitial();
    }

    /// <summary>
    /// Always destroys the previous banner before making a new one, so at most one banner view is
    /// kept in bannerView.
    /// </summary>
    public static void MostrarBanner() {
        ocultarBanner();
        // Set after ocultarBanner, which clears it; the loaded handler hides the banner again if
        // this flag is false by then.
        cargarbanner = true;
        bannerView = new BannerView(BANNER_ANDROID, AdSize.Banner, AdPosition.Bottom);
        // Called when an ad request has successfully loaded.
        bannerView.OnAdLoaded += HandleOnAdLoadedBanner;
        // Called when an ad request failed to load.
        bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoadBanner;
        // Called when an ad is clicked.
        bannerView.OnAdOpening += HandleOnAdOpenedBanner;
        // Called when the user returned from the app after an ad click.
        bannerView.OnAdClosed += HandleOnAdClosedBanner;
        // Called when the ad click caused the user to leave the application.
        bannerView.OnAdLeavingApplication += HandleOnAdLeavingApplicationBanner;
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    /// <summary>
    /// Also called before any banner exists, when bannerView is null; the catch swallows that and
    /// any Destroy failure.
    /// </summary>
    public static void ocultarBanner() {
        cargarbanner = false;
        try
        {
            bannerView.Destroy();
        } catch (Exception e) {
            Debug.Log("aaa: " + e);
        }


    }

    /// <summary>
    /// A fresh InterstitialAd is built each time because a shown one is not reused; the old
    /// handlers stay on the old object.
    /// </summary>
    private static void RequestInterstitial()
    {

        interstitial = new InterstitialAd(INTER_ANDROID);
        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleOnAdLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        // Called when an ad is shown.
        interstitial.OnAdOpening += HandleOnAdOpened;
        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    /// <summary>
    /// Shows at most one interstitial per 60 seconds, e.g. last at 1000, now 1061 shows, now 1050
    /// does nothing. When not loaded, the timestamp is left alone so the next call retries.
    /// </summary>
    public static void cargarInter() {
        int time_now = Time_now();
        if ((time_now - tiempo_ultimo_inter) > 60) {
            if (interstitial.IsLoaded())
            {
                tiempo_ultimo_inter = time_now;
                interstitial.Show();
                // Preloads the next interstitial right after showing so a later call finds one
                // ready.
                RequestInterstitial();
            }
            else
            {
                print("aaa El inter no está cargado");
            }
        }
        
    }

    #region INTERSTITIAL

    public static void HandleOnAdLoaded(object sender, EventArgs args)
    {
    }

    public static void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public static void HandleOnAdOpened(object sender, EventArgs args)
    {
    }

    public static void HandleOnAdClosed(object sender, EventArgs args)
    {
    }

    public static void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
    }

    #endregion


    #region BANNER

    /// <summary>
    /// A load can finish after ocultarBanner ran; destroying it here keeps a late banner from
    /// appearing on a screen that hid it.
    /// </summary>
    public static void HandleOnAdLoadedBanner(object sender, EventArgs args)
    {
        if (!cargarbanner) {
            ocultarBanner();
        }
    }

    public static void HandleOnAdFailedToLoadBanner(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public static void HandleOnAdOpenedBanner(object sender, EventArgs args)
    {
    }

    public static void HandleOnAdClosedBanner(object sender, EventArgs args)
    {
    }

    public static void HandleOnAdLeavingApplicationBanner(object sender, EventArgs args)
    {
    }

    #endregion

    /// <summary>
    /// Seconds since the Unix epoch as int; fits until 2038.
    /// </summary>
    public static int Time_now()
    {
        DateTime epochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        int myTime = (int)(DateTime.UtcNow - epochStart).TotalSeconds;
        print("aaa Tiempo desde ultimo inter: " + (myTime - tiempo_ultimo_inter));
        return myTime;
    }

}
