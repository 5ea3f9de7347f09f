/*
 * Full-screen coloured backdrop for UI layers. Create builds it under a parent, and when
 * touchToClose is set, a click plays the click tone and pops the top context from ContextManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace ZendaRa
{
	public class UIMask : MonoBehaviour, IPointerClickHandler {
		
		[HideInInspector]
		public bool touchToClose;
		
		public void OnPointerClick (PointerEventData eventData)
		{
			if (touchToClose) {
				AudioManager.Instance.PlayTone(ToneType.UI_Click);
				Singleton<ContextManager>.Instance.Pop();
			}
		}
		
		public static GameObject Create(Color color, Transform parent, bool touchClose) {
			GameObject maskObj = new GameObject();
			UIMask uiMask = maskObj.AddComponent<UIMask>();
			uiMask.touchToClose = touchClose;
			// Adding Image gives the object a RectTransform, which the GetComponent call below
			// depends on.
			maskObj.AddComponent<Image>();
			
			maskObj.name = "mask";
			
			RectTransform rectTran = maskObj.GetComponent<RectTransform>();
			rectTran.SetParent(parent);//parent
			
			rectTran.anchorMin = new Vector2(0, 0);
			rectTran.anchorMax = new Vector2(1, 1);
			rectTran.offsetMax = new Vector2(1, 1);
			// Stretched anchors with these offsets make the mask one unit larger than the parent
			// on each side.
			rectTran.offsetMin = new Vector2(-1, -1);
			
			rectTran.localPosition = Vector3.zero;
			rectTran.localScale = Vector3.one;
			rectTran.GetComponent<Image>().color = color;
			
			//把mask置成背景，也就是layout上面第一个（默认layer里面后面的会覆盖前面的）
			rectTran.SetSiblingIndex(0);
			return maskObj;
		}
	}
}
