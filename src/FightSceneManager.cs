/*
 * Runs one fight scene from start to end. Start calls Init, which adds a CharacterLoader, picks
 * the enemy waves (one random four-slot wave in Hunt mode, the stored waves of the current stage
 * in MainMission), spawns the player team and wave 0, sets up the UI contexts and starts
 * FightDelay. Each FightDelay posts a wave event, freezes every living character, then sets them
 * fighting after 2.5 seconds. OnCharacterDead, which listens only while the component is enabled,
 * counts down each side and either reports a loss, queues the next wave through WaitForNextWave,
 * or ends the stage, with gameOver keeping end events to one per fight. StatisticsData keeps
 * per-character damage and time totals.
 */
using System.Collections.Generic;
using ZendaRa;
using UnityEngine;
using System.Collections;
using ZendaRa.StrategyGameKit;


public class FightSceneManager : MonoBehaviour
{
    private const float START_DELAY_TIME = 0.0F;//游戏开始前的等待时间
    private const float NEXT_WAVE_WAIT_TIME = 2.5f;//一波战斗结束后，等待下一波战斗时间
    private const int GAME_TIME = 180;//游戏时间限制
    /// <summary>
    /// Sizes the Hunt wave array, but Init fills slots 0 to 3 by hand, so raising this alone leaves
    /// the extra slots null.
    /// </summary>
    private const int MAX_TEAM_LENGTH = 4;//最大队伍栏位
    private const float FIGHT_DELAY_TIME = 2.5f;//开始战斗前延迟时间
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null once the scene object is destroyed.
    /// </summary>
    public static FightSceneManager Instance;

    private Coroutine Timecontinue;
    /// <summary>
    /// Index into allWaveDataArray of the wave now on the field; Init resets it to 0 and only
    /// WaitForNextWave advances it.
    /// </summary>
    private int currentBatchIndex;
    private WaveData[] allWaveDataArray;


    /// <summary>
    /// One entry per character id, created on the first StatisticsData call for that id.
    /// </summary>
    private List<StatisData> mStatisDataLis = new List<StatisData>();
    /// <summary>
    /// 游戏状态
    /// </summary>
    private bool gameOver;
    /// <summary>
    /// 游戏彻底结束
    /// </summary>
    private bool gameClear;

    #region LifeCircle


    /// <summary>
    /// Awake runs before Start, so Instance is already set when Init spawns characters.
    /// </summary>
    private void Awake()
    {
        Instance = this;

    }

    /// <summary>
    /// Runs Init only for a SUCCESS load event; a network timeout does nothing.
    /// </summary>
    void LoadEventSuccess(LoadEvenetType loadEvent)
    {
        switch (loadEvent) {
            case LoadEvenetType.SUCCESS:
                Init();
                break;
            case LoadEvenetType.NETWORK_TIMEOUT:
                break;
        }
    }

    void Start()
    {
        Init();
    }


    void OnDestroy()
    {
        Instance = null;
    }

    void OnEnable()
    {
        // The listener is removed again in OnDisable, so death events are handled only while this
        // component is enabled.
        Singleton<XJEventManager>.Instance.AddListener(XJEventType.CHARACTER_DEAD, OnCharacterDead);
        AudioManager.Instance.PlayMusic(MusicType.Music_FightScene);
    }

