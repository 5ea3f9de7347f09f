/*
 * Drives a reward-ad button and its progress display for one ZendaRaObject. Init stores the object
 * and callback, redraws the progress, and rebinds the button so each click asks PluginManager for
 * a Unity reward video. When the ad finishes, its callback refreshes the display, calls the
 * OnAdsFinished hook, then calls the stored callback. Progress counts either the object's own
 * AdsFinished or, when ads accumulate, the profile's AdsCount.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
namespace ZendaRa
{
	public class ButtonAdsProgress : MonoBehaviour {
		public Image progressBar;
		public Text progressText;
		
		private ZendaRaObject zendaRaObject;
		private Action adsFinishedEvent;

		void OnEnable () {
			Refresh();
		}	
		
		void OnDisable () {
		}
		
		/// <summary>
		/// Does nothing until Init has supplied the object, so the OnEnable call that comes before
		/// Init has no effect; example: 2 finished of adsNeed 5 gives fill 0.4 and the text "2/5".
		/// </summary>
		public virtual void Refresh() {
			if (zendaRaObject == null) {
				return;
			}
			
			int adsFinishedCount = 0;
			if (zendaRaObject.adsNotAccumulate) {//if not accumulate, show per times
				adsFinishedCount = zendaRaObject.AdsFinished;
				
				if (progressBar != null) {
					progressBar.fillAmount = (float)adsFinishedCount/(float)zendaRaObject.adsNeed;
				}
				if (progressText != null) {
					progressText.text = adsFinishedCount + "/" + (float)zendaRaObject.adsNeed;
				}
				
			} else {
				// Accumulated: every finished ad of the game, as the profile counts them.
				adsFinishedCount = StrategyGameKit.StrategyGameData.Instance.profile.AdsCount;
				if (progressBar != null) {
					progressBar.fillAmount = (float)adsFinishedCount/(float)zendaRaObject.adsNeed;
				}
				if (progressText != null) {
					progressText.text = adsFinishedCount + "/" + (float)zendaRaObject.adsNeed;
				}
			}

		}
		
		public virtual void OnAdsFinished() {
			
		}
		
		public virtual void Init(ZendaRaObject zendaRaObject, Action finishedEvent) 
		{
			this.zendaRaObject = zendaRaObject;
			this.adsFinishedEvent = finishedEvent;

			Button button = this.GetComponent<Button>();
			if (button == null) {
				Debug.LogError("Ads Button 为空");
				return;
			}
			this.Refresh();
			// Clearing earlier listeners keeps repeated Init calls from stacking several ad
			// requests on one click.
			button.onClick.RemoveAllListeners();

			if (zendaRaObject.adsNotAccumulate) {
				// 每次都对玩家发放奖励的视频
				button.onClick.AddListener(() => {
					PluginManager.Instance.ShowRewardAds(()=>{
						zendaRaObject.AdsFinished++;
						Refresh();
						OnAdsFinished();
						if(adsFinishedEvent != null){
							AudioManager.Instance.PlayTone(ToneType.UI_Click);
							adsFinishedEvent.Invoke();
						}

					}, RewardVideoChanel.UNITY);
				});

				
			} else {
				// 积累后发放奖励
				button.onClick.AddListener(() => {
					
					// No counter is incremented here; the displayed count comes from the profile's
					// AdsCount.
					PluginManager.Instance.ShowRewardAds(()=>{
						Refresh();
						OnAdsFinished();
						
						if (adsFinishedEvent != null) {
							adsFinishedEvent.Invoke();
						}
					}, RewardVideoChanel.UNITY);


				});

			}
			
		}
	}
}
