/*
 * Scene singleton that looks up ClaimTimerObjects by type from ZendaRaData's claimTimerArray,
 * building its dictionary lazily on the first GetClaimTimer call.
 */
using UnityEngine;
using System.Collections.Generic;
namespace ZendaRa
{
	[DisallowMultipleComponent]
	[AddComponentMenu("")]
	public class ClaimTimerHelper : MonoBehaviour {

		public static ClaimTimerHelper Instance;
		private Dictionary<ClaimTimerType, ClaimTimerObject> timerDic;

		private bool isInit;
		
		void Awake()
		{
			Instance = this;
		}

		void OnDestroy()
		{
			Instance = null;
		}
		
		public ClaimTimerObject GetClaimTimer(ClaimTimerType type)
		{
			if (!isInit) {
				timerDic = new Dictionary<ClaimTimerType, ClaimTimerObject>();
				ClaimTimerObject[] timers = ZendaRaData.Instance.claimTimerArray;
				
				foreach (ClaimTimerObject timer in timers) {
					ClaimTimerType timerType = timer.timerType;
					// Only the first timer of each type is kept and initialised; later duplicates
					// are logged and skipped.
					if(timerDic.ContainsKey(timerType)){
						Debug.Log("Timer已经被添加，类型："+timerType);
					}else{
						timer.Init();
						timerDic.Add(timerType, timer);
					}
				}

				isInit=true;
			}
			if(timerDic.ContainsKey(type)){
				return timerDic[type];
			}else{
				// Unknown types return null, so callers must check the result.
				Debug.Log("类型："+type+" 不存在");
				return null;
			}
		}
	}
}
