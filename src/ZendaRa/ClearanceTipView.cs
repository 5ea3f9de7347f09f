/*
 * Shows the finishing day count next to a best score stored in PlayerPrefs, where fewer days
 * counts as better. On entry it updates the stored best and submits the score through
 * PluginManager when the run ties or beats that best, or when no best has been saved. The return
 * button pops the context stack. Pause and resume leave the object active.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa.StrategyGameKit;

namespace ZendaRa
{
    public class ClearanceTipViewContext : BaseContext
    {
        public ClearanceTipViewContext() : base(Singleton<UIManager>.Instance.GetUIType("ClearanceTipView"))
        {

        }
    }
    public class ClearanceTipView : BaseView
    {
        Text finalDayText;
        Text bestDayText;
        Text finalText;
        Text bestText;
        Text describeText;

        Button returnButton;

        public override void InitOnce()
        {
            base.InitOnce();

            finalDayText = transform.Find("bg/finalscore/score").GetComponent<Text>();
            bestDayText = transform.Find("bg/bestscore/score").GetComponent<Text>();
            finalText = transform.Find("bg/finalscore").GetComponent<Text>();
            bestText = transform.Find("bg/bestscore").GetComponent<Text>();
            describeText = transform.Find("bg/describe1").GetComponent<Text>();
            returnButton = transform.Find("bg/return").GetComponent<Button>();

            returnButton.onClick.AddListener(OnReturnClick);
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);

            int days = StrategyGameData.Instance.profile.AccumulatedDay;
            // Zero is returned when no best exists, and the else branch treats zero as unset.
            int localBestDay = PlayerPrefs.GetInt("historybestscore", 0);

            // For example, with best 12 and days 10 this branch runs: it stores 10, shows 10 in
            // both fields, and uses the text for key 41.
            if (days <= localBestDay)
            {
                PlayerPrefs.SetInt("historybestscore", days);
                finalDayText.text = days + string.Empty;
                bestDayText.text = days + string.Empty;
                describeText.text = LTLocalization.GetText("41");
                PluginManager.Instance.SubmitScore(days);
            }
            else
            {
                finalDayText.text = days + string.Empty;

                // Here days is greater than the saved best, unless no best was saved; in that case
                // this run becomes the best but still gets the key 40 text.
                if (localBestDay == 0)
                {
                    bestDayText.text = days + string.Empty;
                    PlayerPrefs.SetInt("historybestscore", days);
                    PluginManager.Instance.SubmitScore(days);
                }
                else
                {
                    bestDayText.text = localBestDay + string.Empty;
                }
                describeText.text = LTLocalization.GetText("40");
            }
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

        void OnReturnClick()
        {
            Singleton<ContextManager>.Instance.Pop();
        }
    }
}
