/*
 * Turns the fight's notices into screen changes and profile updates. OnEnter resets the panels and
 * the result flag and subscribes the four handlers; OnExit and OnDestroy unsubscribe them. The
 * win, fail and clear handlers all go through EndFight, which lets only the first result of a
 * fight through, so a second notice neither counts another day nor pays gold twice. The wave
 * handler shows a timed banner in a coroutine that EndFight stops. The home buttons leave by
 * loading the home scene rather than by popping.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa.StrategyGameKit;

namespace ZendaRa
{
    /// <summary>
    /// The fight screen: a banner for each wave and the result panels. It listens to the fight
    /// notices while it is entered. Every result is one more day (AccumulatedDay); a win pays the
    /// context's goldReward and a hunt win moves HuntDay on, up to the last hunt day. A full clear
    /// goes to the clearance reward, which pays the last stage's reward itself.
    /// </summary>
    public class FightView : BaseView
    {
        /// <summary>
        /// Seconds the wave banner stays up. WaitForSeconds counts scaled time, so a slowed game
        /// keeps the banner up longer.
        /// </summary>
        const float WAVE_BANNER_TIME = 2f;

        GameObject waveBanner;
        Text waveText;
        GameObject winPanel;
        Text rewardText;
        Button winHomeButton;
        GameObject failPanel;
        Button failHomeButton;

        /// <summary>
        /// Kept from OnEnter so the handlers use the mode and reward fixed when the fight started.
        /// </summary>
        FightContext fightContext;
        /// <summary>
        /// Cleared on each entry and set by the fight's first result.
        /// </summary>
        bool resultShown;

        public override void InitOnce()
        {
            base.InitOnce();

            waveBanner = transform.Find("wave").gameObject;
            waveText = transform.Find("wave/text").GetComponent<Text>();
            winPanel = transform.Find("win").gameObject;
            rewardText = transform.Find("win/reward").GetComponent<Text>();
            winHomeButton = transform.Find("win/home").GetComponent<Button>();
            failPanel = transform.Find("fail").gameObject;
            failHomeButton = transform.Find("fail/home").GetComponent<Button>();

            // The panel texts are localized once here, not on each entry.
            transform.Find("win/title").GetComponent<Text>().text = LTLocalization.GetText("fight_win");
            transform.Find("fail/title").GetComponent<Text>().text = LTLocalization.GetText("fight_fail");
            transform.Find("win/home/text").GetComponent<Text>().text = LTLocalization.GetText("fight_home");
            transform.Find("fail/home/text").GetComponent<Text>().text = LTLocalization.GetText("fight_home");

            winHomeButton.onClick.AddListener(OnClickHome);
            failHomeButton.onClick.AddListener(OnClickHome);
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);

            // The entering context must be a FightContext, because OnWin reads its fields.
            fightContext = context as FightContext;
            resultShown = false;
            waveBanner.SetActive(false);
            winPanel.SetActive(false);
            failPanel.SetActive(false);
            AddListeners();
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            RemoveListeners();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Unsubscribing here as well stops the event manager from calling into a destroyed view
        /// that was never exited.
        /// </summary>
        void OnDestroy()
        {
            RemoveListeners();
        }

        void AddListeners()
        {
            XJEventManager eventManager = Singleton<XJEventManager>.Instance;
            eventManager.AddListener(XJEventType.GAME_NEXT_WAVE, OnNextWave);
            eventManager.AddListener(XJEventType.GAME_END_WIN, OnWin);
            eventManager.AddListener(XJEventType.GAME_END_FAIL, OnFail);
            eventManager.AddListener(XJEventType.GAME_CLEAR, OnClear);
        }

        void RemoveListeners()
        {
            XJEventManager eventManager = Singleton<XJEventManager>.Instance;
            eventManager.RemoveListener(XJEventType.GAME_NEXT_WAVE, OnNextWave);
            eventManager.RemoveListener(XJEventType.GAME_END_WIN, OnWin);
            eventManager.RemoveListener(XJEventType.GAME_END_FAIL, OnFail);
            eventManager.RemoveListener(XJEventType.GAME_CLEAR, OnClear);
        }

        void OnNextWave(object sender, EventArgs e)
        {
            WaveEventArgs waveEventArgs = e as WaveEventArgs;
            // WaveIndex counts from 0, so the first wave shows as 1.
            int wave = waveEventArgs.WaveIndex + 1;
            waveText.text = string.Format(LTLocalization.GetText("fight_wave"), wave);
            AudioManager.Instance.PlayTone(ToneType.UI_RoundStart);
            // Stopping the running banner restarts its timer, so a wave that comes within two
            // seconds gets its full time instead of being hidden early.
            StopAllCoroutines();
            StartCoroutine(ShowWaveBanner());
        }

        IEnumerator ShowWaveBanner()
        {
            waveBanner.SetActive(true);
            yield return new WaitForSeconds(WAVE_BANNER_TIME);
            waveBanner.SetActive(false);
        }

        void OnWin(object sender, EventArgs e)
        {
            if (!EndFight())
            {
                return;
            }
            StrategyGameProfile profile = StrategyGameData.Instance.profile;
            profile.Gold += fightContext.goldReward;
            if (fightContext.gameMode == GameMode.Hunt)
            {
                // HuntDay stops at the last index: with 10 hunt days, a win on day 9 computes
                // min(10, 9) and stays at 9.
                profile.HuntDay = Mathf.Min(profile.HuntDay + 1, StrategyGameData.Instance.huntStageDataList.Count - 1);
            }
            rewardText.text = "+" + fightContext.goldReward;
            winPanel.SetActive(true);
            AudioManager.Instance.PlayTone(ToneType.UI_GameWin);
        }

        void OnFail(object sender, EventArgs e)
        {
            if (!EndFight())
            {
                return;
            }
            failPanel.SetActive(true);
            AudioManager.Instance.PlayTone(ToneType.UI_GameLose);
        }

        void OnClear(object sender, EventArgs e)
        {
            if (!EndFight())
            {
                return;
            }
            // The pushed context pauses this view without exiting it, so its listeners stay
            // subscribed while resultShown keeps them idle.
            Singleton<ContextManager>.Instance.Push(new ClearanceRewardContext());
        }

        /// <summary>
        /// Counts the fight's day once; false when a result was already shown.
        /// </summary>
        bool EndFight()
        {
            if (resultShown)
            {
                return false;
            }
            resultShown = true;
            // The banner coroutine is stopped and the banner hidden so that it cannot cover the
            // result panel.
            StopAllCoroutines();
            waveBanner.SetActive(false);
            StrategyGameData.Instance.profile.AccumulatedDay += 1;
            return true;
        }

        void OnClickHome()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            // Leaving goes through the scene manager, not the context stack.
            SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
        }
    }
}
