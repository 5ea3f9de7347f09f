/*
 * Rebinds a Button for a gold or silver cost; for either type a click only plays the UI click
 * tone, and any other type leaves the button with no listeners.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
namespace ZendaRa
{
	public class ButtonCoin : MonoBehaviour {

		public Text coinText;
		
		private ZendaRaObject zendaRaObject;
		
		public void Init(ZendaRaObject zendaRaObject, BaseContext context, GameCashType type, Action successEvent) 
		{
			this.zendaRaObject = zendaRaObject;

			Button button = this.GetComponent<Button>();
			if (button == null) {
				Debug.LogError("CoinButton 为空");
				return;
			}

			if(coinText != null){
				if(type == GameCashType.GOLD){
					
				}else if(type == GameCashType.SLIVER){
				}
			}

			
			
			// Removing first means a second Init replaces the click handlers rather than adding to
			// them.
			button.onClick.RemoveAllListeners();


			
			if(type == GameCashType.GOLD){//GAME GOLD
				button.onClick.AddListener(() => {
					AudioManager.Instance.PlayTone(ToneType.UI_Click);
				});

			}else if(type == GameCashType.SLIVER){//GAME CASH
				button.onClick.AddListener(() => {
					AudioManager.Instance.PlayTone(ToneType.UI_Click);
				});
			}
			
		}
	}
}
