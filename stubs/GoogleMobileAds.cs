// Stand-in for the Google Mobile Ads SDK: a rewarded video that loads on the next frame and, when
// shown, raises its events with the Reward set here. No ad is fetched or shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class BannerView
    {
    }

    public class InterstitialAd
    {
    }

    public class RewardBasedVideoAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        /// <summary>What a watched video rewards; a test sets it.</summary>
        public Reward Reward = new Reward();
        bool loaded;

#pragma warning disable CS0067 // subscribed by the game; this stand-in never fails or leaves the app
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        /// <summary>
        /// Marks the ad loaded a frame later whatever request and unit ID are given, and never
        /// fails, unlike the real SDK, which fetches an ad.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            PlayerLoop.NextFrame(() =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Raises opening, started, rewarded and closed at once, with no video played in between.
        /// </summary>
        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, Reward);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
