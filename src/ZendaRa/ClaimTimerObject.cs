/*
 * Tracks a periodic claimable reward in PlayerPrefs under keys built from slotName: the last claim
 * time and a count of claims. Init must run first, since it builds the keys and seeds the time
 * stamp. Refresh then recomputes IsReady and ContinuePeriods, Claim writes new values, and
 * GetTimeToClaim reports the remaining seconds.
 */
using UnityEngine;

namespace ZendaRa {
	/// <summary>
	/// 这是一个道具类型的功能项
	/// </summary>
	[System.Serializable]
	public class ClaimTimerObject {

		private static int SecondsOfDay = 86400;//一天86400秒
		
		public ClaimTimerType timerType;
		public string slotName;
		/// <summary>
		/// Seconds that must pass after the stored time stamp before IsReady turns true.
		/// </summary>
		public int period;
		public bool startAvailable = false;

		private string keyTimeStamp;
		private string keyContinuePeriods;//记录连续活动次数
		private bool isReady;
		private int continuePeriods;
		
		public bool IsReady {
			get {
				return isReady;
			}
		}

		/// <summary>
		/// Gets the continue periods.
		/// 活动连续次数，配合活动时长，计算一个连续活动的长度
		/// </summary>
		/// <value>The continue periods.</value>
		public int ContinuePeriods {
			get {
				return continuePeriods;
			}
		}

		public void Init()
		{
			keyTimeStamp = slotName + "_time_stamp";
			keyContinuePeriods = slotName + "_continue_periods";
			
			int curTimeStamp = TimeManager.Instance.TimeStamp;
			
			if (!PlayerPrefs.HasKey(keyTimeStamp)) {
				//有两种情况
				//1 startAvailable == true 的时候，代表可以马上领取道具，所以要将记录设置为当前之前的一个周期
				//2 startAvailable == false 的时候，代表进度清零（刚下载游戏的时候）需要设置转台
				int initialTimeStamp;
				if(startAvailable){
					// Backdating by one period makes the first Refresh find timespan equal to
					// period, so the reward is ready at once.
					initialTimeStamp=curTimeStamp-period;
				}else{
					initialTimeStamp=curTimeStamp;
				}
					
				PlayerPrefs.SetInt(keyTimeStamp, initialTimeStamp);
			}
			
			if (PlayerPrefs.HasKey(keyContinuePeriods)){
				continuePeriods = PlayerPrefs.GetInt(keyContinuePeriods);
			}else {
				// -1 marks no claim yet; Claim stores continuePeriods + 1, so the first claim
				// saves 0.
				continuePeriods = -1;
			}
		}

		/// <summary>
		/// 刷新时间
		/// </summary>
		public void Refresh () {
			
			int curTimeStamp = TimeManager.Instance.TimeStamp;
			
			int lastTimeStamp = PlayerPrefs.GetInt(keyTimeStamp);
			int timespan = curTimeStamp - lastTimeStamp;
			
			if (timespan >= period) {
				isReady = true;
			} else {
				isReady = false;
			}
			
			if (PlayerPrefs.HasKey(keyContinuePeriods)){
				continuePeriods = PlayerPrefs.GetInt(keyContinuePeriods);
			}else {
				continuePeriods = -1;
			}
		}

		public void Claim () {
			PlayerPrefs.SetInt(keyTimeStamp, TimeManager.Instance.TimeStamp);
			// Only PlayerPrefs change here; isReady and continuePeriods stay stale until Refresh
			// reloads them.
			PlayerPrefs.SetInt(keyContinuePeriods, continuePeriods + 1);
		}
		
		/// <summary>
		/// Gets the time to claim
		/// 此对象需要经过多长时间才可以领取奖励，单位是秒
		/// </summary>
		/// <returns>The time to claim.</returns>
		public int GetTimeToClaim()
		{
			int curTimeStamp = TimeManager.Instance.TimeStamp;
			int lastTimeStamp = PlayerPrefs.GetInt(keyTimeStamp);
			int timespan = curTimeStamp - lastTimeStamp;
			
			// Example: period 3600, last stamp 1000 and now 2800 give 1800; once timespan exceeds
			// period the result clamps to 0.
			int ret = period - timespan;
			return ret > 0 ? ret : 0;
		}
	}
}
