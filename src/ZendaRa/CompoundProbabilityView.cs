/*
 * Runs the compound probability dialog. The context stores a character id and a base success rate
 * in a static Instance, which the view reads on entry. The player can pay gold for a guaranteed
 * success, use the ad button, whose callback raises the rate by 0.1, or roll against the current
 * rate; the gold and roll outcomes go to CompoundView.Instance.StartCompound before the dialog
 * pops. When gold is short, a two-button dialog offers the coin shop through confirmEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ZendaRa
{
    public class CompoundProbabilityContext : BaseContext
    {
        /// <summary>
        /// Each constructor call sets this, so the view reads whichever context was constructed
        /// last.
        /// </summary>
        public static CompoundProbabilityContext Instance;

        public string characterId;
        public float successRate;

        public CompoundProbabilityContext(string characterId, float successRate) : base(Singleton<UIManager>.Instance.GetUIType("CompoundProbabilityView"))
        {
            Instance = this;

            this.characterId = characterId;
            this.successRate = successRate;
        }
    }
    public class CompoundProbabilityView : BaseView
    {
        Text describeText;
        Text describe1Text;
        Button confirmButton;
        ButtonWatchAds videoButton;
        Button returnButton;
        Button goldButton;
        Text cost;

        int goldNeed;
        const float SUCCESS_RATE_PER_AD = 0.1f;

        string characterId;
        int index;
        float successRate;
        List<StrategyGameKit.CharacterComposeData> composeDataList;

        public UnityAction confirmEvent;
        public UnityAction cancelEvent;

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);

            composeDataList = StrategyGameKit.StrategyGameData.Instance.characterComposeDataList;
            characterId = CompoundProbabilityContext.Instance.characterId;
            successRate = CompoundProbabilityContext.Instance.successRate;

            // The percentage is truncated, so a rate of 0.355 shows as 35%.
            describeText.text = LTLocalization.GetText("28") + " " + (int)(CompoundProbabilityContext.Instance.successRate * 100) + "%";
            describe1Text.text = LTLocalization.GetText("29");

            // There is no break, so the last entry with a matching characterId sets goldNeed, the
            // cost text and index. With no match, these keep their values from an earlier entry.
            for (int i = 0; i < composeDataList.Count; i++)
            {
                if (characterId == composeDataList[i].characterId)
                {
                    goldNeed = composeDataList[i].successNeedGold;
                    cost.text = goldNeed + string.Empty;
                    index = i;
                }
            }
        }
        void BuyCoin()
        {
            HomeSceneManager.Instance.lastViewEnterType = LastViewEnterType.NoCoin;
            Singleton<ContextManager>.Instance.Push(new BuyCoinContext());
        }
        void CancelCallBack()
        {
            Singleton<ContextManager>.Instance.Pop();
        }
        private void OnEnable()
        {
            confirmEvent += BuyCoin;
            cancelEvent += CancelCallBack;
        }
        private void OnDisable()
        {
            confirmEvent -= BuyCoin;
            cancelEvent -= CancelCallBack;
        }
        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            gameObject.SetActive(false);

            // Writes the rate the context was opened with back to the entry at index, so ad boosts
            // end when the view closes.
            StrategyGameKit.StrategyGameData.Instance.characterComposeDataList[index].successRate = CompoundProbabilityContext.Instance.successRate;
        }

        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
            gameObject.SetActive(false);
        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
            gameObject.SetActive(true);
        }

        public override void InitOnce()
        {
            Init();
            Register();
        }
        void Init()
        {
            describeText = transform.Find("bg/describe").GetComponent<Text>();
            describe1Text = transform.Find("bg/describe1").GetComponent<Text>();
            confirmButton = transform.Find("bg/continue").GetComponent<Button>();
            videoButton = transform.Find("bg/watchAds").GetComponent<ButtonWatchAds>();
            returnButton = transform.Find("return").GetComponent<Button>();
            goldButton = transform.Find("bg/Coin").GetComponent<Button>();
            cost = transform.Find("bg/Coin/Cost").GetComponent<Text>();
        }
        void Register()
        {
            returnButton.onClick.AddListener(OnClickReturn);
            confirmButton.onClick.AddListener(OnClickConfirm);
            goldButton.onClick.AddListener(OnClickGold);
            videoButton.Init("43", OnClickWatchAds);
        }
        void OnClickGold()
        {
            // On the gold path, the gold panel animates from the current total to the reduced
            // total before the deduction, and StartCompound receives success true with the cost.
            if (StrategyGameKit.StrategyGameData.Instance.profile.Gold >= goldNeed)
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);

                CompoundView.Instance.goldPanel.Play(StrategyGameKit.StrategyGameData.Instance.profile.Gold, StrategyGameKit.StrategyGameData.Instance.profile.Gold - goldNeed);
                StrategyGameKit.StrategyGameData.Instance.profile.Gold -= goldNeed;
                CompoundView.Instance.StartCompound(true, goldNeed);
                Singleton<ContextManager>.Instance.Pop();
            }
            else
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Warning);
                // When gold is short, the dialog's confirm runs BuyCoin, which sets the home
                // scene's last entry type to NoCoin and opens the coin shop. Cancel pops the top
                // context.
                Singleton<ContextManager>.Instance.Push(new UiCommonViewContext("51", confirmEvent, cancelEvent, UiLayoutType.normal_twoBtn));

            }
        }
        void OnClickReturn()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Pop();
        }
        void OnClickWatchAds()
        {
            // The increment is added to the matching entry's stored rate, not to the local value,
            // so repeated ads stack: 0.5 becomes 0.6, then 0.7. The stored entry takes the sum
            // before the clamp below.
            for (int i = 0; i < composeDataList.Count; i++)
            {
                if (characterId == composeDataList[i].characterId)
                {
                    successRate = composeDataList[i].successRate;
                    successRate = successRate + SUCCESS_RATE_PER_AD;
                    StrategyGameKit.StrategyGameData.Instance.characterComposeDataList[i].successRate = successRate;
                    index = i;
                    break;
                }
            }
            // Only the local rate used for the text and the roll is clamped. For example, 0.95
            // plus 0.1 gives 1.05, which is shown and rolled as 100%.
            if (successRate >= 1)
            {
                successRate = 1;
            }

            describeText.text = LTLocalization.GetText("28") + " " + (int)(successRate * 100) + "%";
            describe1Text.text = LTLocalization.GetText("29");
        }
        void OnClickConfirm()
        {

            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            // The float overload of Range can return either bound. The roll succeeds when it is at
            // most rate times 100, so a rate of 0.3 succeeds for rolls from 0 to 30.
            float roll = UnityEngine.Random.Range(0f, 100f);
            bool success = false;

            if (roll <= successRate * 100)
            {
                success = true;
            }
            // This free path passes -1 as the cost, while the gold path passes goldNeed.
            CompoundView.Instance.StartCompound(success, -1);
            Singleton<ContextManager>.Instance.Pop();
        }
    }
}
