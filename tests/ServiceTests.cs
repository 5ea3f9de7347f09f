/*
 * Exercises the game's services and small components outside the home menu flow. These include
 * music and tone batching, the online config fetched from a local config server, claim timers, ad
 * and coin buttons, toasts and dialogs, the SQLite profile and table helpers, and assorted
 * utilities and Android listener proxies. Most tests boot through the Game harness, act on
 * singletons or hand-built objects, and then read the harness log, PlayerPrefs or UI state. Make
 * and Label build bare UI objects for components tested without a prefab. WithConfigServer wraps a
 * test in a config server fed from a temp file and clears the environment variables it set
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using PelviNia.AndroidNativeAudio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class ServiceTests
{
    /// <summary>
    /// Everything the harness has printed so far, as one string.
    /// </summary>
    static string Log { get { return Game.Output.ToString(); } }

    /// <summary>
    /// Counts non-overlapping matches of text in the log. Escaping makes the dots in names like
    /// "UI_Click.mp3" match literally.
    /// </summary>
    static int Count(string text) { return Regex.Matches(Log, Regex.Escape(text)).Count; }

    /// <summary>
    /// Adds Image and Button before T, so the component under test finds an image to fill and a
    /// button to click. The object name doubles as the path a "click" command uses.
    /// </summary>
    static T Make<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Gives a button a child Text that the component can write its label into.
    /// </summary>
    static Text Label(Component parent)
    {
        var text = new GameObject("text").AddComponent<Text>();
        text.transform.SetParent(parent.transform);
        return text;
    }

    /// <summary>
    /// Binding a listener to port 0 lets the OS pick a free port, which is read and then released
    /// for the config server to take. The config text goes to a temp file. That file's path and the
    /// server URL on that port reach the game and the server through environment variables. The
    /// finally block stops the server and clears both variables even when the body fails.
    /// </summary>
    static void WithConfigServer(string config, Action<int> body)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string data = Path.GetTempFileName();
        File.WriteAllText(data, config);
        Environment.SetEnvironmentVariable("CONFIG_SERVER_DATA", data);
        Environment.SetEnvironmentVariable("ONLINE_CONFIG_URL", "http://127.0.0.1:" + port + "/onlineconfig/config.php?appkey=");
        ConfigServer.Start(port);
        try
        {
            body(port);
        }
        finally
        {
            ConfigServer.Stop();
            Environment.SetEnvironmentVariable("CONFIG_SERVER_DATA", null);
            Environment.SetEnvironmentVariable("ONLINE_CONFIG_URL", null);
        }
    }

    [Fact]
    public void MusicFollowsScenesAndAppPause()
    {
        Game.Boot();
        // Each scene or view has its own track: home music on boot, then the lab's track once it
        // opens.
        Assert.Matches(@"play music \d+ \(sound/music/Music_HomeScene", Log);
        Game.Run("click Canvas/HomeSceneMainMenuView/lib", "wait 1");
        Assert.Matches(@"play music \d+ \(sound/music/Music_CompoundView", Log);
        EngineHost.ApplicationPause(true);
        Assert.Matches(@"pause all music: .*Music_CompoundView", Log);
        EngineHost.ApplicationPause(false);
        Assert.Matches(@"resume all music: .*Music_CompoundView", Log);
        // Another track stops the one playing.
        int mark = Log.Length;
        AudioManager.Instance.PlayRandomMusic(MusicType.Music_FightScene, 1);
        Assert.Matches(@"pause music \d+ \(sound/music/Music_CompoundView", Log.Substring(mark));
        // With music switched off, a pause and resume logs no second "resume all music", so the
        // count stays at 1.
        AudioManager.Instance.MusicStatus = false;
        EngineHost.ApplicationPause(true);
        EngineHost.ApplicationPause(false);
        Assert.Equal(1, Count("resume all music"));
    }

    [Fact]
    public void TonesPlayOnceABatchAndNotWhileSoundIsOff()
    {
        Game.Boot();
        var audio = AudioManager.Instance;
        while (Time.frameCount % 6 != 0) Game.Run("frames 1");
        int before = Count("UI_Click.mp3");
        audio.PlayTone(ToneType.UI_Click);
        audio.PlayTone(ToneType.UI_Click);
        audio.PlayTone(ToneType.UI_Warning);
        Game.Run("frames 5");
        Assert.Equal(before, Count("UI_Click.mp3"));
        Game.Run("frames 1");
        Assert.Equal(before + 1, Count("UI_Click.mp3"));
        Assert.Equal(1, Count("UI_Warning.mp3"));
        audio.PlayTone(ToneType.UI_Click);
        Game.Run("frames 6");
        Assert.Equal(before + 2, Count("UI_Click.mp3"));
        // Sound is off when this tone is requested, so it is dropped, even though sound is back on
        // before the next batch plays.
        audio.SoundStatus = false;
        audio.PlayTone(ToneType.UI_Click);
        audio.SoundStatus = true;
        Game.Run("frames 6");
        Assert.Equal(before + 2, Count("UI_Click.mp3"));
    }

    [Fact]
    public void OnlineConfigAnswerOverridesAndIsStored()
    {
        // The answer's "mcstrategy" section wins over stored values: d = 45 replaces the stored 55
        // and is written to config_d. MiddleAdsProp reads 0 and config_e is stored as 0 without an
        // e field, while a is never stored.
        WithConfigServer("{\"mcstrategy\": {\"a\": 1, \"b\": 2, \"c\": 4, \"d\": 45, \"f\": 0, \"h\": 2}}", port =>
        {
            Game.Boot(before: () => PlayerPrefs.SetInt("config_d", 55));
            var config = OnlineConfig.Instance;
            Assert.Equal(45, config.MixAdsProp);
            Assert.Equal(45, PlayerPrefs.GetInt("config_d"));
            Assert.Equal(0, config.MiddleAdsProp);
            Assert.Equal(0, PlayerPrefs.GetInt("config_e", -1));
            Assert.False(PlayerPrefs.HasKey("config_a"));
            Assert.Equal(RewardVideoChanel.ADMOB, PluginManager.Instance.AvailableRewardVideoChanel());
        });
    }

    [Fact]
    public void OnlineConfigErrorKeepsStoredValues()
    {
        // An answer without a "mcstrategy" section leaves the stored 55 in place and
        // RewardVideoChanel at 1. After the server stops, a reboot also keeps 55 and writes no
        // config_h.
        WithConfigServer("{\"other\": {\"d\": 45}}", port =>
        {
            Game.Boot(before: () => PlayerPrefs.SetInt("config_d", 55));
            Assert.Equal(55, OnlineConfig.Instance.MixAdsProp);
            Assert.Equal(1, OnlineConfig.Instance.RewardVideoChanel);
            ConfigServer.Stop();
            Game.Boot(before: () => PlayerPrefs.SetInt("config_d", 55));
            Assert.Equal(55, OnlineConfig.Instance.MixAdsProp);
            Assert.Equal(55, PlayerPrefs.GetInt("config_d"));
            Assert.False(PlayerPrefs.HasKey("config_h"));
        });
    }

    [Fact]
    public void ClaimTimerIsReadyThenClaimedThenWaits()
    {
        Game.Boot();
        var daily = ClaimTimerHelper.Instance.GetClaimTimer(ClaimTimerType.DailyGift);
        // A fresh daily gift is ready with no wait. Claiming restarts the wait at one full period;
        // the range of period − 2 allows for seconds passing during the test.
        daily.Refresh();
        Assert.True(daily.IsReady);
        Assert.Equal(0, daily.GetTimeToClaim());
        daily.Claim();
        daily.Refresh();
        Assert.False(daily.IsReady);
        Assert.Equal(0, daily.ContinuePeriods);
        Assert.InRange(daily.GetTimeToClaim(), daily.period - 2, daily.period);
    }

    [Fact]
    public void ClaimTimerReadinessFollowsStoredStamp()
    {
        int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        // The recruit stamp is stored 3500 s in the past before boot. It must not make the special
        // reward ready, whose ContinuePeriods reads −1.
        Game.Boot(before: () => PlayerPrefs.SetInt("recruiting_refresh_time_stamp", now - 3500));
        var special = ClaimTimerHelper.Instance.GetClaimTimer(ClaimTimerType.SpecialReward);
        special.Refresh();
        Assert.False(special.IsReady);
        Assert.Equal(-1, special.ContinuePeriods);
        var recruit = ClaimTimerHelper.Instance.GetClaimTimer(ClaimTimerType.RecruitingRefresh);
        recruit.Refresh();
        Assert.False(recruit.IsReady);
        // 95..100 s left implies a 3600 s period: 3600 − 3500 = 100, minus the seconds spent
        // booting.
        Assert.InRange(recruit.GetTimeToClaim(), 95, 100);
        // Taking the stamp from TimeManager makes its age exactly 3600 s by the game's own clock,
        // which is enough to be ready.
        PlayerPrefs.SetInt("recruiting_refresh_time_stamp", TimeManager.Instance.TimeStamp - 3600);
        recruit.Refresh();
        Assert.True(recruit.IsReady);
    }

    [Fact]
    public void AdCoinAndWatchAdButtonsPayOnFinishedVideo()
    {
        Game.Boot();
        int paid = 0;
        var progress = Make<ButtonAdsProgress>("ads");
        progress.progressBar = progress.GetComponent<Image>();
        progress.progressText = Label(progress);
        // With adsNotAccumulate and adsNeed 5, one click shows 1/5 and fills 1 / 5 = 0.2 of the
        // bar. It also raises the profile's AdsCount to 1.
        var perTime = new ZendaRaObject { adsNotAccumulate = true, adsNeed = 5 };
        progress.Init(perTime, () => paid++);
        Assert.Equal("0/5", progress.progressText.text);
        Game.Run("click ads");
        Assert.Equal("1/5", progress.progressText.text);
        Assert.Equal(0.2f, progress.progressBar.fillAmount, 3);
        Assert.Equal(1, StrategyGameData.Instance.profile.AdsCount);
        // Without the flag the button reads 2/3 after its first click, following the profile's
        // AdsCount. paid reaching 2 shows the reward callback ran after both clicks.
        progress.Init(new ZendaRaObject { adsNeed = 3 }, () => paid++);
        Game.Run("click ads");
        Assert.Equal("2/3", progress.progressText.text);
        Assert.Equal(2, paid);

        var watch = Make<ButtonWatchAds>("watch");
        watch.buttonText = Label(watch);
        // The label comes from key 43 and a finished video pays. With the channel set to NONE, the
        // label switches to key 46 and a click pays nothing.
        watch.Init("43", () => paid++);
        Assert.Equal(LTLocalization.GetText("43"), watch.buttonText.text);
        Game.Run("click watch");
        Assert.Equal(3, paid);
        OnlineConfig.Instance.RewardVideoChanel = (int)RewardVideoChanel.NONE;
        watch.Init("43", () => paid++);
        Assert.Equal(LTLocalization.GetText("46"), watch.buttonText.text);
        Game.Run("click watch");
        Assert.Equal(3, paid);

        Make<ButtonCoin>("coin").Init(perTime, null, GameCashType.GOLD, null);
        // Waiting six frames first flushes earlier tones, so the coin click adds exactly one click
        // tone.
        Game.Run("frames 6");
        int clicks = Count("UI_Click.mp3");
        Game.Run("click coin", "frames 6");
        Assert.Equal(clicks + 1, Count("UI_Click.mp3"));
    }

    [Fact]
    public void ToastStylesShowTipAfterTheirAnimation()
    {
        Game.Boot();
        foreach (ToastStyle style in Enum.GetValues(typeof(ToastStyle)))
        {
            ContextManager.Instance.Push(new ToastContext("hello", style));
            // Every style but NONE keeps the tip hidden until its animation ends. After 20 frames
            // every style shows the tip and the content, and the mask click closes the toast
            // before the next push.
            Assert.Equal(style == ToastStyle.NONE, Game.Shown("Canvas/Toast/BG/tip"));
            Game.Run("frames 20");
            Assert.True(Game.Shown("Canvas/Toast/BG/tip"));
            Assert.Equal("hello", Game.Text("Canvas/Toast/BG/content"));
            Game.Run("click Canvas/Toast/mask");
        }
        // A fade cut short leaves the next fade its full alpha.
        ContextManager.Instance.Push(new ToastContext("fade", ToastStyle.FADE));
        // This fade is closed after one frame. The next fade must still reach about 0.8 alpha,
        // checked to one decimal place.
        Game.Run("frames 1", "click Canvas/Toast/mask");
        ContextManager.Instance.Push(new ToastContext("fade", ToastStyle.FADE));
        Game.Run("frames 20");
        Assert.Equal(0.8f, Game.Find("Canvas/Toast/BG").GetComponent<Image>().color.a, 1);
        Game.Run("click Canvas/Toast/mask");
        // The test expects an out-of-range style to leave the tip hidden after 12 frames.
        ContextManager.Instance.Push(new ToastContext("odd", (ToastStyle)9));
        Game.Run("frames 12");
        Assert.False(Game.Shown("Canvas/Toast/BG/tip"));
    }

    [Theory]
    [InlineData(UiLayoutType.normal_twoBtn, "describe", "confirm", "cancel")]
    [InlineData(UiLayoutType.special_twoBtn, "describe1", "tconfirm", "tcancel")]
    [InlineData(UiLayoutType.normal_oneBtn, "describe", null, "dcancel")]
    [InlineData(UiLayoutType.special_oneBtn, "describe1", null, "dcancel")]
    public void DialogLayoutsShowTheirTextsAndButtons(UiLayoutType layout, string text, string confirm, string cancel)
    {
        Game.Boot();
        int confirmed = 0, cancelled = 0;
        bool special = text == "describe1";
        // Special layouts take a title key plus a text key and write the text to describe1 with
        // describe2 shown. Normal layouts write the text to describe.
        ContextManager.Instance.Push(special
            ? new UiCommonViewContext("6", "49", () => confirmed++, () => cancelled++, layout)
            : new UiCommonViewContext("49", () => confirmed++, () => cancelled++, layout));
        const string Bg = "Canvas/UiCommonView/background/";
        Assert.Equal(special ? "Trophies are won by clearing every stage.\nThe fewer days you need, the finer the trophy." : LTLocalization.GetText("49"), Game.Text(Bg + text));
        Assert.Equal(special, Game.Shown(Bg + "describe2"));
        Assert.Equal(!special, Game.Shown(Bg + "describe"));
        if (confirm != null) Game.Run("click " + Bg + confirm);
        Game.Run("click " + Bg + cancel);
        Assert.Equal(confirm != null ? 1 : 0, confirmed);
        Assert.Equal(1, cancelled);
        // Passing false counts only active buttons: one-button layouts keep only dcancel, and
        // two-button layouts keep two.
        Assert.Equal(confirm == null ? 1 : 2, Game.Find("Canvas/UiCommonView/background").GetComponentsInChildren<Button>(false).Length);
    }

    [Fact]
    public void DialogCoveredByAnotherViewComesBackWorking()
    {
        Game.Boot();
        int cancelled = 0;
        // Confirm pushes the coin view over the dialog, which removes the dialog's object. Popping
        // back rebuilds it with its text and a working cancel, and the cancel callback pops it,
        // leaving the home menu.
        ContextManager.Instance.Push(new UiCommonViewContext("51", () => ContextManager.Instance.Push(new BuyCoinContext()),
            () => { cancelled++; ContextManager.Instance.Pop(); }, UiLayoutType.normal_twoBtn));
        Game.Run("click Canvas/UiCommonView/background/confirm", "frames 1");
        Assert.Null(Game.Find("Canvas/UiCommonView"));
        Game.Run("click Canvas/CoinView/Return", "frames 1");
        Assert.Equal(LTLocalization.GetText("51"), Game.Text("Canvas/UiCommonView/background/describe"));
        Game.Run("click Canvas/UiCommonView/background/cancel", "frames 1");
        Assert.Equal(1, cancelled);
        Assert.Null(Game.Find("Canvas/UiCommonView"));
        Assert.True(Game.Shown("Canvas/HomeSceneMainMenuView"));
    }

    static DbAccess OpenDatabase(string folder)
    {
        // Opens the game database file in folder, with the schema script from streaming assets.
        return new DbAccess(Path.Combine(folder, "mcstrategy.db"), Path.Combine(Application.streamingAssetsPath, "schema.sql"));
    }

    [Fact]
    public void ProfileKeepsToItsOwnRowAndAShortStoredTeamIsEmptied()
    {
        Game.Boot();
        // The default profile row gets 40 gold and a one-entry team. A second profile with id 1
        // writes 55 to its own row.
        StrategyGameData.Instance.profile.Gold = 40;
        StrategyGameData.Instance.profile.CurrentPlayerTeam = new[] { "7" };
        var other = new StrategyGameProfile { id = 1 };
        other.Init(OpenDatabase(Game.DataDir));
        other.Gold = 55;
        var reloaded = new StrategyGameProfile();
        reloaded.Init(OpenDatabase(Game.DataDir));
        Assert.Equal(40, reloaded.Gold);
        // A stored team shorter than four slots is read back as four "-1" slots.
        Assert.Equal(new[] { "-1", "-1", "-1", "-1" }, reloaded.CurrentPlayerTeam);
        other.Init(OpenDatabase(Game.DataDir));
        Assert.Equal(55, other.Gold);
    }

    [Fact]
    public void DatabaseTakesValuesAsParameters()
    {
        // A fresh folder means the schema creates empty tables.
        string dir = Path.Combine(Path.GetTempPath(), "db-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        var db = OpenDatabase(dir);
        string[] cols = { "model_id", "blood", "attack_value", "defence_value" };
        // The model_id value is full of quotes and SQL text. Reading it back verbatim, with the
        // table still present, shows the values go in as parameters.
        db.InsertIntoSpecific("character", cols, new[] { "1'0); DROP TABLE character;--", "10", "2", "1" }).Close();
        string id = db.GetLastInsertRowId();
        db.InsertIntoSpecific("character", cols, new[] { "101", "5", "1", "0" }).Close();
        // UpdateInto returns the rows changed: 1 for the new character, and 0 for profile id 0,
        // which a fresh database lacks. The string "12.5" is stored as a real number.
        Assert.Equal(1, db.UpdateInto("character", new[] { "blood" }, new[] { "12.5" }, " id=" + id));
        Assert.Equal(0, db.UpdateInto("profile", new[] { "gold" }, new[] { 5 }, " id=0"));
        using (SqliteDataReader reader = db.ReadFullTable("character", " where id = " + id))
        {
            Assert.True(reader.Read());
            Assert.Equal("1'0); DROP TABLE character;--", reader.GetString(reader.GetOrdinal("model_id")));
            Assert.Equal(12.5, reader.GetDouble(reader.GetOrdinal("blood")));
        }
        // Deleting by model_id removes the second row only, so exactly one row remains until
        // DeleteContents empties the table.
        db.Delete("character", new[] { "model_id" }, new[] { "101" });
        using (SqliteDataReader reader = db.ReadFullTable("character", ""))
        {
            Assert.True(reader.Read());
            Assert.False(reader.Read());
        }
        db.DeleteContents("character");
        using (SqliteDataReader reader = db.ReadFullTable("character", "")) Assert.False(reader.Read());
    }

    [Fact]
    public void SmallPartsDoTheirPart()
    {
        Game.Boot();
        var keep = new GameObject("keep");
        var camera = new GameObject("Camera").AddComponent<Camera>();
        camera.transform.SetParent(keep.transform);
        var dontDestroy = keep.AddComponent<DontDestory>();
        var trail = new GameObject("trail").AddComponent<TrailRenderer>();
        trail.gameObject.AddComponent<TrailRenderSort>();
        var list = new GameObject("list");
        var scroll = list.AddComponent<LoopVerticalScrollRect>();
        scroll.prefabSource = new GameObject("cell");
        scroll.content = new GameObject("content").GetComponent<RectTransform>();
        scroll.totalCount = 3;
        list.AddComponent<InitOnStart>();
        var hud = new GameObject("hud").AddComponent<HUDText>();
        hud.targetPoint = hud.transform;
        hud.fonts = new List<Font> { null };
        hud.controllers = new List<RuntimeAnimatorController> { null };
        // One frame runs every Start. DontDestory hands its render texture to the child camera,
        // and TrailRenderSort sets layer "particle" with order 1. InitOnStart fills the scroll
        // with totalCount = 3 cells.
        Game.Run("frames 1");
        Assert.Same(dontDestroy.rt, camera.targetTexture);
        Assert.Equal("particle", trail.sortingLayerName);
        Assert.Equal(1, trail.sortingOrder);
        Assert.Equal(3, scroll.content.childCount);
        // Add creates a child named HUDText_ plus its text, and it is gone within 1.1 s.
        hud.Add("+5", 0, 0, 1f, true);
        Assert.Equal("+5", Game.Text("hud/HUDText_+5"));
        Game.Run("wait 1.1");
        Assert.Equal(0, hud.transform.childCount);

        ContextManager.Instance.Push(new SettingContext());
        // The mask becomes the view's first child, and clicking it closes the view.
        UIMask.Create(Color.clear, Game.Find("Canvas/SettingView").transform, true);
        Assert.Equal("mask", Game.Find("Canvas/SettingView").transform.GetChild(0).name);
        Game.Run("click Canvas/SettingView/mask");
        Assert.False(Game.Shown("Canvas/SettingView"));

        // Progress gives (0.5 − 0) / (2 − 0) = 0.25, and SmoothProgress past its end gives 1.
        // ToAbsoluteSize maps 0.5 of 1080 to 540 and caps 2000 at 1080.
        Assert.Equal(0.25f, SMTransitionUtils.Progress(0f, 2f, 0.5f));
        Assert.Equal(1f, SMTransitionUtils.SmoothProgress(0f, 1f, 3f));
        Assert.Equal(540, SMTransitionUtils.ToAbsoluteSize(0.5f, 1080));
        Assert.Equal(1080, SMTransitionUtils.ToAbsoluteSize(2000f, 1080));
        // TryAdd keeps the first value for a key and returns the dictionary for chaining;
        // AddOrReplace overwrites it.
        var dict = new Dictionary<int, string>().TryAdd(1, "a").TryAdd(1, "b");
        Assert.Equal("a", dict[1]);
        Assert.Equal("c", dict.AddOrReplace(1, "c")[1]);
        // Contains holds when every flag of the argument is set: ALL includes both sides, and
        // SIDE_LEFT alone does not.
        Assert.True(MyRaycastType.ALL.Contains(MyRaycastType.SIDES));
        Assert.False(MyRaycastType.SIDE_LEFT.Contains(MyRaycastType.SIDES));
        Assert.Equal("DuZiJiYaXue2", ParticleType.DuZiJiYaXue2.AsString());
        Assert.Equal("ATTACK", DamageType.ATTACK.AsString());
        var added = list.transform.AddChildFromPrefab(scroll.prefabSource.transform, "extra");
        Assert.Equal("extra", added.name);
        // Unity destroys objects at the end of the frame, so the count drops only after one frame.
        scroll.content.DestroyChildren();
        Game.Run("frames 1");
        Assert.Equal(0, scroll.content.childCount);
        var source = new MC_CharacterData { id = "1", modelId = "100", location = new Location(BelongTo.BAG, 2) };
        var copy = new MC_CharacterData();
        // Clone shares the Location object, so a later change to the source shows in the copy.
        copy.Clone(source);
        source.location.index = 3;
        Assert.Equal(3, copy.location.index);

        var device = AndroidJavaObject.Device;
        // Stubs every Java call: getAudioSessionId returns 7 and anything else null. The finally
        // block restores the previous device.
        AndroidJavaObject.Device = (method, args) => method.EndsWith("getAudioSessionId") ? (object)7 : null;
        try
        {
            int session = 0, sample = 0;
            var player = new AndroidJavaObject("android.media.MediaPlayer");
            // The completion and prepared listeners report the player's session id, 7. The
            // load-complete listener passes on its first int argument, 4.
            Call(new OnCompletionListener(s => session = s), "onCompletion", player);
            Assert.Equal(7, session);
            Call(new OnLoadCompleteListener(s => sample = s), "onLoadComplete", player, 4, 1);
            Assert.Equal(4, sample);
            session = 0;
            Call(new OnPreparedListener(s => session = s), "onPrepared", player);
            Assert.Equal(7, session);
        }
        finally
        {
            AndroidJavaObject.Device = device;
        }
    }

    /// <summary>
    /// The listener callbacks are non-public instance methods, so reflection invokes them the way
    /// the Java side would.
    /// </summary>
    static void Call(AndroidJavaProxy proxy, string method, params object[] args)
    {
        proxy.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(proxy, args);
    }
}
