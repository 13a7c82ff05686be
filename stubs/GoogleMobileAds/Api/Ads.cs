// The GoogleMobileAds stand-in (an ad service is not rebuilt): no ad is fetched or shown. Loading
// succeeds at once and raises OnAdLoaded; showing an interstitial raises OnAdClosed, as a user closing it.
// After Destroy nothing is raised.
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>What an ad request asks for.</summary>
    public class AdRequest
    {
        private AdRequest()
        {
        }

        /// <summary>Makes requests.</summary>
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    /// <summary>Size of a banner.</summary>
    public class AdSize
    {
        /// <summary>As wide as the screen.</summary>
        public static readonly AdSize SmartBanner = new AdSize();

        private AdSize()
        {
        }
    }

    /// <summary>Where a banner sits on the screen.</summary>
    public enum AdPosition
    {
        Bottom
    }

    /// <summary>Why an ad failed to load.</summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    /// <summary>A banner ad.</summary>
    public class BannerView
    {
        private bool destroyed;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        /// <summary>Raised when an ad has loaded.</summary>
        public event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>Loads an ad: raises OnAdLoaded at once.</summary>
        public void LoadAd(AdRequest request)
        {
            if (destroyed) return;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
        }

        public void Hide()
        {
        }

        /// <summary>Drops the banner; it raises no more events.</summary>
        public void Destroy()
        {
            destroyed = true;
            OnAdLoaded = null;
        }
    }

    /// <summary>A full-screen ad, shown once.</summary>
    public class InterstitialAd
    {
        private bool loaded;
        private bool destroyed;

        public InterstitialAd(string adUnitId)
        {
        }

        /// <summary>Raised when an ad has loaded.</summary>
        public event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>Raised when loading failed (never here).</summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>Raised when the user closed the shown ad.</summary>
        public event EventHandler<EventArgs> OnAdClosed;

        /// <summary>Loads an ad: it is loaded at once and OnAdLoaded is raised.</summary>
        public void LoadAd(AdRequest request)
        {
            if (destroyed) return;
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Whether an ad is loaded and not shown yet.</summary>
        public bool IsLoaded()
        {
            return loaded && !destroyed;
        }

        /// <summary>Shows the loaded ad; the user closes it at once, raising OnAdClosed. An ad shows once.</summary>
        public void Show()
        {
            if (!IsLoaded()) return;
            loaded = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Drops the ad; it raises no more events.</summary>
        public void Destroy()
        {
            destroyed = true;
            loaded = false;
            OnAdLoaded = null;
            OnAdFailedToLoad = null;
            OnAdClosed = null;
        }
    }
}
