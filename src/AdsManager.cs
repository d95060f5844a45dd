/*
 * Wraps Google Mobile Ads banner, interstitial and rewarded video ads. Init must run first: it
 * initializes the SDK, sets isAdInit, hooks the reward and close events of the shared
 * rewarded-video instance and starts loading all three formats. Until then the request and
 * readiness methods do nothing or report false. For a rewarded showing, two callbacks are stored,
 * the reward event marks isGetBonus, and on close one of the two callbacks runs and another video
 * is requested. Manager.Game.IsRemoveAds suppresses the banner and interstitial but not the
 * rewarded video.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour
{
    private BannerView bannerView;

    private RewardBasedVideoAd rewardBasedVideo;

    private InterstitialAd interstitial;

    private OnAdsVideoIgnoreReward videoRewardIgnoreCallback;
    private OnAdsVideoReward videoRewardCallBack;

    private OnAdsInterstitial interstitialCallBack;

    private bool isAdInit;
    /// <summary>
    /// Set by the reward event during a showing and read when the video closes; cleared on each
    /// show so an earlier reward does not carry over.
    /// </summary>
    private bool isGetBonus;
    public void Awake()
    {
        isAdInit = false;
    }
    public bool IsAdReady()
    {
        // With ads removed, only the rewarded video must be loaded; otherwise the interstitial
        // must also be loaded and the banner created.
        if (rewardBasedVideo.IsLoaded() && (Manager.Game.IsRemoveAds || interstitial.IsLoaded()) && (bannerView != null || Manager.Game.IsRemoveAds))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public void Init()
    {
        MobileAds.Initialize(Common.ADMOB_APP_ID);

        isAdInit = true;

        // Handlers are attached once, here, to the single shared instance, so later loads reuse
        // them.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

        showBannerAd();
        RequestInterstitial();
        RequestRewardBasedVideo();



    }

    private AdRequest createAdRequest()
    {
        // Requests from the simulator and the configured device are marked as test devices and
        // receive test ads.
        return new AdRequest.Builder()
                                .AddTestDevice("SIMULATOR")
                                .AddTestDevice(Common.ADMOB_TEST_DEVICE_ID)  // My test device.
                                .Build();
    }

    public void RemoveAds()
    {
        bannerView.Hide();
    }


    public void showBannerAd()
    {
        if (Manager.Game.IsRemoveAds)
        {
            return;
        }

        // Each call creates a new smart banner at the bottom of the screen and starts loading it.
        bannerView = new BannerView(Common.ADMOB_BANNER_ID, AdSize.SmartBanner, AdPosition.Bottom);

        bannerView.LoadAd(createAdRequest());
    }

    public void RequestRewardBasedVideo()
    {
        if (!isAdInit)
        {
            return;
        }
        Debug.Log("RequestRewardBasedVideo");
        
        rewardBasedVideo.LoadAd(createAdRequest(), Common.ADMOB_VIDEO_ID);
    }

    public bool IsRewardVideoReady()
    {
        if (isAdInit && rewardBasedVideo.IsLoaded())
        {
            return true;
        }
        return false;
    }

    public void ShowRewardVideo(OnAdsVideoReward completeCallBack, OnAdsVideoIgnoreReward ignoreCallBack)
    {
        // When no video is loaded the call is ignored and the callbacks are not stored, so neither
        // of them will fire.
        if (isAdInit && rewardBasedVideo.IsLoaded())
        {
            isGetBonus = false;
            videoRewardCallBack = completeCallBack;
            videoRewardIgnoreCallback = ignoreCallBack;
            rewardBasedVideo.Show();
        }
    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        isGetBonus = true;
        Debug.Log("HandleRewardBasedVideoRewarded");
    }

    public void HandleRewardBasedVideoClosed(
                    object sender, EventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardBasedVideoClosed event received");

        // The next video starts loading before the callback runs, so it can be ready for the
        // following offer.
        RequestRewardBasedVideo();
        if (isGetBonus)
        {
            videoRewardCallBack();
            isGetBonus = false;
        }
        else
        {
            videoRewardIgnoreCallback();
        }

    }


    public void RequestInterstitial()
    {
        if (!isAdInit || Manager.Game.IsRemoveAds)
        {
            return;
        }

        // Each request replaces the previous interstitial object, so a close handler has to be
        // attached again through SetInterstitialClosedCallBack.
        interstitial = new InterstitialAd(Common.ADMOB_INTERSTITIAL);
        interstitial.LoadAd(createAdRequest());
    }

    public void SetInterstitialClosedCallBack(OnAdsInterstitial callBack)
    {
        if (!isAdInit || Manager.Game.IsRemoveAds)
        {
            return;
        }

        interstitial.OnAdClosed += HandleOnAdClosed;
        interstitialCallBack = callBack;
    }


    public bool IsInterstitialReady()
    {
        if (!isAdInit || Manager.Game.IsRemoveAds)
        {
            return false;
        }
        if (interstitial != null)
        {
            if (interstitial.IsLoaded())
            {
                return true;
            }
            return false;
        }
        // A null interstitial means none has been requested yet; one is requested now, and the
        // call still reports not ready.
        RequestInterstitial();
        return false;

    }

    public void ShowInterstitial()
    {
        if (interstitial != null)
        {
            interstitial.Show();
        }
    }

    /// <summary>
    /// Runs the interstitial callback on a load failure too, so waiting code continues as if the ad
    /// had closed.
    /// </summary>
    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
        // Handle the ad failed to load event.
        if (interstitialCallBack != null)
        {
            interstitialCallBack();
        }
    }


    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
        if (interstitialCallBack != null)
        {
            interstitialCallBack();
        }
    }
}

/// <summary>
/// Parameterless callbacks for a completed reward, a skipped reward and a closed interstitial.
/// </summary>
public delegate void OnAdsVideoReward();
public delegate void OnAdsVideoIgnoreReward();
public delegate void OnAdsInterstitial();
