/*
 * Exercises the lab screen by clicking and dragging its UI paths, then checks PlayerPrefs slot
 * keys, the profile, the character config and the rows stored in the SQLite file. Slots are kept
 * as keys (Team_n, Bag_n, Compound_n) whose values are character ids from AddCharacter, and Model
 * maps a key back to its template through the config. Facts cover buying, moving and selling,
 * fusing by recipe with its success-rate dialog, the buy-gold dialog, the craft book and the
 * tutorial steps kept in guidestep. Each fact boots first and seeds slots with Own before OpenLab
 * draws them.
 */
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>The lab, the tutorial's lab and craft-book steps and the rules they rest on.</summary>
public class LabTests
{
    const string P = "Canvas/CompoundView/";
    /// <summary>
    /// Dragged shop icons: area 1 sells model 100 and area 2 sells model 101, as the bought models
    /// show.
    /// </summary>
    const string Shop1 = P + "ShopPanel/BornArea1/Point/MonsterItem";
    const string Shop2 = P + "ShopPanel/BornArea2/Point/MonsterItem";
    const string Dialog = "Canvas/UiCommonView/background/";
    /// <summary>
    /// The success-rate dialog shown when a recipe is below 100%.
    /// </summary>
    const string Odds = "Canvas/CompoundProbabilityView/bg/";

    static StrategyGameProfile Profile { get { return StrategyGameData.Instance.profile; } }
    static CharacterDataConfig Config { get { return StrategyGameData.Instance.characterDataConfig; } }

    /// <summary>A character row of the template, put under the slot key.</summary>
    static string Own(string modelId, string key)
    {
        // Creates a row from the template and returns its id; the key then points at that id.
        string id = Config.AddCharacter(modelId);
        // Only the key is written; the view reads it at the next OpenLab.
        PlayerPrefs.SetString(key, id);
        return id;
    }

    static string Model(string key)
    {
        // Null when the key is absent, so asserts can tell an empty slot; a key whose id has left
        // the config throws KeyNotFoundException.
        return PlayerPrefs.HasKey(key) ? Config.characterDataDictionary[PlayerPrefs.GetString(key)].modelId : null;
    }

    static string Icon(string slot)
    {
        // The icon lives under the slot's Select child; an empty slot has none and yields null.
        var item = Game.Find(P + slot + "/Select/Point/MonsterItem");
        return item == null ? null : item.GetComponent<Image>().sprite.name;
    }

    /// <summary>The model ids of the character table, read from the database file.</summary>
    static List<string> Rows()
    {
        var rows = new List<string>();
        // Reads the database file in the data folder directly, so the rows show what was saved,
        // not the in-memory config.
        using (var db = new SqliteConnection("Data Source=" + Path.Combine(Game.DataDir, "mcstrategy.db")))
        {
            db.Open();
            // Ordered by id, so the rows come in creation order.
            using (var cmd = new SqliteCommand("SELECT model_id FROM character ORDER BY id", db))
            using (var reader = cmd.ExecuteReader())
                while (reader.Read()) rows.Add(reader.GetString(0));
        }
        return rows;
    }

    static void OpenLab() { Game.Run("click Canvas/HomeSceneMainMenuView/lib", "wait 1"); }

    /// <summary>
    /// One frame after the drop lets the view redraw.
    /// </summary>
    static void Drag(string from, string to) { Game.Run("drag " + P + from + " " + P + to, "frames 1"); }

    static void BuyMaterials()
    {
        // Buys two 100s from area 1 into both compound slots, the recipe that the sure-fusion fact
        // shows yields 102 for $5.
        Game.Run("drag " + Shop1 + " " + P + "CompoundPanel/Slot1", "drag " + Shop1 + " " + P + "CompoundPanel/Slot2", "frames 1");
    }

    /// <summary>
    /// Three seconds by default cover a whole fusion; 0.5 stops while the odds dialog is still up.
    /// </summary>
    static void Remix(float seconds = 3) { Game.Run("click " + P + "CompoundPanel/Remix", "wait " + seconds); }

