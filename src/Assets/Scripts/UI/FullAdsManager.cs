/*
 * Singleton kept by the first instance that wakes; ShowFullAds only calls Ads.ShowInterstitial.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class FullAdsManager : MonoBehaviour
{
    public static FullAdsManager instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ShowFullAds()
    {
        Ads.ShowInterstitial();
    }
}
