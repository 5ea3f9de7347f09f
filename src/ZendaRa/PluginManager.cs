using System;
using UnityEngine;
using ZendaRa.StrategyGameKit;
using Ads;
using Billing;
using Firebase.Analytics;
using Leaderboard;

namespace ZendaRa
{
    /// <summary>
    /// One door to the platform services: rewarded videos and interstitials, in-app purchases,
    /// analytics and the leaderboard. It also creates and starts the online config.
    /// </summary>
    [DisallowMultipleComponent, AddComponentMenu ("")]
    public class PluginManager : MonoBehaviour
    {
        public static PluginManager Instance;

        /// <summary>
        /// The setting that holds the online config's base url; the appkey is appended to it.
        /// </summary>
        const string OnlineConfigUrlSetting = "ONLINE_CONFIG_URL";
        const string DefaultOnlineConfigUrl = "http://127.0.0.1:8765/onlineconfig/config.php?appkey=";

        void Awake ()
        {
            Instance = this;
        }

        void OnDestroy ()
        {
            Instance = null;
        }

        /// <summary>
        /// The stored config values (or the defaults) apply at once; the server's answer comes
        /// later through the coroutine.
        /// </summary>
        void Start ()
        {
            string appkey = ZendaRaData.Instance.pluginManagerConfig.onlineConfigAppKey;
            OnlineConfig.Instance = new OnlineConfig ();
            OnlineConfig.Instance.appkey = appkey;
            OnlineConfig.Instance.url = OnlineConfigUrl ();
            StartCoroutine (OnlineConfig.Instance.Init (appkey));
        }

        static string OnlineConfigUrl ()
        {
            string url = Environment.GetEnvironmentVariable (OnlineConfigUrlSetting);
            return string.IsNullOrEmpty (url) ? DefaultOnlineConfigUrl : url;
        }

        public void ShowLeaderBoard ()
        {
            LeaderboardService.Show (ZendaRaData.Instance.pluginManagerConfig.leaderBoardKey);
        }

        public void SubmitScore (int score)
        {
            LeaderboardService.SubmitScore (ZendaRaData.Instance.pluginManagerConfig.leaderBoardKey, score);
        }

        /// <summary>
        /// An event with a category, an action, a label and a value, e.g. ("关卡", "过关", day, mission day).
        /// </summary>
        public void LogEvent (string category, string action, string label, int value)
        {
            FirebaseAnalytics.LogEvent (category, action, label);
            FirebaseAnalytics.LogEvent (category, "value", value);
        }

        public void RequestInterstitial (AdsPosition position)
        {
            AdService.RequestInterstitial (position.ToString ());
        }

        /// <summary>
        /// The channel the online config chooses (RewardVideoChanel, 1 = UNITY by default), or NONE
        /// when it names no channel or that channel has no video ready.
        /// </summary>
        public RewardVideoChanel AvailableRewardVideoChanel ()
        {
            int configured = OnlineConfig.Instance != null ? OnlineConfig.Instance.RewardVideoChanel : (int) RewardVideoChanel.UNITY;
            RewardVideoChanel chanel = (RewardVideoChanel) configured;
            if (chanel == RewardVideoChanel.NONE || !AdService.IsRewardedVideoReady (chanel.ToString ())) {
                return RewardVideoChanel.NONE;
            }
            return chanel;
        }

        /// <summary>
        /// Shows a rewarded video on the channel. finishedEvent runs only when the video was watched
        /// to the end, after the profile has counted the ad.
        /// </summary>
        public void ShowRewardAds (Action finishedEvent, RewardVideoChanel chanel)
        {
            if (chanel == RewardVideoChanel.NONE || !AdService.IsRewardedVideoReady (chanel.ToString ())) {
                Debug.Log ("No rewarded video available");
                return;
            }
            AdService.ShowRewardedVideo (chanel.ToString (), finished => {
                if (!finished) {
                    return;
                }
                StrategyGameData.Instance.profile.AdsCount++;
                if (finishedEvent != null) {
                    finishedEvent ();
                }
            });
        }

        /// <summary>
        /// Buys a coin pack. A paid answer adds the pack's coins to the gold.
        /// </summary>
        public void BuyProduct (IapProduct product)
        {
            BillingService.Purchase (product.productId, paid => {
                if (paid) {
                    StrategyGameData.Instance.profile.Gold += product.coinCount;
                }
            });
        }
    }
}
