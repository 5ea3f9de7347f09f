/*
 * Drives the game end to end through Game, EngineHost and the scene singletons to check fights.
 * Each check saves a team, enters the fight from a home button and runs frames until a view shows,
 * then reads profile values, view texts and the private statistics list. The long story fight is
 * recorded once by WatchStoryWin into a Watch through a per-frame hook, and several facts assert
 * different parts of that one record through the lazy storyWin. Other facts boot a fresh game,
 * force outcomes with Kill and Hit, and check waves, rewards, damage, attack choice, hunt draws
 * and trophies. Listen must run before the posts it should catch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class FightTests
{
    /// <summary>
    /// Path prefix of the home menu view; buttons and labels under it are addressed by appending
    /// their child path.
    /// </summary>
    const string Home = "Canvas/HomeSceneMainMenuView/";

    // ---------------------------------------------------------------- helpers

    /// <summary>Saves a team as the lab does: a character row per model, its Team_ key and the profile's team (null leaves a slot empty).</summary>
    static string[] Team(params string[] models)
    {
        // Every slot starts as "-1", the empty marker that CurrentPlayerTeam also holds after a
        // reset; a null model, or a call with fewer than four models, leaves that slot at -1 and
        // writes no Team_ key for it.
        var team = new[] { "-1", "-1", "-1", "-1" };
        for (int i = 0; i < models.Length; i++)
        {
            if (models[i] == null) continue;
            team[i] = StrategyGameData.Instance.characterDataConfig.AddCharacter(models[i]);
            // Keys are one-based: models[0] goes under Team_1, so Team("100", null, "101") writes
            // Team_1 and Team_3 only.
            PlayerPrefs.SetString("Team_" + (i + 1), team[i]);
        }
        // The profile gets the same array, so a fight can read the team without the lab being
        // opened.
        StrategyGameData.Instance.profile.CurrentPlayerTeam = team;
        return team;
    }

    static StrategyGameProfile Profile { get { return StrategyGameData.Instance.profile; } }

    /// <summary>The args of every notice of this type from now on.</summary>
    static List<EventArgs> Listen(XJEventType type)
    {
        var seen = new List<EventArgs>();
        // The handler is never removed here, so the list collects every later post of this type
        // for the rest of the run.
        Singleton<XJEventManager>.Instance.AddListener(type, (s, e) => seen.Add(e));
        return seen;
    }

    /// <summary>
    /// Only for lists from Listen(GAME_NEXT_WAVE): each arg is cast to WaveEventArgs, and any other
    /// arg type throws InvalidCastException.
    /// </summary>
    static List<int> Waves(List<EventArgs> seen) { return seen.Select(e => ((WaveEventArgs)e).WaveIndex).ToList(); }

    /// <summary>
    /// Both lists are read live from the loader on each access, so they follow the current wave;
    /// loops that kill fighters iterate a ToList copy.
    /// </summary>
    static List<Character> Players { get { return CharacterLoader.Instance.PlayerTeamList; } }
    static List<Character> Opponents { get { return CharacterLoader.Instance.OpponentTeamList; } }

    /// <summary>Kills a fighter as a lethal hit does; its Update then posts CHARACTER_DEAD.</summary>
    static void Kill(Character c) { c.State = CharacterState.DEAD; Game.Run("frames 1"); }

    /// <summary>FightSceneManager's statistics of one fighter: output, suffer, time (zeros when none).</summary>
    static float[] Stats(string id)
    {
        // The statistics list is private, so it is read by reflection on every call; if the field
        // is renamed, GetField returns null and the call throws.
        var list = (List<StatisData>)typeof(FightSceneManager).GetField("mStatisDataLis",
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(FightSceneManager.Instance);
        // Rows are matched by character id; if an id appears twice, the first row wins.
        var d = list.FirstOrDefault(s => s.id == id);
        // A fighter without a row yields three zeros, so sums over absent ids are unchanged and
        // its time reads 0.
        return d == null ? new float[3] : new[] { d.output, d.suffer, d.time };
    }

    /// <summary>Clicks a home button and runs until the fight scene has built both sides.</summary>
    static void Enter(string button)
    {
        Game.Run("click " + Home + button);
        // Waits up to five seconds (150 frames) for the loader to exist and hold opponents, the
        // sign that the first wave has been spawned.
        RunUntil(() => CharacterLoader.Instance != null && Opponents.Count > 0, 5);
        // One extra frame after both sides exist, before the caller moves or hits any fighter.
        Game.Run("frames 1");
    }

    /// <summary>A damage box of the given data, owned by owner, far from everyone, and its hit on target.</summary>
    static void Hit(Character target, string box, Character owner)
    {
        var go = ResourceManager.Instance.GetObjectFromPool("damage_box", true, 5, typeof(DamageBox), true);
        // Put at x 100 so its own collider touches no fighter; the only hit is the one delivered
        // by hand below.
        go.transform.position = new Vector3(100, 0, 0);
        // The box data is looked up by id, so an unknown id throws KeyNotFoundException.
        go.GetComponent<DamageBox>().Init(StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary[box], owner);
        // The hurt box is searched among inactive children too and hit directly, without
        // collision, so callers can assert on blood right after Hit returns.
        target.GetComponentInChildren<CharacterHurtBox>(true).Damage(new DamageInfo(go.GetComponent<DamageBox>()));
    }

    /// <summary>Runs up to seconds, a frame at a time, until the condition holds.</summary>
    static void RunUntil(Func<bool> done, float seconds)
    {
        // Frames are counted at 30 per second, so RunUntil(done, 5) runs at most 150 frames. The
        // condition is checked before each frame, so nothing runs if it already holds; on timeout
        // it returns quietly and the asserts that follow catch it.
        for (int i = 0; i < seconds * 30 && !done(); i++) Game.Run("frames 1");
    }

    // ---------------------------------------------------------------- the story fight, watched frame by frame

    class Watch
    {
        /// <summary>
        /// Wave indices posted on GAME_NEXT_WAVE, in posting order.
        /// </summary>
        public List<int> waves;
        /// <summary>
        /// deaths counts CHARACTER_DEAD posts; missionDay, gold and day are profile values read
        /// while the win view shows.
        /// </summary>
        public int deaths, exceptions, missionDay, gold, day;
        /// <summary>
        /// The win view's reward text, then, after returning home, the days, arena progress and
        /// gold labels.
        /// </summary>
        public string reward, days, progress, goldText;
        public HashSet<CameraMode> modes = new HashSet<CameraMode>();
        public HashSet<CharacterState> opponentStates = new HashSet<CharacterState>();
        /// <summary>
        /// minTimeScale and lowestBar start at 1 so Min can only lower them; lowestBar is the
        /// smallest x scale seen on any opponent's blood bar, and walked is the farthest the first
        /// player got to the right of its first x.
        /// </summary>
        public float minTimeScale = 1, timeScaleAfter, lowestBar = 1, walked;
        /// <summary>
        /// Each flag is OR-ed frame by frame, so a single frame is enough to set it.
        /// </summary>
        public bool projectile, cure, healed, effectsBackInPool;
        /// <summary>
        /// Counts particle objects switching from inactive in one frame to active in a later one,
        /// that is, pooled effects played again.
        /// </summary>
        public int effectPlays;
        public float playersOutput, opponentsSuffer, playersSuffer, opponentsOutput;
        /// <summary>
        /// The time column of opponents 100 to 103, in that order.
        /// </summary>
        public List<float> deathTimes = new List<float>();
    }

    /// <summary>
    /// Lazy, so the story fight runs only once, on the first fact that asks, and every story fact
    /// reads the same record, even after other facts boot the game again.
    /// </summary>
    static readonly Lazy<Watch> storyWin = new Lazy<Watch>(WatchStoryWin);

    /// <summary>A strong team through stage 0 (two waves), from the home menu's arena button to home again.</summary>
    static Watch WatchStoryWin()
    {
        var w = new Watch();
        Game.Boot();
        // The returned ids are kept for reading each player's statistics after the win.
        var team = Team("115", "116", "118", "119");
        // Both listeners are added before the arena click, so the post for wave 0 is caught.
        var waves = Listen(XJEventType.GAME_NEXT_WAVE);
        var dead = Listen(XJEventType.CHARACTER_DEAD);
        // A startX of 0 means not yet taken; the first frame that has a loader records the first
        // player's x.
        float startX = 0;
        // Last seen activeSelf of each particle object, compared on the next frame to detect a new
        // play.
        var effects = new Dictionary<GameObject, bool>();
        // The hook runs after every frame until the run ends, so it also samples the win view and
        // the walk home.
        EngineHost.OnFrame += () =>
        {
            // Frames before the fight scene has a loader and a camera are skipped.
            if (CharacterLoader.Instance == null || CameraMove.Instance == null) return;
            if (startX == 0) startX = Players[0].transform.position.x;
            w.walked = Mathf.Max(w.walked, Players[0].transform.position.x - startX);
            w.modes.Add(CameraMove.Instance.CameraMode);
            w.minTimeScale = Mathf.Min(w.minTimeScale, Time.timeScale);
            foreach (var o in Opponents)
            {
                w.opponentStates.Add(o.State);
                // The bar's x scale is the value the combat fact compares with 0.5.
                w.lowestBar = Mathf.Min(w.lowestBar, o.GetComponent<BloodPanel>().bar.transform.localScale.x);
            }
            foreach (var c in Players.Concat(Opponents))
            {
                w.cure |= c.GetComponent<BuffCure>() != null;
                // Any shown text on a fighter that starts with "+" counts as a heal number;
                // inactive texts are skipped.
                w.healed |= c.GetComponentsInChildren<UnityEngine.UI.Text>(false).Any(t => t.text.StartsWith("+"));
            }
            // Effects are searched both under the fighters and under the pool root, inactive ones
            // included, so effects in use and effects returned are both tracked.
            foreach (var p in Players.Concat(Opponents).SelectMany(c => c.GetComponentsInChildren<ParticlePoolObject>(true))
                .Concat(ResourceManager.Instance.GetComponentsInChildren<ParticlePoolObject>(true)))
            {
                bool was;
                // A play counts only when the object was seen inactive on an earlier frame; an
                // object first seen active counts nothing.
                if (p.gameObject.activeSelf && effects.TryGetValue(p.gameObject, out was) && !was) w.effectPlays++;
                effects[p.gameObject] = p.gameObject.activeSelf;
            }
            // Only active projectiles under the pool root count.
            w.projectile |= ResourceManager.Instance.GetComponentsInChildren<Projectile>(false).Length > 0;
        };
        Game.Run("click " + Home + "arena");
        // Up to 90 seconds (2700 frames) for the win view to show.
        RunUntil(() => Game.Shown("Canvas/FightView/win"), 90);
        Game.Run("wait 1");
        w.waves = Waves(waves);
        w.deaths = dead.Count;
        w.reward = Game.Text("Canvas/FightView/win/reward");
        w.timeScaleAfter = Time.timeScale;
        // Back in the pool, or stopped with the fighter that died under it.
        w.effectsBackInPool = effects.Keys.All(e => e.transform.parent == ResourceManager.Instance.transform
            ? !e.activeSelf && e.GetComponent<PoolObject>().isPooled : !e.transform.parent.gameObject.activeSelf);
        foreach (var id in team) { w.playersOutput += Stats(id)[0]; w.playersSuffer += Stats(id)[1]; }
        // Opponents are read by the fixed ids 100 to 103; an id without a row adds zeros and a
        // zero time.
        foreach (var id in new[] { "100", "101", "102", "103" })
        {
            w.opponentsOutput += Stats(id)[0];
            w.opponentsSuffer += Stats(id)[1];
            w.deathTimes.Add(Stats(id)[2]);
        }
        w.missionDay = Profile.MissionDay;
        w.gold = Profile.Gold;
        w.day = Profile.AccumulatedDay;
        // Three seconds after the home click let the home scene load before its labels are read.
        Game.Run("click Canvas/FightView/win/home", "wait 3");
        w.days = Game.Text(Home + "Image_survive/days");
        w.progress = Game.Text(Home + "arena/Text");
        w.goldText = Game.Text(Home + "Image_gold/Text");
        // Counts exceptions over the whole run, including those thrown in the frame hook.
        w.exceptions = EngineHost.ExceptionCount;
        return w;
    }

    [Fact]
    public void StoryFightWonOverWavesMovesMissionDayGoldAndDay()
    {
        var w = storyWin.Value;
        Assert.Equal(new[] { 0, 1 }, w.waves);
        Assert.Equal("+30", w.reward);
        // Gold is 40 at boot plus the reward of 30, giving 70.
        Assert.Equal(new[] { 1, 70, 1 }, new[] { w.missionDay, w.gold, w.day });
        // As in the loss fact, the days label reads one more than AccumulatedDay, and progress
        // reads MissionDay + 1 of 3.
        Assert.Equal(new[] { "2", "2/3", "70" }, new[] { w.days, w.progress, w.goldText });
        Assert.Equal(0, w.exceptions);
    }

    [Fact]
    public void CombatWalksShootsLaunchesCuresAndKills()
    {
        var w = storyWin.Value;
        Assert.True(w.walked > 2, "the team walked at the enemy");
        Assert.True(w.projectile, "a projectile flew");
        Assert.Contains(CharacterState.BEATUP, w.opponentStates);
        Assert.True(w.cure && w.healed, "the cure buff healed");
        Assert.True(w.lowestBar < 0.5f, "a blood bar went down");
        // Every CHARACTER_DEAD post of the run counts, from players and opponents alike.
        Assert.Equal(5, w.deaths);

        // A fireball burns each enemy it passes once, the one behind the front one too.
        Game.Boot();
        Team("113");
        Enter("arena");
        Character me = Players[0], front = Opponents[0], behind = Opponents[1];
        Vector3 at = me.transform.position;
        // Both are pinned every frame so walking and knock-back cannot move them: front 2 units
        // and behind 2.38 units to the right of the player's start, both in the fireball's path.
        EngineHost.OnFrame += () =>
        {
            front.transform.position = at + new Vector3(2, 0, 0);
            behind.transform.position = at + new Vector3(2.38f, 0, 0);
        };
        // With crit at 0 no hit doubles, so the blood values below are exact.
        me.CharacterData.crit = 0;
        RunUntil(() => front.Blood < 60, 5);
        // The extra half second lets the fireball reach the fighter behind.
        Game.Run("wait 0.5");
        Assert.Equal(31f, front.Blood, 3);   // 25 x 1.2 - 1 each
        Assert.Equal(41f, behind.Blood, 3);
        // A smash knocks its target back from the box.
        float x = me.transform.position.x;
        // The box sits at x 100, to the player's right, so the knock-back pushes the player left:
        // 0.6 units within the half second below.
        Hit(me, "d_smash", front);
        Game.Run("wait 0.5");
        Assert.Equal(x - 0.6f, me.transform.position.x, 3);
    }

    [Fact]
    public void DeathsShakeTheCameraAndTheLastOneZoomsInSlowMotion()
    {
        var w = storyWin.Value;
        Assert.Contains(CameraMode.Shake, w.modes);
        Assert.Contains(CameraMode.Zoom, w.modes);
        // Half speed is the slowest time scale seen, and full speed is back by the time the record
        // is taken.
        Assert.Equal(0.5f, w.minTimeScale);
        Assert.Equal(1f, w.timeScaleAfter);
    }

    [Fact]
    public void HitEffectsComeFromThePoolAndGoBack()
    {
        var w = storyWin.Value;
        Assert.True(w.effectPlays > 0, "pooled effects were played again");
        Assert.True(w.effectsBackInPool, "every effect went back to the pool");
    }

    [Fact]
    public void FightStatisticsCountDamageBothWaysAndTimeToDeath()
    {
        var w = storyWin.Value;
        Assert.True(w.playersOutput > 0);
        // Each hit counts for the hitter and the target; a cure counts as a hit of negative value.
        Assert.Equal(w.playersOutput + w.opponentsOutput, w.playersSuffer + w.opponentsSuffer, 3);
        Assert.True(w.playersOutput < w.opponentsSuffer, "the cures counted");
        // Every opponent lived more than 2.5 seconds; an opponent without a row would read 0 and
        // fail here.
        Assert.All(w.deathTimes, t => Assert.True(t > 2.5f));
    }

    // ---------------------------------------------------------------- the other fights

    [Fact]
    public void StoryFightLostByWeakTeamKeepsStageAndGold()
    {
        Game.Boot();
        Team("100");
        Enter("arena");
        // A collider on the enemies' layer that is no hurt box takes no hit and stops none.
        var front = Opponents[0];
        var rock = new GameObject("rock");
        rock.layer = LayerMask.NameToLayer("Opponent");
        rock.AddComponent<BoxCollider2D>();
        // Parented with worldPositionStays false, so the rock sits at the front enemy's origin,
        // right where hits on that enemy land.
        rock.transform.SetParent(front.transform, false);
        // Up to 60 seconds (1800 frames) for the defeat view.
        RunUntil(() => Game.Shown("Canvas/FightView/fail"), 60);
        // The front enemy still lost blood, so the rock neither absorbed nor blocked the hits.
        Assert.True(front.Blood < front.MaxBlood);
        Assert.Equal("Defeat...", Game.Text("Canvas/FightView/fail/title"));
        Game.Run("click Canvas/FightView/fail/home", "wait 3");
        Assert.Equal(new[] { "2", "1/3", "40" }, new[] { Game.Text(Home + "Image_survive/days"), Game.Text(Home + "arena/Text"), Game.Text(Home + "Image_gold/Text") });
        // After a loss only the days label moved: MissionDay 0 and gold 40, as at boot.
        Assert.Equal(new[] { 0, 40, 1 }, new[] { Profile.MissionDay, Profile.Gold, Profile.AccumulatedDay });
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void HuntWonPaysHuntRewardAndMovesHuntDay()
    {
        Game.Boot();
        Team("110", "112");
        Enter("mission");
        // A hunt shows the hunt background instead of the main one.
        Assert.True(Game.Shown("FightSceneManager/bg_hunt") && !Game.Shown("FightSceneManager/bg_main"));
        RunUntil(() => Game.Shown("Canvas/FightView/win"), 60);
        Assert.Equal("+20", Game.Text("Canvas/FightView/win/reward"));
        Game.Run("click Canvas/FightView/win/home", "wait 3");
        // Gold 40 + 20 = 60; HuntDay moves to 1 while MissionDay stays 0.
        Assert.Equal(new[] { 1, 60, 1, 0 }, new[] { Profile.HuntDay, Profile.Gold, Profile.AccumulatedDay, Profile.MissionDay });
        Assert.Equal("60", Game.Text(Home + "Image_gold/Text"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact] // the continue answer (the reset answer ends the trophy rules below)
    public void ClearingLastStageShowsRewardBestScoreAndContinuesHome()
    {
        Game.Boot();
        // Starts at MissionDay 2 (progress later reads 3/3) and AccumulatedDay 7, which this fight
        // raises to the score of 8.
        Profile.MissionDay = 2;
        Profile.AccumulatedDay = 7;
        Team("115", "116", "118", "119");
        var log = new System.IO.StringWriter();
        var stdout = Console.Out;
        // The submission is seen only as a printed line, so stdout is captured during the fight;
        // the finally restores it even if a wait throws.
        Console.SetOut(log);
        try
        {
            Enter("arena");
            RunUntil(() => Game.Shown("Canvas/ClearanceTipView"), 120);
        }
        finally { Console.SetOut(stdout); }
        const string tip = "Canvas/ClearanceTipView/bg/", reward = "Canvas/ClearanceRewardView/bg/";
        Assert.Equal(new[] { "8", "8", "Cleared! Try to beat your best with fewer days." },
            new[] { Game.Text(tip + "finalscore/score"), Game.Text(tip + "bestscore/score"), Game.Text(tip + "describe1") });
        Assert.Contains("score 8 submitted", log.ToString());
        // A clear shows the clearance views instead of the win view.
        Assert.False(Game.Shown("Canvas/FightView/win"));
        Game.Run("click " + tip + "return");
        Assert.Equal("UI/cup_gold", Game.Sprite(reward + "trophy"));
        Assert.Equal("You won the Gold Cup", Game.Text(reward + "describe"));
        // Gold 40 + 200 = 240, and both the cup key and the best score are stored.
        Assert.Equal(new[] { 2, 240, 8, 1, 8 }, new[] { Profile.MissionDay, Profile.Gold, Profile.AccumulatedDay,
            PlayerPrefs.GetInt("gold_cup"), PlayerPrefs.GetInt("historybestscore") });
        Assert.True(PlayerPrefs.HasKey("TrophyHasBeenGiven"));
        Game.Run("click " + reward + "continue");
        Assert.StartsWith("All stages cleared", Game.Text("Canvas/UiCommonView/background/describe1"));
        Game.Run("click Canvas/UiCommonView/background/tcancel", "wait 3");
        Assert.Equal("HomeScene", EngineHost.LoadedScene);
        // Days label 9 is AccumulatedDay 8 + 1.
        Assert.Equal(new[] { "9", "3/3", "240" }, new[] { Game.Text(Home + "Image_survive/days"), Game.Text(Home + "arena/Text"), Game.Text(Home + "Image_gold/Text") });
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    // ---------------------------------------------------------------- rules the fights rest on

    [Fact]
    public void WaveAdvancesOnlyWhenItsLastOpponentFallsAndASecondClearIsAPlainWin()
    {
        Game.Boot();
        Profile.MissionDay = 2;
        // The key is already present, as after a first clear, so finishing the last stage counts
        // as a repeat.
        PlayerPrefs.SetString("TrophyHasBeenGiven", "TrophyOwner");
        Team("100");
        var waves = Listen(XJEventType.GAME_NEXT_WAVE);
        var clear = Listen(XJEventType.GAME_CLEAR);
        Enter("arena");
        Kill(Opponents[0]);
        Kill(Opponents[1]);
        Game.Run("wait 3");
        // Two of the first wave's three opponents have fallen: three seconds later only wave 0 has
        // been posted.
        Assert.Equal(new[] { 0 }, Waves(waves));
        Kill(Opponents[2]);
        // The third death posts wave 1.
        RunUntil(() => waves.Count == 2, 10);
        // Iterates a copy, so the loop never walks the live list while fighters die.
        foreach (var o in Opponents.ToList()) Kill(o);
        RunUntil(() => waves.Count == 3, 10);
        Assert.Equal(new[] { 0, 1, 2 }, Waves(waves));
        foreach (var o in Opponents.ToList()) Kill(o);
        RunUntil(() => Game.Shown("Canvas/FightView/win"), 10);
        // The last stage stays the current one; an earlier clear makes this a plain win.
        Assert.Empty(clear);
        Assert.Equal("+200", Game.Text("Canvas/FightView/win/reward"));
        // 40 + 200 = 240, and MissionDay stays at 2.
        Assert.Equal(new[] { 2, 240, 1 }, new[] { Profile.MissionDay, Profile.Gold, Profile.AccumulatedDay });
    }

    [Fact]
    public void PlayerWipeFailsOnceCountingOnlyFilledSlots()
    {
        Game.Boot();
        // Slots 1 and 3 filled and slot 2 empty; Players then holds only the two fighters, so
        // Players[1] is the one from slot 3.
        Team("100", null, "101");
        var fail = Listen(XJEventType.GAME_END_FAIL);
        Enter("arena");
        Kill(Players[0]);
        // 2.5 seconds after the first death no fail has been posted, so the empty slot is not
        // counted as a fallen fighter.
        Game.Run("wait 2.5");
        Assert.Empty(fail);
        Kill(Players[1]);
        Game.Run("wait 2.5");
        Assert.Single(fail);
        Assert.True(Game.Shown("Canvas/FightView/fail"));
        // The enemies falling after the wipe, the last wave's too, win nothing.
        foreach (var o in Opponents.ToList()) Kill(o);
        RunUntil(() => Opponents.All(o => o.State != CharacterState.DEAD), 10);
        foreach (var o in Opponents.ToList()) Kill(o);
        Game.Run("wait 3");
        Assert.Single(fail);
        // Nothing is paid or advanced after the wipe: MissionDay 0 and gold 40, as at boot.
        Assert.Equal(new[] { 0, 40, 1 }, new[] { Profile.MissionDay, Profile.Gold, Profile.AccumulatedDay });
    }

    [Fact]
    public void NoticeWhoseLastListenerLeftOnlyWarns()
    {
        // A manager built directly, not the singleton, so no game boot is needed.
        var events = new XJEventManager();
        EventHandler listener = (s, e) => { };
        events.AddListener(XJEventType.GAME_END_WIN, listener);
        events.RemoveListener(XJEventType.GAME_END_WIN, listener);
        // Posting with no listener left must not throw; the fact passes by reaching its end.
        events.PostNotification(XJEventType.GAME_END_WIN, null, null);
    }

    [Fact]
    public void HitsTakeAttackTimesRateLessDefenceDoubleOnCritAndStayWithinBlood()
    {
        Game.Boot();
        var team = Team("119");
        Enter("arena");
        Character me = Players[0], a = Opponents[0], b = Opponents[1];   // 119: attack 39; 100 and 102: defence 1
        me.CharacterData.crit = 0;
        Hit(a, "d_claw", me);                    // 39 x 1.0 - 1
        Assert.Equal(22f, a.Blood, 3);
        Hit(a, "d_cure", me);                    // 39 x 0 - 1 heals 1
        Assert.Equal(23f, a.Blood, 3);
        Hit(b, "d_cure", me);                    // at full blood: kept at MaxBlood
        Assert.Equal(70f, b.Blood, 3);
        // The claw's 38 plus -1 for each of the two cures gives 36 output; the player's suffer
        // column stays 0.
        Assert.Equal(new[] { 36f, 0f }, Stats(team[0]).Take(2));   // the cures count as hits of -1
        me.AttackValue = 10;
        Hit(b, "d_stun", me);                    // 10 x 0.8 - 1, and stunned
        Assert.Equal(63f, b.Blood, 3);
        Assert.Equal(CharacterState.DAMAGED, b.State);
        Hit(b, "d_launch", me);                  // a launch wins over the stun
        Assert.Equal(CharacterState.BEATUP, b.State);
        me.AttackValue = 39;
        me.CharacterData.crit = 1;
        Hit(a, "d_claw", me);                    // a crit doubles to 76, blood stops at 0
        Assert.Equal(0f, a.Blood);
        Assert.Equal(CharacterState.DEAD, a.State);
        Assert.Equal(38f - 1f + 76f, Stats("100")[1], 3);   // the statistics count the hit, overkill included
    }

    [Fact]
    public void AttackIsTheFirstReadyOneAtTheNearestTargetOnTheLane()
    {
        Game.Boot();
        Team("102");                             // attacks listed last first: a_smash, a_claw
        Enter("arena");
        Character me = Players[0], far = Opponents[0], near = Opponents[1];
        var attacks = me.Attacks;
        Vector3 at = me.transform.position;
        // far is 0.8 units to the right, on the player's own lane.
        far.transform.position = at + new Vector3(0.8f, 0, 0);
        near.transform.position = at + new Vector3(-0.5f, 1.5f, 0);   // nearer but on another lane
        Assert.True(attacks.WantsAttack());
        Assert.Equal("a_claw", attacks.CurrentAttackData.id);       // a_smash is not ready at start
        attacks.Attack();
        // Facing 1 means the player turned right, toward far.
        Assert.Equal(1, me.LastFacedDirection);
        attacks.FinishAttack();
        // CooldownTimers follows the listed order: index 0 is a_smash and index 1 a_claw, whose
        // 0.8 starts only at FinishAttack.
        Assert.Equal(0.8f, attacks.CooldownTimers[1]);               // the cooldown starts when it ends
        Assert.False(attacks.WantsAttack());

        // near is moved onto the lane, 0.5 to the left, and is now the nearest target.
        near.transform.position = at + new Vector3(-0.5f, 0, 0);
        attacks.CooldownTimers[0] = 0;
        attacks.CooldownTimers[1] = 0;
        Assert.True(attacks.WantsAttack());
        Assert.Equal("a_smash", attacks.CurrentAttackData.id);      // both ready: the first listed
        attacks.Attack();
        // -1: the player turned left to face near.
        Assert.Equal(-1, me.LastFacedDirection);
        attacks.FinishAttack();

        // Both targets are 5 units away, beyond every attack's range.
        far.transform.position = near.transform.position = at + new Vector3(5, 0, 0);
        attacks.CooldownTimers[1] = 0;
        Assert.False(attacks.WantsAttack());                         // out of range: walk at it
        Assert.Equal(Direction.Right, me.moveDirection.horizontalDirection);
    }

    [Fact]
    public void HuntDrawsEnemiesOfTheDaysQualitiesAndStaysOnTheLastDay()
    {
        Game.Boot();
        Profile.HuntDay = 5;                     // qualities 3, 2, 1 and an empty slot
        Team("100");
        Enter("mission");
        // Opponents come in slot order, and the empty fourth slot spawns no fighter.
        Assert.Equal(new[] { 3, 2, 1 }, Opponents.Select(o => o.CharacterData.quality));
        foreach (var o in Opponents.ToList()) Kill(o);
        RunUntil(() => Game.Shown("Canvas/FightView/win"), 10);
        Assert.Equal("+300", Game.Text("Canvas/FightView/win/reward"));
        // HuntDay stays at 5, and gold is 40 + 300 = 340.
        Assert.Equal(new[] { 5, 340 }, new[] { Profile.HuntDay, Profile.Gold });
    }

    [Fact]
    public void TrophyFollowsDayRangesBestScoreKeepsFewestDaysAndResetKeepsBoth()
    {
        Game.Boot();
        var contexts = Singleton<ContextManager>.Instance;
        // days, trophy, its title key, then the best shown, the text key and whether it is submitted
        var runs = new[]
        {
            new object[] { 21, "cuprum", "Bronze", 21, "Cleared!", true },   // the first clear sets the best
            new object[] { 20, "slivery", "Silver", 20, "New record!", true },
            new object[] { 11, "slivery", "Silver", 11, "New record!", true },
            new object[] { 10, "gold", "Gold", 10, "New record!", true },
            new object[] { 6, "gold", "Gold", 6, "New record!", true },
            new object[] { 5, "monster", "Monster", 5, "New record!", true },
            new object[] { 30, "cuprum", "Bronze", 5, "Cleared!", false },   // more days keep the best
        };
        var stdout = Console.Out;
        // Each row pushes a reward context at its day count and checks both views; captured
        // console output shows whether the score was submitted.
        foreach (var r in runs)
        {
            Profile.AccumulatedDay = (int)r[0];
            var log = new System.IO.StringWriter();
            Console.SetOut(log);
            try { contexts.Push(new ClearanceRewardContext()); }
            finally { Console.SetOut(stdout); }
            Assert.Equal("UI/cup_" + r[1], Game.Sprite("Canvas/ClearanceRewardView/bg/trophy"));
            Assert.Equal("You won the " + r[2] + " Cup", Game.Text("Canvas/ClearanceRewardView/bg/describe"));
            Assert.Equal(r[3].ToString(), Game.Text("Canvas/ClearanceTipView/bg/bestscore/score"));
            Assert.StartsWith((string)r[4], Game.Text("Canvas/ClearanceTipView/bg/describe1"));
            // Only the first clear and each new best print the submission; the 30-day row does
            // not.
            Assert.Equal((bool)r[5], log.ToString().Contains("score " + r[0] + " submitted"));
            Game.Run("click Canvas/ClearanceTipView/bg/return");
            // Every context but the last is popped, leaving the last for the continue and reset
            // answers below.
            if (r != runs.Last()) contexts.Pop();
        }
        // Each push paid 200: 7 rows on top of the 40 gold at boot.
        Assert.Equal(40 + 7 * 200, Profile.Gold);
        // A team is saved just before the reset, so the asserts below can check that the reset
        // clears it.
        Team("100");
        // tconfirm is the reset answer, which returns home as a new game.
        Game.Run("click Canvas/ClearanceRewardView/bg/continue", "click Canvas/UiCommonView/background/tconfirm", "wait 3");
        Assert.Equal("HomeScene", EngineHost.LoadedScene);
        // Home shows the values of a fresh boot: days 1, stage 1/3, gold 40.
        Assert.Equal(new[] { "1", "1/3", "40" }, new[] { Game.Text(Home + "Image_survive/days"), Game.Text(Home + "arena/Text"), Game.Text(Home + "Image_gold/Text") });
        // The best score of 5 and all four cups outlast the reset.
        Assert.Equal(new[] { 5, 1, 1, 1, 1 }, new[] { "historybestscore", "cuprum_cup", "silver_cup", "gold_cup", "monster_cup" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Equal(new[] { "-1", "-1", "-1", "-1" }, Profile.CurrentPlayerTeam);
        Assert.False(PlayerPrefs.HasKey("Team_1"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }
}
