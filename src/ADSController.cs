using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Readies an interstitial ad when a run starts and shows one when asked.
/// </summary>
public class ADSController : MonoBehaviour
{
    public void RequestInterstitial()
    {
        Advertisement.Initialize(Keys.ADS_GAME_ID);
    }

    public void ShowInterstitial()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }
}
