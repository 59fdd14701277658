// Stand-in for Google's Mobile Ads plugin (GoogleMobileAds.Api), not the plugin: there is no
// network. An ad loads at once unless MobileAds.NoFill is set; showing one prints it and closes
// it at once, as a player does; a rewarded ad fails to show instead while MobileAds.ShowFails is set.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static bool NoFill, ShowFails;
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new();
    }

    public enum AdPosition { Bottom }

    public class AdErrorEventArgs : EventArgs { }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }

        public void LoadAd(AdRequest request)
        {
            if (!MobileAds.NoFill) Engine.Say("Banner", "shown");
        }
    }

    public class InterstitialAd
    {
        protected bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => loaded = !MobileAds.NoFill;
        public bool IsLoaded() => loaded;
        public void Destroy() => loaded = false;

        public virtual void Show()
        {
            loaded = false;
            Engine.Say(GetType().Name, "shown");
            Engine.Say(GetType().Name, "closed");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardedAd : InterstitialAd
    {
        public event EventHandler<AdErrorEventArgs> OnAdFailedToShow;

        public RewardedAd(string adUnitId) : base(adUnitId) { }

        public override void Show()
        {
            if (!MobileAds.ShowFails)
            {
                base.Show();
                return;
            }
            loaded = false;
            Engine.Say("RewardedAd", "failed to show");
            OnAdFailedToShow?.Invoke(this, new AdErrorEventArgs());
        }
    }
}
