/*
 * Drives the home scene end to end through the Game harness. Each test boots a fresh game and
 * feeds it scripted input strings such as "click <path>", "drag <from> <to>", "key",
 * "press"/"release", "wait <seconds>" and "frames <n>". It then checks UI text, sprites,
 * visibility, PlayerPrefs, the loaded scene and the harness log. BuyTeamMember is shared setup,
 * because the arena shows a toast instead of loading a fight while the team is empty. Tests that
 * set the billing service's paid flag reset it in a finally block, so later tests start unpaid.
 */
using System.IO;
using UnityEngine;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class HomeTests
{
    /// <summary>
    /// Path prefix of the home menu view; every menu button and label lookup appends a child path
    /// to it.
    /// </summary>
    const string Menu = "Canvas/HomeSceneMainMenuView/";

    /// <summary>
    /// Everything the harness has printed so far, including audio, billing and leaderboard lines,
    /// read as one string for Contains checks.
    /// </summary>
    static string Log { get { return Game.Output.ToString(); } }

    /// <summary>
    /// Opens the lab, drags the first shop monster into the first team slot and returns home. The
    /// one-second waits let each view transition finish before the next input.
    /// </summary>
    static void BuyTeamMember()
    {
        Game.Run("click " + Menu + "lib", "wait 1",
            "drag Canvas/CompoundView/ShopPanel/BornArea1/Point/MonsterItem Canvas/CompoundView/TeamPanel/Team1",
            "wait 1", "click Canvas/CompoundView/Returnmain", "wait 1");
    }

    [Fact]
    public void StartOpensDatabaseAndShowsHomeMenu()
    {
        // A fresh install must create the SQLite file in the data folder, show day 1 and 40
        // starting gold, pick the English lab sprite and raise no engine exceptions.
        Game.Boot();
        Assert.True(File.Exists(Path.Combine(Game.DataDir, "mcstrategy.db")));
        Assert.Equal("1", Game.Text(Menu + "Image_survive/days"));
        Assert.Equal("40", Game.Text(Menu + "Image_gold/Text"));
        Assert.Equal("language/en/lab", Game.Sprite(Menu + "lib/Image"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void MenuShowsSavedDaysMissionGoldAndChineseArt()
    {
        Game.Boot("Chinese");
        // The profile is changed after boot, so the menu shows the new values only once it
        // refreshes; opening and closing settings triggers that refresh.
        var profile = StrategyGameData.Instance.profile;
        profile.AccumulatedDay = 5;
        profile.MissionDay = 1;
        profile.Gold = 777;
        Game.Run("click " + Menu + "setup", "click Canvas/SettingView/bg/return");
        // Shown values run one ahead of stored ones: AccumulatedDay 5 shows as day 6, and
        // MissionDay 1 shows as 2 out of the stage count.
        Assert.Equal("6", Game.Text(Menu + "Image_survive/days"));
        Assert.Equal("2/" + StrategyGameData.Instance.stageDataList.Count, Game.Text(Menu + "arena/Text"));
        Assert.Equal("777", Game.Text(Menu + "Image_gold/Text"));
        Assert.Equal("language/cn/Arena", Game.Sprite(Menu + "arena/Image"));
    }

    [Fact]
    public void EscapeOpensQuitDialogOnlyAfterTutorial()
    {
        Game.Boot();
        Game.Run("key Escape", "frames 1");
        Assert.Equal("Do you really want to quit the game?", Game.Text("Canvas/UiCommonView/background/describe"));
        Game.Run("click Canvas/UiCommonView/background/cancel", "frames 1");
        Assert.False(Game.Shown("Canvas/UiCommonView"));
        // Clearing the "guide" flag marks the tutorial as unfinished, and from then on Escape
        // opens no dialog.
        PlayerPrefs.SetInt("guide", 0);
        Game.Run("key Escape", "frames 1");
        Assert.False(Game.Shown("Canvas/UiCommonView"));
    }

    [Fact]
    public void EmptyTeamGetsToastElseFightSceneLoads()
    {
        Game.Boot();
        // With no team member, the arena button shows the text for key 98 as a toast; tapping the
        // toast's mask closes it.
        Game.Run("click " + Menu + "arena", "frames 1");
        Assert.Equal(LTLocalization.GetText("98"), Game.Text("Canvas/Toast/BG/content"));
        Game.Run("click Canvas/Toast/mask", "frames 1");
        Assert.False(Game.Shown("Canvas/Toast"));
        BuyTeamMember();
        // Once a member is bought, the mission button loads FightScene in Hunt mode with the hunt
        // background.
        Game.Run("click " + Menu + "mission", "wait 2");
        Assert.Equal("FightScene", EngineHost.LoadedScene);
        Assert.Equal(GameMode.Hunt, StrategyGameData.Instance.missionConfig.currentGameMode);
        Assert.True(Game.Shown("FightSceneManager/bg_hunt"));
    }

    [Fact]
    public void SettingsSwitchMusicAndSound()
    {
        Game.Boot();
        // Each toggle writes 0 to its PlayerPrefs key and swaps its on/off icon. The music toggle
        // also pauses the playing track, which the log line confirms. A second music click writes
        // 1 back.
        Game.Run("click " + Menu + "setup", "click Canvas/SettingView/bg/music", "click Canvas/SettingView/bg/sound");
        Assert.False(AudioManager.Instance.MusicStatus);
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Assert.True(Game.Shown("Canvas/SettingView/bg/music/off"));
        Assert.False(Game.Shown("Canvas/SettingView/bg/sound/on"));
        Assert.Contains("pause music", Log);
        Game.Run("click Canvas/SettingView/bg/music");
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Game.Run("click Canvas/SettingView/bg/return");
        Assert.False(Game.Shown("Canvas/SettingView"));
        Assert.True(Game.Shown(Menu + "lib"));
    }

    [Fact]
    public void LeaderboardButtonShowsBoard()
    {
        Game.Boot();
        // The log line must carry the leaderboard key from the plugin config.
        Game.Run("click " + Menu + "googleplay");
        Assert.Contains("[leaderboard] shown (" + ZendaRaData.Instance.pluginManagerConfig.leaderBoardKey + ")", Log);
    }

    [Fact]
    public void CoinShopBuysOnlyWhenPaid()
    {
        Game.Boot();
        // Coin3 sells the coin_pack2 product. While billing reports unpaid, the purchase is only
        // logged and gold stays at 40.
        Game.Run("click " + Menu + "Image_gold/Button", "click Canvas/CoinView/CoinPanel/Coin/Coin3");
        Assert.Equal("$19.99", Game.Text("Canvas/CoinView/CoinPanel/Coin/Coin5/price"));
        Assert.Contains("[billing] purchase coin_pack2: unpaid", Log);
        Assert.Equal("40", Game.Text(Menu + "Image_gold/Text"));
        // The finally block resets the flag even if the click throws, so no later test buys while
        // marked as paid.
        Billing.BillingService.SetPaidForTests(true);
        try
        {
            Game.Run("click Canvas/CoinView/CoinPanel/Coin/Coin3");
        }
        finally
        {
            Billing.BillingService.SetPaidForTests(false);
        }
        // The pack adds 600 gold: 40 + 600 = 640, in both the profile and the menu label.
        Assert.Equal(640, StrategyGameData.Instance.profile.Gold);
        Assert.Equal("640", Game.Text(Menu + "Image_gold/Text"));
        Game.Run("click Canvas/CoinView/Return");
        Assert.False(Game.Shown("Canvas/CoinView"));
    }

    [Fact]
    public void CoinShopOpensFromLab()
    {
        Game.Boot();
        // The coin shop is opened from the lab's gold panel here. Returning lands on the lab
        // again, and the lab's own gold label must already show 640.
        Game.Run("click " + Menu + "lib", "wait 1", "click Canvas/CompoundView/GoldPanel/Buy");
        Assert.True(Game.Shown("Canvas/CoinView/CoinPanel"));
        Billing.BillingService.SetPaidForTests(true);
        try
        {
            Game.Run("click Canvas/CoinView/CoinPanel/Coin/Coin3");
        }
        finally
        {
            Billing.BillingService.SetPaidForTests(false);
        }
        Game.Run("click Canvas/CoinView/Return");
        Assert.True(Game.Shown("Canvas/CompoundView"));
        Assert.Equal("640", Game.Text("Canvas/CompoundView/GoldPanel/Text"));
    }

    [Fact]
    public void TrophyPanelShowsUnlockedCupsAndDescriptionWhileHeld()
    {
        // The cup flag is stored before boot because the trophy panel reads it while starting.
        // Silver shows its bright image and hides its dark one, while gold stays dark.
        Game.Boot(before: () => PlayerPrefs.SetInt("silver_cup", 1));
        Assert.True(Game.Shown(Menu + "trophy/slivery"));
        Assert.False(Game.Shown(Menu + "trophy/sliveryblack"));
        Assert.True(Game.Shown(Menu + "trophy/goldblack"));
        // The description stays visible only while the trophy is held; release hides it.
        Game.Run("press " + Menu + "trophy", "frames 1");
        Assert.StartsWith("Trophies are won", Game.Text(Menu + "trophy/bg/Text"));
        Assert.True(Game.Shown(Menu + "trophy/bg"));
        Game.Run("release");
        Assert.False(Game.Shown(Menu + "trophy/bg"));
    }

    [Fact]
    public void TutorialLeadsFromLabToArenaAndCanBeSkipped()
    {
        // With the tutorial kept, guidestep reads 1 after the lab opens and 2 after returning
        // home. Skipping jumps it to 100, sets "guide" to 1 and removes GuideCanvas.
        Game.Boot(skipGuide: false);
        Assert.True(Game.Shown("GuideCanvas/lib"));
        Game.Run("click " + Menu + "lib", "frames 1");
        Assert.Equal(1, PlayerPrefs.GetInt("guidestep"));
        Assert.True(Game.Shown("GuideCanvas/libview"));
        Game.Run("drag Canvas/CompoundView/ShopPanel/BornArea1/Point/MonsterItem Canvas/CompoundView/TeamPanel/Team1",
            "wait 1", "click Canvas/CompoundView/Returnmain", "frames 1");
        Assert.Equal(2, PlayerPrefs.GetInt("guidestep"));
        Assert.True(Game.Shown("GuideCanvas/arena"));
        Game.Run("click GuideCanvas/skipguide", "frames 1");
        Assert.Equal(100, PlayerPrefs.GetInt("guidestep"));
        Assert.Equal(1, PlayerPrefs.GetInt("guide"));
        Assert.Null(Game.Find("GuideCanvas"));
    }

    [Fact]
    public void TutorialResumesAtSavedStep()
    {
        // A stored step 3 still starts with the lab finger, but the lab then shows libview1 rather
        // than libview.
        Game.Boot(skipGuide: false, before: () => PlayerPrefs.SetInt("guidestep", 3));
        Assert.True(Game.Shown("GuideCanvas/lib"));
        Game.Run("click " + Menu + "lib", "frames 1");
        Assert.True(Game.Shown("GuideCanvas/libview1"));
        // At the arena step the lab's return leads home to the arena finger, the button lifted again.
        Game.Boot(skipGuide: false, before: () => PlayerPrefs.SetInt("guidestep", 2));
        BuyTeamMember();
        // The step stays at 2, and the arena needs its own GraphicRaycaster so it takes clicks
        // above the guide canvas.
        Assert.Equal(2, PlayerPrefs.GetInt("guidestep"));
        Assert.True(Game.Shown(Menu + "arena") && Game.Shown("GuideCanvas/arena"));
        Assert.NotNull(Game.Find(Menu + "arena").GetComponent<UnityEngine.UI.GraphicRaycaster>());
    }

    [Fact]
    public void SceneChangesFadeOrCutAsConfigured()
    {
        Game.Boot();
        BuyTeamMember();
        // Two frames in, the fade is still Opening and HomeScene is still loaded. The swap to
        // FightScene comes within 0.6 s and records HOMESCENE as the last scene. The fade object
        // removes itself within another 0.6 s.
        Game.Run("click " + Menu + "arena", "frames 2");
        var fade = Game.Find("SMFadeTransition(Clone)").GetComponent<SMFadeTransition>();
        Assert.Equal(SMTransition.State.Opening, fade.state);
        Assert.Equal("HomeScene", EngineHost.LoadedScene);
        Game.Run("wait 0.6");
        Assert.Equal("FightScene", EngineHost.LoadedScene);
        Assert.Equal(SceneType.HOMESCENE, SMSceneManager.Instance.LastScene);
        Game.Run("wait 0.6");
        Assert.Null(Game.Find("SMFadeTransition(Clone)"));
        // StartScene uses the plain cut transition and moves on to HomeScene by itself within 2 s.
        SMSceneManager.Instance.LoadScreen(SceneType.STARTSCENE);
        Game.Run("frames 2");
        Assert.Equal("StartScene", EngineHost.LoadedScene);
        Assert.NotNull(Game.Find("SMPlainTransition(Clone)").GetComponent<SMPlainTransition>());
        Game.Run("wait 2");
        Assert.Equal("HomeScene", EngineHost.LoadedScene);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void TextsFollowLanguageAndTableSurvivesSaveAndRead()
    {
        Game.Boot("Chinese");
        // A Chinese boot fills the quit dialog from the Chinese table, and an unknown key comes
        // back as the key itself.
        Game.Run("key Escape", "frames 1");
        Assert.Equal("确定要退出游戏吗？", Game.Text("Canvas/UiCommonView/background/describe"));
        Assert.Equal("no-such-key", LTLocalization.GetText("no-such-key"));
        // Round trip through SaveHelper: LanguageType set on the table is written and read back as
        // a "LanguageType" entry of LanguageData, with the other entries and the count unchanged.
        var table = SaveHelper.ReadData(Application.streamingAssetsPath + "/Language/CN.json");
        table.LanguageType = "CN";
        string copy = Path.Combine(Game.DataDir, "CN.json");
        SaveHelper.SaveData(copy, table);
        var read = SaveHelper.ReadData(copy);
        Assert.Equal("CN", read.LanguageData["LanguageType"]);
        Assert.Equal(table.LanguageData["98"], read.LanguageData["98"]);
        Assert.Equal(table.LanguageData.Count, read.LanguageData.Count);
    }
}
