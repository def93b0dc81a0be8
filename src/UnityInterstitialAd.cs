using UnityEngine.Advertisements;

/// <summary>
/// Shows the interstitial ad between levels when the ad service has one ready.
/// </summary>
public class UnityInterstitialAd
{
    public static readonly UnityInterstitialAd Singleton = new UnityInterstitialAd();

    public void ShowAd()
    {
        if (Advertisement.IsReady())
            Advertisement.Show();
    }
}
