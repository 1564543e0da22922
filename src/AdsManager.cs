/*
 * Wraps the ad SDK: Awake starts it and prefetches a video ad. The public methods show an
 * interstitial, a video ad or a top banner, and hide the banner.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    private void Awake()
    {
        Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
        Heyzap.HZVideoAd.Fetch();
    }

    // Update is called once per frame
    void Update()
    {
    
    }

    public void ShowInterstitialAd()
    {
        Heyzap.HZInterstitialAd.Show();
    }

    public void ShowVideoAd()
    {
        // When no video has loaded yet, an interstitial is shown instead, so the call still
        // displays an ad.
        if (Heyzap.HZVideoAd.IsAvailable())
        {
            Heyzap.HZVideoAd.Show();
        }
        else
        {
            Heyzap.HZInterstitialAd.Show();
        }
    }

    public void StartBanner()
    {
        Heyzap.HZBannerShowOptions showOptions = new Heyzap.HZBannerShowOptions();
        showOptions.Position = Heyzap.HZBannerShowOptions.POSITION_TOP;
        Heyzap.HZBannerAd.ShowWithOptions(showOptions);
    }

    public void HideBanner()
    {
        Heyzap.HZBannerAd.Hide();
    }
}
