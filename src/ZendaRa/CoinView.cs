/*
 * Shows a coin shop panel with five purchase buttons and a return button. InitOnce finds the child
 * objects, wires the return handler, then hands each ButtonIap the product at the matching index
 * of ZendaRaData.Instance.iapProductArray, leaving purchase handling to ButtonIap. Entering and
 * exiting toggle the object's active state, while pause and resume leave it as it is.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    public class CoinContext : BaseContext
    {
        public CoinContext() : base(Singleton<UIManager>.Instance.GetUIType("CoinView"))
        {

        }     
    }
    public class CoinView : BaseView
    {
        ButtonIap buttonCoin1;
        ButtonIap buttonCoin2;
        ButtonIap buttonCoin3;
        ButtonIap buttonCoin4;
        ButtonIap buttonCoin5;
        Button buttonReturn;

        /// <summary>
        /// Paths are relative to this transform; if a child is renamed, Find returns null and the
        /// GetComponent call throws.
        /// </summary>
        void Init()
        {
            buttonCoin1 = transform.Find("CoinPanel/Coin/Coin1").GetComponent<ButtonIap>();
            buttonCoin2 = transform.Find("CoinPanel/Coin/Coin2").GetComponent<ButtonIap>();
            buttonCoin3 = transform.Find("CoinPanel/Coin/Coin3").GetComponent<ButtonIap>();
            buttonCoin4 = transform.Find("CoinPanel/Coin/Coin4").GetComponent<ButtonIap>();
            buttonCoin5 = transform.Find("CoinPanel/Coin/Coin5").GetComponent<ButtonIap>();
            buttonReturn = transform.Find("Return").GetComponent<Button>();
        }
        void Register()
        {
            buttonReturn.onClick.AddListener(OnClickReturn);
        }
        void OnClickReturn()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Pop();
        }
        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);

            gameObject.SetActive(true);
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);

            gameObject.SetActive(false);
        }

        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
        }

        /// <summary>
        /// Init must run before the product binding, because buttonCoin1 to buttonCoin5 are null
        /// until then. iapProductArray needs at least five entries, indices 0 to 4.
        /// </summary>
        public override void InitOnce()
        {
            Init();
            Register();

            buttonCoin1.Init(ZendaRaData.Instance.iapProductArray[0]);
            buttonCoin2.Init(ZendaRaData.Instance.iapProductArray[1]);
            buttonCoin3.Init(ZendaRaData.Instance.iapProductArray[2]);
            buttonCoin4.Init(ZendaRaData.Instance.iapProductArray[3]);
            buttonCoin5.Init(ZendaRaData.Instance.iapProductArray[4]);
        }
    }
}
