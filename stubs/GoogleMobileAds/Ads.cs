// Stand-in for the Google Mobile Ads plug-in, whose ad network can't be reached here: a banner
// never loads, and its failure event says why.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class BannerView
    {
        readonly string adUnitId;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad network for " + adUnitId });
        }
    }

    public class CustomNativeTemplateAd
    {
    }
}
