/*
 * Shows the end-of-run reward screen: on entry it credits the final stage's gold reward, picks the
 * trophy whose day range contains the accumulated day count, records it in PlayerPrefs, and stacks
 * the tip view above itself. Its continue button opens a shared two-button dialog and hands it the
 * confirmEvent and cancelEvent delegates, which OnEnable fills with the reset-and-restart and
 * return-home callbacks.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ZendaRa.StrategyGameKit;

namespace ZendaRa
{
    public class ClearanceRewardView : BaseView
    {
        Button continueButton;
        Image trophyImage;
        Text titleText;

        /// <summary>
        /// These are subscribed only while the object is enabled. OnClickReset passes the
        /// delegate's value at click time, so callbacks added later do not reach a dialog that is
        /// already open.
        /// </summary>
        public UnityAction confirmEvent;
        public UnityAction cancelEvent;

        private void OnEnable()
        {
            confirmEvent += ConfirmCallBack;
            cancelEvent += CancelCallBack;
        }
        private void OnDisable()
        {
            confirmEvent -= ConfirmCallBack;
            cancelEvent -= CancelCallBack;
        }
        public override void InitOnce()
        {
            base.InitOnce();

            continueButton = transform.Find("bg/continue").GetComponent<Button>();
            trophyImage = transform.Find("bg/trophy").GetComponent<Image>();
            titleText = transform.Find("bg/describe").GetComponent<Text>();

            continueButton.onClick.AddListener(OnClickReset);
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);

            // The last entry of stageDataList is treated as the final stage, and the gold is added
            // on each OnEnter call.
            StrategyGameData.Instance.profile.Gold += StrategyGameData.Instance.stageDataList[StrategyGameData.Instance.stageDataList.Count - 1].goldReward;

            int days = StrategyGameData.Instance.profile.AccumulatedDay;
            var trophyList = MonsterCraftGameData.Instance.trophyDataList;

            // There is no break, so every entry whose inclusive range contains days gets its
            // PlayerPrefs key set, and the last such entry decides the sprite and title. Both
            // follow the list index: index 0 uses sprite 0 and title key 33.
            for (int i = 0; i < trophyList.Count; i++)
            {
                if (days >= trophyList[i].startDay && days <= trophyList[i].endDay)
                {
                    trophyImage.sprite = MonsterCraftGameData.Instance.UISpriteArray.trophySpriteArray[i];
                    titleText.text = LTLocalization.GetText("32") + " " + LTLocalization.GetText((33 + i) + string.Empty);
                    PlayerPrefs.SetInt(trophyList[i].playerPrefsKey, 1);
                }
            }

            // The tip view is pushed after the reward is applied, so it sits on top of this view.
            Singleton<ContextManager>.Instance.Push(new ClearanceTipViewContext());
        }
        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            gameObject.SetActive(false);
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

        void OnClickReset()
        {
            Singleton<ContextManager>.Instance.Push(new UiCommonViewContext("107", "108", confirmEvent, cancelEvent, UiLayoutType.special_twoBtn));
        }
        public void ConfirmCallBack()
        {
            StrategyGameData.Instance.profile.ResetData();
            SMSceneManager.Instance.LoadScreen(SceneType.STARTSCENE);
        }
        public void CancelCallBack()
        {
            SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
        }
    }
}
