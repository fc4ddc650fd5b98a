// Stand-in for the Google Mobile Ads plug-in, not the plug-in: it reaches no ad network. A banner
// only knows whether it shows; a rewarded video "plays" by firing its events on later frames.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api;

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
        public AdRequest Build() => new AdRequest();
    }
}

public class AdSize
{
    public static readonly AdSize Banner = new AdSize();
}

public enum AdPosition { Bottom }

public class BannerView
{
    public bool showing;

    public BannerView(string adUnitId, AdSize adSize, AdPosition position)
    {
    }

    public void LoadAd(AdRequest request) => showing = true;
    public void Destroy() => showing = false;
}

public class AdFailedToLoadEventArgs : EventArgs
{
}

public class Reward : EventArgs
{
}

public class RewardBasedVideoAd
{
    /// <summary>
    /// The SDK keeps one shared rewarded video for the life of the app.
    /// </summary>
    public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
    public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
    public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
    public event EventHandler<Reward> OnAdRewarded;
    bool loaded;

    public void LoadAd(AdRequest request, string adUnitId) => Later(() =>
    {
        loaded = true;
        OnAdLoaded?.Invoke(this, EventArgs.Empty);
    });

    /// <summary>
    /// Plays the loaded video once; with nothing loaded it does nothing.
    /// </summary>
    public void Show()
    {
        if (!loaded)
            return;
        loaded = false;
        Later(() => OnAdOpening?.Invoke(this, EventArgs.Empty),
            () => OnAdStarted?.Invoke(this, EventArgs.Empty),
            () => OnAdRewarded?.Invoke(this, new Reward()),
            () => OnAdClosed?.Invoke(this, EventArgs.Empty));
    }

    /// <summary>
    /// Each event on a frame of its own.
    /// </summary>
    void Later(params Action[] events)
    {
        if (events.Length > 0)
            Engine.later.Add(() =>
            {
                events[0]();
                Later(events[1..]);
            });
    }
}
