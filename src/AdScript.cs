using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Shows the banner ad of the ad unit set in the Inspector.
/// </summary>
public class AdScript : MonoBehaviour
{
    static AdScript instance;
    public string adUnitId;
    private BannerView bannerView;

    public static AdScript Instance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public void showBannerAd()
    {
        bannerView = new BannerView(adUnitId);
        bannerView.OnAdFailedToLoad += (sender, args) =>
        {
            Debug.Log("Banner ad failed to load: " + args.Message);
        };
        bannerView.LoadAd(new AdRequest());
    }
}
