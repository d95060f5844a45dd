// Stand-in for Google Mobile Ads (GoogleMobileAds.Api). The ad service is not rebuilt: a load
// fills at once, a rewarded video plays to its end, an interstitial closes, a banner shows once
// loaded until hidden; each says on one line what it showed or hid.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class Reward : EventArgs
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            // Prints a line instead of requesting a banner, and raises no loaded or failed event
            // as the real BannerView can.
            Console.WriteLine("Ad: banner shown");
        }

        public void Hide()
        {
            Console.WriteLine("Ad: banner hidden");
        }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;

        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            // The reward and the close both come at once inside Show; the real video plays on its
            // own and can close with no reward.
            loaded = false;
            Console.WriteLine("Ad: rewarded video played to its end");
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            loaded = false;
            Console.WriteLine("Ad: interstitial shown and closed");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