    void OnDisable()
    {
        Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.CHARACTER_DEAD, OnCharacterDead);
        AudioManager.Instance.StopMusic();
        // Besides undoing OnEnable, leaving the scene requests an interstitial ad at the
        // GameMiddle position.
        PluginManager.Instance.RequestInterstitial(AdsPosition.GameMiddle);
    }
    #endregion

    /// <summary>
    /// 根据关卡数据，生成攻守双方队伍
    /// </summary>
    private void Init()
    {
        // Later steps reach the loader through CharacterLoader.Instance, not through this local.
        CharacterLoader characterLoader = this.gameObject.AddComponent<CharacterLoader>();
        characterLoader.Init();

        // The game mode picks the background and the source of enemy waves.
        switch(StrategyGameData.Instance.missionConfig.currentGameMode)
        {
            case GameMode.Hunt:
                {
                    this.transform.Find("bg_hunt").gameObject.SetActive(true);
                    this.transform.Find("bg_main").gameObject.SetActive(false);

                    allWaveDataArray = new WaveData[1];
                    allWaveDataArray[0] = new WaveData();


                    allWaveDataArray[0].oneWaveArray = new string[MAX_TEAM_LENGTH];
                    // The hunt stage is chosen by the profile's HuntDay.
                    HuntStageData mHuntData = StrategyGameData.Instance.huntStageDataList[StrategyGameData.Instance.profile.HuntDay];
                    List<List<string>> allQualityList = StrategyGameData.Instance.characterDataConfig.characterQualityList;

                    // Each qualityMonsterN indexes a quality list and draws one random id from it;
                    // Random.Range with ints excludes the upper bound, so a list of 3 yields index
                    // 0, 1 or 2. A value of -1 stores "-1" in the slot instead.
                    if (mHuntData.qualityMonster0 != -1) {
                        List<string> mQualityList = allQualityList[mHuntData.qualityMonster0];
                        allWaveDataArray[0].oneWaveArray[0] = mQualityList[UnityEngine.Random.Range(0,mQualityList.Count)];
                    } else
                    {
                        allWaveDataArray[0].oneWaveArray[0] = "-1";
                    }
                   
                    if (mHuntData.qualityMonster1 != -1)
                    {
                        List<string> mQualityList = allQualityList[mHuntData.qualityMonster1];
                        allWaveDataArray[0].oneWaveArray[1] = mQualityList[UnityEngine.Random.Range(0, mQualityList.Count)];
                    }
                    else
                    {
                        allWaveDataArray[0].oneWaveArray[1] = "-1";
                    }

                    if (mHuntData.qualityMonster2 != -1)
                    {
                        List<string> mQualityList = allQualityList[mHuntData.qualityMonster2];
                        allWaveDataArray[0].oneWaveArray[2] = mQualityList[UnityEngine.Random.Range(0, mQualityList.Count)];
                    }
                    else
                    {
                        allWaveDataArray[0].oneWaveArray[2] = "-1";
                    }

                    if (mHuntData.qualityMonster3 != -1)
                    {
                        List<string> mQualityList = allQualityList[mHuntData.qualityMonster3];
                        allWaveDataArray[0].oneWaveArray[3] = mQualityList[UnityEngine.Random.Range(0, mQualityList.Count)];
                    }
                    else
                    {
                        allWaveDataArray[0].oneWaveArray[3] = "-1";
                    }
                    break;
                }
            case GameMode.MainMission:
                {
                    this.transform.Find("bg_hunt").gameObject.SetActive(false);
                    this.transform.Find("bg_main").gameObject.SetActive(true);
                    // MainMission reuses the wave array of the stage at MissionDay as it is.
                    allWaveDataArray = StrategyGameData.Instance.stageDataList[StrategyGameData.Instance.profile.MissionDay].allWaveArray;
                    break;
                }
        }




        
        // overturnArray reverses CurrentPlayerTeam in place, so [A,B,C,D] is spawned as [D,C,B,A];
        // the second call on the next line reverses it back so the profile keeps its original
        // order.
        CharacterLoader.Instance.GenerateOneTeam(overturnArray(StrategyGameData.Instance.profile.CurrentPlayerTeam), CameraMove.Instance.ScreenLimitation.x - 0.5f, CharacterType.Player);
        overturnArray(StrategyGameData.Instance.profile.CurrentPlayerTeam);

        currentBatchIndex = 0;
        // Wave 0 is spawned before the UI and contexts are initialised.
        PrepareNextWave(allWaveDataArray[currentBatchIndex]);

        Singleton<UIManager>.Instance.Init();
        Singleton<ContextManager>.Instance.Init();
        Singleton<ContextManager>.Instance.Push(new FightContext());

        StartCoroutine("FightDelay");
        // Cleared for the new fight; the first end event posted by OnCharacterDead sets it again.
        gameOver = false;

        
    }

    /// <summary>
    /// Swaps element i with Length-1-i for the first half; an odd length leaves the middle item in
    /// place. The same array is returned, so callers see the change even if they ignore the return
    /// value.
    /// </summary>
    string[] overturnArray(string[] team)
    {
        for (int i= 0; i < team.Length / 2; i++)
        {
            var temp = team[i];
            team[i] = team[team.Length - 1 - i];
            team[team.Length - 1 - i] = temp;
        }
        return team;
    }

    /// <summary>
    /// 战斗前的等待时间
    /// </summary>
    /// <returns></returns>
    IEnumerator FightDelay() {
        // The wave event is posted with a 0.5 second delay while everyone stands still; fighting
        // starts after FIGHT_DELAY_TIME.
        Singleton<XJEventManager>.Instance.PostNotificationDelay(XJEventType.GAME_NEXT_WAVE, this, new WaveEventArgs(currentBatchIndex),this,0.5f);
        EnterPeaceMode();
        yield return new WaitForSeconds(FIGHT_DELAY_TIME);
        EnterFightMode();
    }

    /// <summary>
    /// Dead characters keep DEAD; every other character on both teams is set to STANDSTILL.
    /// </summary>
    private void EnterPeaceMode() {
        for (int i = 0; i < CharacterLoader.Instance.OpponentTeamList.Count; i++)
        {
            Character character = CharacterLoader.Instance.OpponentTeamList[i];
            if (character.State != CharacterState.DEAD)
            {
                character.State = CharacterState.STANDSTILL;
            }
        }
        for (int i = 0; i < CharacterLoader.Instance.PlayerTeamList.Count; i++)
        {
            Character character = CharacterLoader.Instance.PlayerTeamList[i];
            if (character.State != CharacterState.DEAD)
            {
                character.State = CharacterState.STANDSTILL;
            }
        }
    }
    /// <summary>
    /// Same walk as EnterPeaceMode, but living characters are set to GROUND.
    /// </summary>
    private void EnterFightMode() {
        for (int i = 0; i < CharacterLoader.Instance.OpponentTeamList.Count; i++)
        {
            Character character = CharacterLoader.Instance.OpponentTeamList[i];
            if (character.State != CharacterState.DEAD)
            {
                character.State = CharacterState.GROUND;
            }
        }
        for (int i = 0; i < CharacterLoader.Instance.PlayerTeamList.Count; i++)
        {
            Character character = CharacterLoader.Instance.PlayerTeamList[i];
            if (character.State != CharacterState.DEAD)
            {
                character.State = CharacterState.GROUND;
            }
        }
    }
    void OnCharacterDead(object sender, System.EventArgs e) {
        // The sender must be a Character, or this cast throws.
        Character character = (Character)sender;
        if (character.CharacterType== CharacterType.Opponent)
        {
        }
        if (character.CharacterType == CharacterType.Player)
        {
            CharacterLoader.Instance.ActivePlayer--;
        }
        else if (character.CharacterType == CharacterType.Opponent)
        {
            CharacterLoader.Instance.ActiveOpponent--;
        }
        // A loss is checked only on a player death, once ActivePlayer drops to zero or below.
        if (character.CharacterType == CharacterType.Player && CharacterLoader.Instance.ActivePlayer <= 0)
        {
            SynchronousData();
            TimeManager.Instance.UnPause(1f);
            EnterPeaceMode();
            // gameOver keeps GAME_END_FAIL to a single post, two seconds later, even if more
            // deaths follow.
            if (!gameOver)
            {
                Singleton<XJEventManager>.Instance.PostNotificationDelay(XJEventType.GAME_END_FAIL, this, null, this, 2f);
                gameOver = true;
            }
            return;
        }

        if (character.CharacterType == CharacterType.Opponent && CharacterLoader.Instance.ActiveOpponent <= 0)
        {
            // More waves remain while the index is below the last one: with 3 waves, clearing wave
            // 0 or 1 queues the next, clearing wave 2 ends the stage.
            if (currentBatchIndex < allWaveDataArray.Length - 1)
            {
                EnterPeaceMode();
                StartCoroutine("WaitForNextWave");
            }
            else
            {
                switch(StrategyGameData.Instance.missionConfig.currentGameMode)
                {
                    case GameMode.MainMission:
                        {
                            // SaveData must run before gameClear is read, since it sets gameClear
                            // for this stage. A fight already lost saves no progress.
                            if (!gameOver)
                            {
                                // SaveData must run before gameClear is read, since it sets
                                // gameClear for this stage; a fight already lost saves no
                                // progress.
                                SaveData();
                            }
                            SynchronousData();
                                if (gameClear)
                                {
                                    //关卡玩法通关
                                    if (!gameOver)
                                    {
                                        // GAME_CLEAR is posted only on the first clear, tracked by
                                        // this PlayerPrefs key; every later clear posts
                                        // GAME_END_WIN instead.
                                        if (!PlayerPrefs.HasKey("TrophyHasBeenGiven"))
                                        {
                                            Singleton<XJEventManager>.Instance.PostNotificationDelay(XJEventType.GAME_CLEAR, this, null, this, 2f);
                                            PlayerPrefs.SetString("TrophyHasBeenGiven", "TrophyOwner");
                                        }
                                        else
                                        {
                                            Singleton<XJEventManager>.Instance.PostNotificationDelay(XJEventType.GAME_END_WIN, this, null, this, 2f);
                                        }
                                        gameOver = true;
                                        // MissionDay has already been advanced by SaveData at this
                                        // point, so the logged value is the next stage.
                                        PluginManager.Instance.LogEvent("关卡", "过关", StrategyGameData.Instance.profile.AccumulatedDay + "", StrategyGameData.Instance.profile.MissionDay);
                                    }
                                }
                                else
                                {
                                    // 进入下一关
                                    if (!gameOver)
                                    {
                                        Singleton<XJEventManager>.Instance.PostNotificationDelay(XJEventType.GAME_END_WIN, this, null, this, 2f);
                                        gameOver = true;
                                        PluginManager.Instance.LogEvent("关卡", "过关", StrategyGameData.Instance.profile.AccumulatedDay + "", StrategyGameData.Instance.profile.MissionDay);
                                    }                                   
                                }
                                break;
                        }
                    case GameMode.Hunt:
                        {
                            // 通关剿匪
                            if (!gameOver)
                            {
                                // Hunt mode saves no stage progress; it only posts the win and
                                // logs.
                                Singleton<XJEventManager>.Instance.PostNotificationDelay(XJEventType.GAME_END_WIN, this, null, this, 2f);
                                gameOver = true;
                                PluginManager.Instance.LogEvent("关卡", "过关", StrategyGameData.Instance.profile.AccumulatedDay + "", StrategyGameData.Instance.profile.MissionDay);
                            }
                            break;
                        }
                }

                // Once the stage ends, every survivor is frozen.
                EnterPeaceMode();
            }
        }
    }

    /// <summary>
    /// 战斗间隔时间
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitForNextWave() {
        // Together with FightDelay this gives about 5 seconds from the last kill to the next wave
        // fighting: 2.5 here and 2.5 there.
        yield return new WaitForSeconds(NEXT_WAVE_WAIT_TIME);
        currentBatchIndex++;
        PrepareNextWave(allWaveDataArray[currentBatchIndex]);
        // Characters are repositioned before FightDelay starts, so the new wave also gets the
        // standstill-then-fight sequence.
        CharacterLoader.Instance.PositionRegression();
        StartCoroutine("FightDelay");
    }

    /// <summary>
    /// 关卡中途增加怪物队伍
    /// </summary>
    /// <param name="waveData"></param>
    private void PrepareNextWave(WaveData waveData) {
        // Clearing the list first drops the previous wave's opponents, so the mode loops and death
        // counts see only the new wave; it spawns at ScreenLimitation.y - 0.4.
        CharacterLoader.Instance.OpponentTeamList.Clear();
        CharacterLoader.Instance.GenerateOneTeam(waveData.oneWaveArray,CameraMove.Instance.ScreenLimitation.y-0.4f,CharacterType.Opponent);
    }


    /// <summary>
    /// Moves MissionDay one stage on, clamped to the last stage index. With 10 stages, MissionDay 3
    /// becomes 4 and gameClear is false; MissionDay 9 becomes 10, which is clamped back to 9, and
    /// gameClear is true.
    /// </summary>
    void SaveData()
    {
        //计算关卡进度
        int currentDay = StrategyGameData.Instance.profile.MissionDay;
        StrategyGameProfile pro = StrategyGameData.Instance.profile;

        pro.MissionDay = currentDay + 1;
        if (pro.MissionDay >= StrategyGameData.Instance.stageDataList.Count)
        {
            pro.MissionDay = StrategyGameData.Instance.stageDataList.Count - 1;
            gameClear = true;
        }
        else
        {
            gameClear = false;
        }

    }

    //添加或者更改统计数据
    public void StatisticsData(string characterID, float value, statisType type)
    {
        // Searches linearly by id; damage and take_damage add to the running totals, while time
        // overwrites with the latest value.
        for (int i = 0; i < mStatisDataLis.Count; i++)
        {
            if (characterID == mStatisDataLis[i].id)
            {
                switch (type)
                {
                    case statisType.damage:
                        mStatisDataLis[i].output += value;
                        break;
                    case statisType.take_damage:
                        mStatisDataLis[i].suffer += value;
                        break;
                    case statisType.time:
                        // Logs the previous time next to the incoming value before overwriting.
                        Debug.Log("StatisticsData-------" + characterID + "----------" + mStatisDataLis[i].time + "+" + value);
                        mStatisDataLis[i].time = value;
                        break;
                    default:
                        break;
                }
                return;
            }
        }

        // First call for an id creates an entry holding just this value, the other fields staying
        // 0; an unmatched type still adds an all-zero entry.
        StatisData mData = new StatisData();
        mData.id = characterID;
        switch (type)
        {
            case statisType.damage:
                mData.output += value;
                break;
            case statisType.take_damage:
                mData.suffer += value;
                break;
            case statisType.time:
                mData.time = value;
                break;
            default:
                break;
        }
        mStatisDataLis.Add(mData);
        


    }

    //初始化统计数据
    private void InitStatisticsData()
    {
        // After this, the next StatisticsData call for any id starts a new entry.
        mStatisDataLis.Clear();
    }

    private void SynchronousData()
    {
    }


}

/// <summary>
/// One character's totals, matched by id; Reset zeroes the three values and clears the id.
/// </summary>
public class StatisData
{
    public string id;

    public float time;//战斗时间

    public float output;//总伤害

    public float suffer;//承受伤害

    public void Reset()
    {
        id = string.Empty;
        time = 0;
        output = 0;
        suffer = 0;
    }
}
