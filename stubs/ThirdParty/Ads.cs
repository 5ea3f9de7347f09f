// Stand-in for the ad networks' SDKs (Unity Ads, AdMob, Chartboost): a rewarded video is always
// available and reports that it was watched to the end; interstitial requests are printed.
using System;
using UnityEngine;

namespace Ads
{
    public static class AdService
    {
        public static bool IsRewardedVideoReady(string network)
        {
            return true;
        }

        /// <summary>Shows a rewarded video; onClosed is told whether it was watched to the end.</summary>
        public static void ShowRewardedVideo(string network, Action<bool> onClosed)
        {
            Debug.Log("[ads] rewarded video (" + network + ") finished");
            if (onClosed != null)
            {
                onClosed(true);
            }
        }

        public static void RequestInterstitial(string placement)
        {
            Debug.Log("[ads] interstitial requested (" + placement + ")");
        }
    }
}
