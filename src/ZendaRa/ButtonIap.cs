/*
 * Shows a product's price tag and rebinds the button so a click plays the click tone and asks
 * PluginManager to buy that product.
 */
using UnityEngine;
using UnityEngine.UI;
namespace ZendaRa
{
	public class ButtonIap : MonoBehaviour {

		public Text priceText;
		
		public void Init(IapProduct po) {
			priceText.text = po.priceTag;
			
			
			Button button = this.GetComponent<Button>();
			if (button == null) {
				Debug.LogError("CoinButton 为空");
				return;
			}
			
			
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(() => {
				AudioManager.Instance.PlayTone(ToneType.UI_Click);
				PluginManager.Instance.BuyProduct(po);
			});
		}
	}
}
