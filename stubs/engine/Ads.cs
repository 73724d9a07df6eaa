// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): no ad network is reached. A load
// finishes one second later (loaded, then OnAdLoaded); Show raises opening (started and rewarded for
// the video) and closed, in that order, and clears loaded. Each ad shown or destroyed prints a line.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Initialize does nothing here; the real plugin starts the Mobile Ads SDK.
        /// </summary>
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class Reward : EventArgs
    {
        public string Type { get; } = "reward";
        public double Amount { get; } = 1;
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; }
    }

    public abstract class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        /// <summary>
        /// Nothing in this stub raises OnAdFailedToLoad, so every load succeeds, while the real
        /// plugin raises it when an ad fails to load.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        protected bool loaded;

        protected void Load(string shownWhenLoaded) => Engine.Later(1f, () =>
        {
            loaded = true;
            if (shownWhenLoaded != null) Console.WriteLine("ad: " + shownWhenLoaded + " shown");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        });

        protected void Show(string kind, Action whileOpen)
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("ad: " + kind + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            whileOpen?.Invoke();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
        public void LoadAd(AdRequest request) => Load("banner");

        public void Destroy()
        {
            loaded = false;
            Console.WriteLine("ad: banner destroyed");
        }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => Load(null);
        public bool IsLoaded() => loaded;
        public void Show() => Show("interstitial", null);
    }

    public class RewardBasedVideoAd : Ad
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public void LoadAd(AdRequest request, string adUnitId) => Load(null);
        public bool IsLoaded() => loaded;

        public void Show() => Show("rewarded video", () =>
        {
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
        });
    }
}