    static bool DialogSays(string key)
    {
        // Compares with the localized text of the key, so the check holds in every language.
        return Game.Shown("Canvas/UiCommonView") && Game.Text(Dialog + "describe") == LTLocalization.GetText(key);
    }

    // ------------------------------------------------------------------ the lab and the tutorial's lab steps

    [Fact]
    public void LabDrawsSavedSlotsAndRemembersBagPage()
    {
        Game.Boot();
        // Team slot 2 is set through the profile, not a Team_ key, and the lab still draws it.
        Profile.CurrentPlayerTeam = new[] { "-1", Config.AddCharacter("102"), "-1", "-1" };
        Own("101", "Compound_1");
        // A bag page holds six slots, so Bag_8 is drawn as Bag2 of page two.
        Own("100", "Bag_8");
        OpenLab();
        Assert.Equal("Texture/HeadIcon/102", Icon("TeamPanel/Team2"));
        Assert.Equal("Texture/HeadIcon/101", Icon("CompoundPanel/Slot1"));
        // Page one is shown at first, so Bag_8 is not drawn yet.
        Assert.Null(Icon("BagPanel/Bag2"));
        Assert.Equal("40", Game.Text(P + "GoldPanel/Text"));
        Game.Run("click " + P + "BagPanel/Bag2Tabspec", "frames 1");
        Assert.Equal("Texture/HeadIcon/100", Icon("BagPanel/Bag2"));
        // The shown page is saved zero-based: page two stores 1.
        Assert.Equal(1, PlayerPrefs.GetInt("bagIndex"));
        Assert.Equal("UI/Compound/tab_on", Game.Sprite(P + "BagPanel/Bag2Tabspec"));
        Game.Run("click " + P + "Returnmain", "wait 1");
        OpenLab();
        // The page is remembered when the lab is opened again.
        Assert.Equal("Texture/HeadIcon/100", Icon("BagPanel/Bag2"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void HoldingShowsShopMonsterAndDropBuysIt()
    {
        Game.Boot();
        OpenLab();
        // The shop icon stays invisible until its area is pressed.
        Assert.Equal(Color.clear, Game.Find(Shop1).GetComponent<Image>().color);
        Game.Run("press " + P + "ShopPanel/BornArea1", "frames 2");
        Assert.Equal(Color.white, Game.Find(Shop1).GetComponent<Image>().color);
        Game.Run("release");
        // Dropping a shop icon on a team slot buys it: 40 - 10 = 30.
        Drag("ShopPanel/BornArea1/Point/MonsterItem", "TeamPanel/Team1");
        Assert.Equal(30, Profile.Gold);
        Assert.Equal("100", Model("Team_1"));
        Assert.Equal(new List<string> { "100" }, Rows());
        Assert.InRange(int.Parse(Game.Text(P + "GoldPanel/Text")), 31, 39);   // counting down to the new gold
        Assert.Equal("-10", Game.Text(P + "GoldPanel/Tip/HUDText_-10"));
        Game.Run("wait 1");
        Assert.Equal("30", Game.Text(P + "GoldPanel/Text"));
    }

    [Fact]
    public void DragLightsFreeSlotsMovesKeyAndSaleRefunds()
    {
        Game.Boot();
        OpenLab();
        Drag("ShopPanel/BornArea1/Point/MonsterItem", "TeamPanel/Team1");
        // A second purchase fills Bag1, so that slot is taken during the next drag.
        Drag("ShopPanel/BornArea1/Point/MonsterItem", "BagPanel/Bag1");
        string id = PlayerPrefs.GetString("Team_1");
        var lit = new List<bool>();
        EngineHost.OnFrame += () =>
        {
            // Samples the highlights only once, on the first frame of the drag.
            if (lit.Count > 0) return;
            foreach (var slot in new[] { "TeamPanel/Team1/Select", "TeamPanel/Team2", "BagPanel/Bag1", "BagPanel/Bag3", "CompoundPanel/Slot1" })
                lit.Add(Game.Find(P + slot).GetComponent<Image>().enabled);
            lit.Add(Game.Shown(P + "Sale/Image"));
        };
        Drag("TeamPanel/Team1/Select/Point/MonsterItem", "BagPanel/Bag3");
        // Team1's own Select, free Team2, free Bag3, compound Slot1 and the sale area light up;
        // the taken Bag1 does not.
        Assert.Equal(new[] { true, true, false, true, true, true }, lit);
        Assert.False(Game.Find(P + "BagPanel/Bag3").GetComponent<Image>().enabled);
        Assert.False(PlayerPrefs.HasKey("Team_1"));
        // The same id moves from Team_1 to Bag_3; no new row is made.
        Assert.Equal(id, PlayerPrefs.GetString("Bag_3"));
        // Clicking first opens its details, so the sale can be seen to hide them.
        Game.Run("click " + P + "BagPanel/Bag3/Select/Point/MonsterItem");
        Drag("BagPanel/Bag3/Select/Point/MonsterItem", "Sale");
        Assert.False(Game.Shown(P + "DetailPanel/Content"));
        Assert.False(PlayerPrefs.HasKey("Bag_3"));
        // Selling removes the id from the config and its row from the file, leaving only the Bag1
        // fighter.
        Assert.False(Config.characterDataDictionary.ContainsKey(id));
        Assert.Equal(new List<string> { "100" }, Rows());
        // The sale refunds 10: 40 - 20 + 10 = 30.
        Assert.Equal(30, Profile.Gold);
    }

    [Fact]
    public void ClickShowsDetailsAndLeavingClearsThem()
    {
        Game.Boot();
        OpenLab();
        Drag("ShopPanel/BornArea2/Point/MonsterItem", "TeamPanel/Team1");
        Game.Run("click " + P + "TeamPanel/Team1/Select/Point/MonsterItem");
        // Expected values come from template 101, the model sold in area 2.
        var template = Config.characterDataModelDictionary["101"];
        Assert.Equal(LTLocalization.GetText(template.name), Game.Text(P + "DetailPanel/Content/Name"));
        Assert.Equal(template.MaxBlood + "", Game.Text(P + "DetailPanel/Content/Blood/Text"));
        Assert.Equal(template.AttackValue + "", Game.Text(P + "DetailPanel/Content/Attack/Text"));
        Assert.Equal("Texture/HeadIcon/101", Game.Sprite(P + "DetailPanel/Content/Icon"));
        Game.Run("click " + P + "Returnmain", "wait 1");
        OpenLab();
        Assert.False(Game.Shown(P + "DetailPanel/Content"));
    }

    [Fact]
    public void SureFusionSendsResultToTeamTakesGoldAndMaterials()
    {
        Game.Boot();
        OpenLab();
        BuyMaterials();
        // Two 100s preview 102, priced at $5 with a 100% rate.
        Assert.Equal("Texture/HeadIcon/102", Game.Sprite(P + "CompoundPanel/Preview"));
        Assert.Equal("$5", Game.Text(P + "CompoundPanel/Price"));
        Assert.Equal(LTLocalization.GetText("99") + " 100%", Game.Text(P + "CompoundPanel/Tip"));
        Remix();
        // The result takes the first free team slot.
        Assert.Equal("102", Model("Team_1"));
        Assert.Equal("Texture/HeadIcon/102", Icon("TeamPanel/Team1"));
        Assert.False(PlayerPrefs.HasKey("Compound_1") || PlayerPrefs.HasKey("Compound_2"));
        // Both material rows are deleted and only the result's row stays.
        Assert.Equal(new[] { "102" }, Rows());
        // 40 - 10 - 10 - 5 = 15.
        Assert.Equal(15, Profile.Gold);
        Assert.False(Game.Shown(P + "ScreenMask"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void OddsDialogShowsRateAdRaisesItAndGoldBuysSureFusion()
    {
        Game.Boot();
        Own("104", "Bag_1");
        // Two 104s on page one are the materials for the second recipe below.
        Own("104", "Bag_2");
        OpenLab();
        Game.Run("drag " + Shop2 + " " + P + "CompoundPanel/Slot1", "drag " + Shop2 + " " + P + "CompoundPanel/Slot2");
        // Gold is set after the purchases, so the sure fusion is paid from a known 100: 100 - 10 =
        // 90.
        Profile.Gold = 100;
        // Half a second stops with the odds dialog open; a recipe below 100% shows it instead of
        // fusing.
        Remix(0.5f);
        Assert.Equal(LTLocalization.GetText("28") + " 50%", Game.Text(Odds + "describe"));
        Assert.Equal("10", Game.Text(Odds + "Coin/Cost"));
        // One ad adds 10 points: 50% becomes 60%.
        Game.Run("click " + Odds + "watchAds", "frames 1");
        Assert.Equal(LTLocalization.GetText("28") + " 60%", Game.Text(Odds + "describe"));
        // Coin pays the 10 shown for a certain fusion: 101 with 101 gives 104.
        Game.Run("click " + Odds + "Coin", "wait 3");
        Assert.False(Game.Shown("Canvas/CompoundProbabilityView"));
        Assert.Equal("104", Model("Team_1"));
        Assert.Equal(90, Profile.Gold);
        // Closing the dialog of another recipe puts back that recipe's rate, not the boosted one's.
        Drag("BagPanel/Bag1/Select/Point/MonsterItem", "CompoundPanel/Slot1");
        Drag("BagPanel/Bag2/Select/Point/MonsterItem", "CompoundPanel/Slot2");
        Remix(0.5f);
        // 104 with 104 shows its own 40%.
        Assert.Equal(LTLocalization.GetText("28") + " 40%", Game.Text(Odds + "describe"));
        Game.Run("click Canvas/CompoundProbabilityView/return", "frames 1");
        Assert.Equal(0.5f, StrategyGameData.Instance.characterComposeDataList[4].successRate);
    }

    [Fact]
    public void LeavingNeedsTeamMemberThenSavesTeam()
    {
        Game.Boot();
        OpenLab();
        // Leaving with an empty team opens dialog 98 and stays in the lab.
        Game.Run("click " + P + "Returnmain", "frames 1");
        Assert.True(DialogSays("98"));
        Game.Run("click " + Dialog + "dcancel", "frames 1");
        Assert.False(Game.Shown("Canvas/UiCommonView"));
        Assert.True(Game.Shown("Canvas/CompoundView"));
        Drag("ShopPanel/BornArea1/Point/MonsterItem", "TeamPanel/Team2");
        Game.Run("click " + P + "Returnmain", "wait 1");
        // The team saved on leaving holds the Team_2 id in slot 2 and "-1" elsewhere.
        Assert.Equal(new[] { "-1", PlayerPrefs.GetString("Team_2"), "-1", "-1" }, Profile.CurrentPlayerTeam);
        Assert.True(Game.Shown("Canvas/HomeSceneMainMenuView"));
        Assert.False(Game.Shown("Canvas/CompoundView"));
        string log = Game.Output.ToString();
        // Cuts the output from the last play music line, whose first line must name the home
        // music.
        log = log.Substring(log.LastIndexOf("play music"));
        Assert.Contains("Music_HomeScene", log.Substring(0, log.IndexOf('\n')));
    }

    [Fact]
    public void CraftBookButtonsOpenTheirMonstersInfo()
    {
        Game.Boot();
        OpenLab();
        Game.Run("click " + P + "CraftBook", "frames 1");
        // Buttons Monster0 to Monster19 open templates 100 to 119, in order.
        for (int i = 0; i < 20; i++)
        {
            var template = Config.characterDataModelDictionary[(100 + i) + ""];
            Game.Run("click Canvas/CraftBookView/Monster/Monster" + i, "frames 1");
            Assert.Equal(LTLocalization.GetText(template.name), Game.Text("Canvas/CharacterInfoView/bg/name"));
            Assert.Equal(LTLocalization.GetText(template.specialDescription), Game.Text("Canvas/CharacterInfoView/bg/special"));
            Assert.Equal(template.DefenceValue + "", Game.Text("Canvas/CharacterInfoView/bg/defence/Text"));
            Assert.Equal("Texture/HeadIcon/" + (100 + i), Game.Sprite("Canvas/CharacterInfoView/bg/icon"));
            Game.Run("click Canvas/CharacterInfoView/return", "frames 1");
            Assert.False(Game.Shown("Canvas/CharacterInfoView"));
        }
        Game.Run("click Canvas/CraftBookView/Return", "frames 1");
        Assert.False(Game.Shown("Canvas/CraftBookView"));
        Assert.True(Game.Shown("Canvas/CompoundView"));
    }

    [Fact]
    public void TutorialFullTeamThenArenaThenBackFromTheFightToTheLab()
    {
        Game.Boot(skipGuide: false);
        OpenLab();
        // Opening the lab with the guide on sets guidestep 1.
        Assert.Equal(1, PlayerPrefs.GetInt("guidestep"));
        // Four purchases filling the team move the guide to step 5.
        for (int i = 1; i <= 4; i++) Drag("ShopPanel/BornArea1/Point/MonsterItem", "TeamPanel/Team" + i);
        Assert.Equal(5, PlayerPrefs.GetInt("guidestep"));
        Assert.True(Game.Shown("GuideCanvas/libview/lib (4)"));
        Game.Run("click " + P + "Returnmain", "wait 1");
        // Leaving the lab sets step 2 and points at the arena.
        Assert.Equal(2, PlayerPrefs.GetInt("guidestep"));
        Assert.True(Game.Shown("GuideCanvas/arena"));
        // The tutorial team's fight is given 60 seconds, then the defeat view's home button is
        // clicked.
        Game.Run("click Canvas/HomeSceneMainMenuView/arena", "wait 60", "click Canvas/FightView/fail/home", "wait 3");
        Assert.Equal(3, PlayerPrefs.GetInt("guidestep"));
        Assert.True(Game.Shown("GuideCanvas/lib"));
        OpenLab();
        Assert.True(Game.Shown("GuideCanvas/libview1"));
    }

    [Fact]
    public void TutorialFusionLeadsToCraftBookAndEndsGuide()
    {
        Game.Boot(skipGuide: false);
        PlayerPrefs.SetInt("guidestep", 3);
        // Two 100s in the team and 100 gold are enough for a sure fusion at step 3.
        Profile.CurrentPlayerTeam = new[] { Config.AddCharacter("100"), Config.AddCharacter("100"), "-1", "-1" };
        Profile.Gold = 100;
        OpenLab();
        Drag("TeamPanel/Team1/Select/Point/MonsterItem", "CompoundPanel/Slot1");
        Drag("TeamPanel/Team2/Select/Point/MonsterItem", "CompoundPanel/Slot2");
        // After a single frame the book hint is already showing while the fusion runs.
        Game.Run("click " + P + "CompoundPanel/Remix", "frames 1");
        Assert.True(Game.Shown("GuideCanvas/book"));
        Game.Run("wait 3");
        Assert.Equal(4, PlayerPrefs.GetInt("guidestep"));
        Game.Run("click " + P + "CraftBook", "frames 1");
        // Opening the craft book ends the guide: step 100, guide 1 and the guide canvas destroyed.
        Assert.Equal(100, PlayerPrefs.GetInt("guidestep"));
        Assert.Equal(1, PlayerPrefs.GetInt("guide"));
        Assert.Null(Game.Find("GuideCanvas"));
        Assert.True(Game.Shown("Canvas/CraftBookView"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    // ------------------------------------------------------------------ rules the lab rests on

    [Fact]
    public void RecipeMatchesEitherOrderOtherwiseNoPreviewRateOrRemix()
    {
        Game.Boot();
        Own("102", "Compound_1");
        // 102 then 100 still matches a recipe: 103 at $6 and 100%.
        Own("100", "Compound_2");
        OpenLab();
        Assert.Equal("Texture/HeadIcon/103", Game.Sprite(P + "CompoundPanel/Preview"));
        Assert.Equal("$6", Game.Text(P + "CompoundPanel/Price"));
        Assert.Equal(LTLocalization.GetText("99") + " 100%", Game.Text(P + "CompoundPanel/Tip"));
        Assert.True(Game.Find(P + "CompoundPanel/Finger").GetComponent<Image>().enabled);
        Assert.False(Game.Shown(P + "CompoundPanel/x"));
        // One material: no recipe, and no x mark either.
        Drag("CompoundPanel/Slot2/Select/Point/MonsterItem", "Sale");
        Assert.False(Game.Shown(P + "CompoundPanel/Preview"));
        Assert.Equal("$0", Game.Text(P + "CompoundPanel/Price"));
        Assert.Equal("", Game.Text(P + "CompoundPanel/Tip"));
        Assert.False(Game.Shown(P + "CompoundPanel/x"));
        Assert.False(Game.Find(P + "CompoundPanel/Finger").GetComponent<Image>().enabled);
        // Two materials without a recipe: the x mark, and remix does nothing.
        Drag("ShopPanel/BornArea2/Point/MonsterItem", "CompoundPanel/Slot2");
        Assert.True(Game.Shown(P + "CompoundPanel/x"));
        Assert.Equal("", Game.Text(P + "CompoundPanel/Tip"));
        int gold = Profile.Gold;
        // Remix without a recipe opens no dialog and keeps both materials and the gold.
        Remix();
        Assert.False(Game.Shown("Canvas/UiCommonView") || Game.Shown("Canvas/CompoundProbabilityView"));
        Assert.Equal("102", Model("Compound_1"));
        Assert.Equal("101", Model("Compound_2"));
        Assert.Equal(gold, Profile.Gold);
    }

    [Fact]
    public void FusionResultTakesFirstFreeTeamSlotThenBagPagesUntilAllFull()
    {
        Game.Boot();
        // Team slots 1 to 3 taken, leaving Team_4 free.
        for (int i = 1; i <= 3; i++) Own("100", "Team_" + i);
        // Bag 1 to 11 except 6: page one's only free slot is Bag_6, and page two's is Bag_12.
        for (int i = 1; i <= 11; i++) if (i != 6) Own("101", "Bag_" + i);
        // Plenty of gold, so only free slots decide where the results go.
        Profile.Gold = 1000;
        OpenLab();
        BuyMaterials();
        Remix();
        Assert.Equal("102", Model("Team_4"));
        BuyMaterials();
        Remix();
        Assert.Equal("102", Model("Bag_6"));
        Assert.Equal("Texture/HeadIcon/102", Icon("BagPanel/Bag6"));
        // Page one is full: the result is kept on page two, which is not drawn.
        BuyMaterials();
        Remix();
        // Page two holds Bag_7 to Bag_12.
        Assert.Equal("102", Model("Bag_12"));
        // Page one stays shown (bagIndex 0), so Bag6 still draws the earlier result.
        Assert.Equal("Texture/HeadIcon/102", Icon("BagPanel/Bag6"));
        Assert.Equal(0, PlayerPrefs.GetInt("bagIndex"));
        // Team and both pages full: no fusion, no hint.
        BuyMaterials();
        // The finger hint stays off when no slot is free.
        Assert.False(Game.Find(P + "CompoundPanel/Finger").GetComponent<Image>().enabled);
        int gold = Profile.Gold;
        Remix();
        Assert.True(PlayerPrefs.HasKey("Compound_1") && PlayerPrefs.HasKey("Compound_2"));
        Assert.Equal(gold, Profile.Gold);
        Assert.False(Game.Shown(P + "ScreenMask"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void FusionResultWhileShowingPageTwoPrefersPageOne()
    {
        Game.Boot();
        for (int i = 1; i <= 4; i++) Own("100", "Team_" + i);
        for (int i = 1; i <= 5; i++) Own("101", "Bag_" + i);
        // Full team, page one free from Bag_6 on, and page two shown.
        PlayerPrefs.SetInt("bagIndex", 1);
        Profile.Gold = 1000;
        OpenLab();
        BuyMaterials();
        Remix();
        Assert.Equal("102", Model("Bag_6"));
        // The view's Bag6 is page two's, which stays empty; the result on page one is not drawn.
        Assert.Null(Icon("BagPanel/Bag6"));
        BuyMaterials();
        Remix();
        Assert.Equal("102", Model("Bag_7"));
        // Bag_7 is page two's first slot, drawn as Bag1.
        Assert.Equal("Texture/HeadIcon/102", Icon("BagPanel/Bag1"));
    }

    [Fact]
    public void DropsTakeOnlyFreeSlotsOfTheShownPage()
    {
        Game.Boot();
        OpenLab();
        Drag("ShopPanel/BornArea1/Point/MonsterItem", "TeamPanel/Team1");
        Drag("ShopPanel/BornArea2/Point/MonsterItem", "TeamPanel/Team2");
        string first = PlayerPrefs.GetString("Team_1");
        // A drop on a taken team slot changes nothing.
        Drag("TeamPanel/Team1/Select/Point/MonsterItem", "TeamPanel/Team2");
        Assert.Equal(first, PlayerPrefs.GetString("Team_1"));
        Assert.Equal("101", Model("Team_2"));
        // Off any slot the icon goes back where it was.
        Drag("TeamPanel/Team2/Select/Point/MonsterItem", "ShopPanel");
        Assert.Equal("101", Model("Team_2"));
        Assert.Equal("Texture/HeadIcon/101", Icon("TeamPanel/Team2"));
        // A shop icon is not sold.
        int gold = Profile.Gold;
        Drag("ShopPanel/BornArea1/Point/MonsterItem", "Sale");
        Assert.Equal(gold, Profile.Gold);
        // Still only the two bought rows.
        Assert.Equal(2, Rows().Count);
        Game.Run("click " + P + "BagPanel/Bag2Tabspec", "frames 1");
        // On page two, Bag1 saves under Bag_7, and both the old bag key and the team key are
        // removed.
        Drag("TeamPanel/Team1/Select/Point/MonsterItem", "BagPanel/Bag1/Select");
        Assert.Equal(first, PlayerPrefs.GetString("Bag_7"));
        Assert.False(PlayerPrefs.HasKey("Bag_1") || PlayerPrefs.HasKey("Team_1"));
        Drag("BagPanel/Bag1/Select/Point/MonsterItem", "CompoundPanel/Slot1");
        Assert.Equal(first, PlayerPrefs.GetString("Compound_1"));
        Assert.False(PlayerPrefs.HasKey("Bag_7"));
    }

    [Fact]
    public void RollUsesTheAdBoostedRateShownUpTo100Percent()
    {
        Game.Boot();
        Own("102", "Bag_1");
        // 102 and 103 in the bag are the materials for the second recipe.
        Own("103", "Bag_2");
        Profile.Gold = 1000;
        OpenLab();
        // Two 101s in the compound slots make the 50% recipe.
        Game.Run("drag " + Shop2 + " " + P + "CompoundPanel/Slot1", "drag " + Shop2 + " " + P + "CompoundPanel/Slot2");
        Remix(0.5f);
        Random.InitState(2); // rolls 77.1 against 50 %
        // continue rolls against the shown rate; the failed roll consumes both materials and
        // leaves no result.
        Game.Run("click " + Odds + "continue", "wait 3");
        Assert.False(PlayerPrefs.HasKey("Compound_1") || PlayerPrefs.HasKey("Compound_2") || PlayerPrefs.HasKey("Team_1"));
        Assert.Equal(new List<string> { "102", "103" }, Rows());
        // 978 is 1000 less 22, the two 101s at 11 each (the short-gold fact buys them from 22 down
        // to 0).
        Assert.Equal(978, Profile.Gold);
        Assert.False(Game.Shown(P + "ScreenMask"));
        Drag("BagPanel/Bag1/Select/Point/MonsterItem", "CompoundPanel/Slot1");
        Drag("BagPanel/Bag2/Select/Point/MonsterItem", "CompoundPanel/Slot2");
        Remix(0.5f);
        // 102 with 103 shows 80%.
        Assert.Equal(LTLocalization.GetText("28") + " 80%", Game.Text(Odds + "describe"));
        // Three ads would reach 110; the rate stops at 100%.
        for (int i = 0; i < 3; i++) Game.Run("click " + Odds + "watchAds", "frames 1");
        Assert.Equal(LTLocalization.GetText("28") + " 100%", Game.Text(Odds + "describe"));
        Random.InitState(4); // rolls 81.6: a success only through the ads
        Game.Run("click " + Odds + "continue", "wait 3");
        Assert.Equal("107", Model("Team_1"));
        // This fusion costs 24.
        Assert.Equal(978 - 24, Profile.Gold);
        // The ads' boost is not kept: entry 7 returns to its 0.8.
        Assert.Equal(0.8f, StrategyGameData.Instance.characterComposeDataList[7].successRate);
    }

    [Fact]
    public void ShortGoldOpensBuyDialogOnBuyRemixAndSureFusion()
    {
        Game.Boot();
        OpenLab();
        Profile.Gold = 10;
        // 10 gold is short of a 101 at 11, so the drop opens dialog 51 and writes no row.
        Drag("ShopPanel/BornArea2/Point/MonsterItem", "CompoundPanel/Slot1");
        Assert.True(DialogSays("51"));
        Assert.Empty(Rows());
        Game.Run("click " + Dialog + "confirm", "frames 1");
        Assert.True(Game.Shown("Canvas/CoinView"));
        Game.Run("click Canvas/CoinView/Return", "frames 1", "click " + Dialog + "cancel", "frames 1");
        Assert.False(Game.Shown("Canvas/UiCommonView"));
        Profile.Gold = 22;
        // 22 pays exactly for two 101s.
        Game.Run("drag " + Shop2 + " " + P + "CompoundPanel/Slot1", "drag " + Shop2 + " " + P + "CompoundPanel/Slot2");
        Assert.Equal(0, Profile.Gold);
        Profile.Gold = 4;
        // 4 gold is refused at remix with dialog 51, while 5 lets the odds dialog open.
        Remix(0.5f);
        Assert.True(DialogSays("51"));
        Game.Run("click " + Dialog + "cancel", "frames 1");
        Profile.Gold = 5;
        Remix(0.5f);
        Assert.True(Game.Shown("Canvas/CompoundProbabilityView"));
        // With 5 gold, the sure fusion's Coin button opens dialog 51 again.
        Game.Run("click " + Odds + "Coin", "frames 1");
        Assert.True(DialogSays("51"));
        Game.Run("click " + Dialog + "confirm", "frames 1");
        Assert.True(Game.Shown("Canvas/CoinView"));
        Game.Run("click Canvas/CoinView/Return", "frames 1", "click " + Dialog + "cancel", "frames 1");
        // Cancelling returns to the odds dialog, with gold and materials unchanged.
        Assert.True(Game.Shown("Canvas/CompoundProbabilityView"));
        Assert.Equal(5, Profile.Gold);
        Assert.True(PlayerPrefs.HasKey("Compound_1") && PlayerPrefs.HasKey("Compound_2"));
    }
}
