/*
 * Turns a button into a rewarded-video button. Init labels it according to whether any
 * reward-video channel is available, then wires the click to show an ad on that channel and run
 * successEvent from the completion callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;


namespace ZendaRa {
    /// <summary>
    /// 按钮看广告
    /// </summary>
    public class ButtonWatchAds : MonoBehaviour {
        private string adsAvailableKey = string.Empty;
        private const string adsUnAvailableKey = "46";
        public Button button;
        public Text buttonText;
        /// <summary>
        /// 按钮逻辑初始化
        /// </summary>
        /// <param name="ltlocalizationKey">文本显示的key</param>
        /// <param name="successEvent">警告：必须传成功播放视频后的逻辑，因为内部逻辑仅已播放完毕的后续逻辑，实在不传视频还是会播放，流程正常但不会增加收益</param>
        public void Init(string ltlocalizationKey, Action successEvent) {
            adsAvailableKey = ltlocalizationKey;

            // The channel is looked up once and captured by the click handler, so changes in
            // availability are only seen when Init runs again.
            RewardVideoChanel rvc = PluginManager.Instance.AvailableRewardVideoChanel();
            if (rvc == RewardVideoChanel.NONE)
                buttonText.text = LTLocalization.GetText(adsUnAvailableKey);
            else
                buttonText.text = LTLocalization.GetText(adsAvailableKey);

            // The listener goes on the Button of this object, not on the button field.
            Button btn = GetComponent<Button>();
            if (btn == null) {
                Debug.LogError("Ads Button 为空");
                return;
            }
            btn.onClick.RemoveAllListeners();

            btn.onClick.AddListener(delegate () {
                PluginManager.Instance.ShowRewardAds((delegate () {
                    if (successEvent != null) {
                        successEvent();
                    }
                }), rvc) ;
            });
        }
    }
}
