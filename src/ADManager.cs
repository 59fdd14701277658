/*
 * Wraps the mobile ads SDK for the game: Start initializes the SDK and loads a bottom banner, and
 * GameManagerrs asks for a rewarded ad and an interstitial each time a round starts. Ad events are
 * routed back to GameManagerrs: a closed interstitial, or one not loaded when asked for, starts
 * the round through ActiveGameS, while a rewarded ad that closes or fails to show calls
 * AdCompleted or AdFailed. Show calls use the ad objects that the matching Request call creates,
 * so the Request call must run first.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
public class ADManager : MonoBehaviour
{
    public string Banner_APP_ID = "ca-app-pub-3940256099942544/6300978111";
    public string Intersitial_APP_ID = "ca-app-pub-3940256099942544/1033173712";

    public string APP_ID = "ca-app-pub-0000000000000000~0000000000";

    public string Reward_APP_ID = "ca-app-pub-3940256099942544/5224354917";

    InterstitialAd interstitial;
    BannerView bannerView;

    RewardedAd rewardedAd;
    public GameManagerrs gameManagerrs;
    void Start()
    {
        MobileAds.Initialize(APP_ID);
        RequestBanner();



    }
    public void RequestBanner()
    {
        bannerView = new BannerView(Banner_APP_ID, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }
    public void RequestInterstitial()
    {
        // The previous interstitial is destroyed before a new one replaces it, so repeated rounds
        // keep only one live instance.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(Intersitial_APP_ID);
        interstitial.OnAdClosed += HandleOnAdClosed;
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }
    public void RequestReward()
    {
        rewardedAd = new RewardedAd(Reward_APP_ID);
        rewardedAd.OnAdFailedToShow += HandleRewardedAdFailedToShow;

        rewardedAd.OnAdClosed += HandleRewardedAdClosed;
        AdRequest request = new AdRequest.Builder().Build();
        rewardedAd.LoadAd(request);
    }
    public void ShowReward()
    {
        // Random.Range with int bounds excludes the upper bound, so this is 0 or 1 and the
        // rewarded ad shows on about half the calls; otherwise nothing happens and neither
        // AdCompleted nor AdFailed is called.
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            if (rewardedAd.IsLoaded())
            {
                rewardedAd.Show();
            }
        }

    }
    public void ShowInterstitial()
    {
        // When no interstitial is loaded the game continues at once, so the round start does not
        // wait on an ad.
        if (interstitial.IsLoaded())

        {
            interstitial.Show();
        }
        else
        {
            gameManagerrs.ActiveGameS();
        }
    }
    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        gameManagerrs.ActiveGameS();
    }
    public void HandleRewardedAdFailedToShow(object sender, AdErrorEventArgs args)
    {
        gameManagerrs.AdFailed();
    }
    public void HandleRewardedAdClosed(object sender, EventArgs args)
    {
        gameManagerrs.AdCompleted();
    }
}
