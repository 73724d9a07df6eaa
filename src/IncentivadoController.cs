/*
 * Keeps one rewarded video ready through the ad SDK's shared RewardBasedVideoAd instance. Start
 * requests the first ad; every ad event logs and calls actualizarEstado, and both a granted reward
 * and a closed ad request the next one. Playback happens only through mostrarVídeoIncentivado,
 * which does nothing until an ad has loaded.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

/// <summary>
/// Loads and shows the rewarded video; the ad object is a shared singleton, so this component's
/// handlers are taken off it before each load and when the component is destroyed.
/// </summary>
public class IncentivadoController : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance of this component refers to the same ad object, the one
    /// cargarIncentivado fetches from RewardBasedVideoAd.Instance.
    /// </summary>
    private static RewardBasedVideoAd rewardBasedVideo;

    // Start is called before the first frame update
    void Start()
    {
        cargarIncentivado();
        actualizarEstado();
    }

    /// <summary>
    /// Takes this component's handlers off before adding them, so after any number of loads each
    /// event runs its handler once.
    /// </summary>
    void cargarIncentivado()
    {
        Debug.Log("aaa: cargarIncentivado();");
        // Must be assigned before quitarManejadores runs, since that method unsubscribes through
        // this field.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        string videoAdUnitId = AdmobController.INCENTIVADO_ANDROID;
        quitarManejadores();
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        AdRequest request = new AdRequest.Builder().Build();
        // The unit id comes from AdmobController.INCENTIVADO_ANDROID, so changing that field
        // changes the rewarded ad requested here.
        rewardBasedVideo.LoadAd(request, videoAdUnitId);
        actualizarEstado();
    }

    void OnDestroy()
    {
        quitarManejadores();
    }

    void quitarManejadores()
    {
        // Removing a handler that was never added has no effect in C#, so this can run on the
        // first load before anything was attached.
        rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening -= HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted -= HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication -= HandleRewardBasedVideoLeftApplication;
    }

    private void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("aaa: HandleRewardBasedVideoLoaded event received");
        actualizarEstado();
    }

    private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("aaa: HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
        actualizarEstado();
    }

    private void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("aaa: HandleRewardBasedVideoOpened event received");
        actualizarEstado();
    }

    private void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        MonoBehaviour.print("aaa: HandleRewardBasedVideoStarted event received");
        actualizarEstado();
    }

    private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("aaa: HandleRewardBasedVideoClosed event received");
        // Starts the next load as soon as the video closes, so another ad can be ready for the
        // next request.
        cargarIncentivado();
        actualizarEstado();
    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // The reward action runs first; args.Type and args.Amount are read only for the log line.
        darRecompensa();
        string type = args.Type;
        double amount = args.Amount;
        MonoBehaviour.print("aaa: HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
        actualizarEstado();
    }

    private void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("aaa: HandleRewardBasedVideoLeftApplication event received");
        actualizarEstado();
    }


    public void actualizarEstado()
    {
        bool isLoaded = rewardBasedVideo.IsLoaded();
    }


    public void darRecompensa()
    {
        cargarIncentivado();
    }

    public void mostrarVídeoIncentivado()
    {
        // Without a loaded ad the call is ignored; no load is started here, so a new ad depends on
        // the close and reward handlers having requested one.
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }
}
