// Stand-in for the Google Mobile Ads plug-in: an ad service that can't be had here; prints instead of showing ads.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    /// <summary>A full-screen ad: LoadAd marks it loaded; Show prints a line and uses the load up.</summary>
    public class InterstitialAd
    {
        readonly string mAdUnitId;
        bool mLoaded;

        public InterstitialAd(string adUnitId)
        {
            mAdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            mLoaded = true;
        }

        public bool IsLoaded()
        {
            return mLoaded;
        }

        public void Show()
        {
            if (!mLoaded)
            {
                UnityEngine.Debug.Log("[ad] interstitial not loaded");
                return;
            }
            UnityEngine.Debug.Log("[ad] interstitial shown");
            mLoaded = false;
        }

        /// <summary>Releases the ad; the plug-in asks for it before the reference is dropped.</summary>
        public void Destroy()
        {
            mLoaded = false;
            UnityEngine.Debug.Log("[ad] interstitial destroyed");
        }
    }
}
