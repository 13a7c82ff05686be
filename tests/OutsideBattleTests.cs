/*
 * Drives scripted game runs through the camp, settings, menus, shop, storage, science, gold button
 * and mana timer, all before any battle, and checks the printed scene and the save. Each test
 * builds a save with GameRun.NewSave, passes it through WithSave, runs text commands such as
 * click, show, hold, release, wait and key, then searches the returned output or reads the save
 * back. A show prints an "object PATH" line with "PATH: text" lines under it, or an "error: PATH
 * not found or not active" line. Tests split the output on an "object ..." marker to see what one
 * particular show printed. The second class reuses the first class's path constants and clock.
 */
using Xunit;

/// <summary>Through the start: camp, settings, menu, stage list, Escape.</summary>
public class OutsideBattleTests
{
    /// <summary>
    /// Path prefixes that the commands and assertions build on; Set is built from Camp, so the
    /// settings page's paths sit under the camp pages.
    /// </summary>
    internal const string Res = "Game/Canvas/background/ResPanel/", Menu = "Game/Canvas/background/MainPages/",
        Msg = "Game/Messages/", Camp = "Game/Canvas/frmCamp/pages/", Set = Camp + "pageSettings/";

    /// <summary>
    /// The real clock in Unix seconds, which the mana tests use to set LastManaAdd relative to the
    /// moment the run starts.
    /// </summary>
    internal static int Now => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    [Fact]
    public void StartShowsCampWithLevelRateVersionAndAchievementProgress()
    {
        var save = GameRun.NewSave(gold: 321, ruby: 17);
        // Experience 150 is expected to show as level 2, both on the info page (edLevel) and in
        // the resource panel (edLvl).
        save.Experience = 150; save.Rate = 37;
        save.UserAchieve.Add(new UserAchive(101, 1));   // complete: its child 102 shows, 102's child 103 not
        // Achievement 102 has progress 2, which the held hint below prints as "2 / 5".
        save.UserAchieve.Add(new UserAchive(102, 2));
        var item2 = Camp + "pageInfo/achives/Item2";
        // Holding Item2 brings up its hint; the final show of Game/Messages checks that no
        // first-start help is open.
        var output = new GameRun().WithSave(save).Run("show Game/Canvas", "hold " + item2, "show " + item2,
            "release " + item2, "show Game/Messages");
        foreach (var text in new[] { "lbLevel: Level", "edLevel: 2", "edRate: 37", "version: 1.0.11", "achives/Item1/edCaption: Flawless",
            "achives/Item2/edCaption: Flawless veteran", "achives/Item3/edCaption: Fire mage" })
            Assert.Contains(Camp + "pageInfo/" + text, output);
        foreach (var text in new[] { "edLvl: 2", "edGold: 321", "edRuby: 17" })
            Assert.Contains(Res + text, output);
        Assert.DoesNotContain("Flawless master", output);
        // The doubled backslash means the output holds a literal backslash-n, not a line break.
        Assert.Contains("label: Win 5 stages without losing any health.\\n 2 / 5", output);
        // A save was supplied, so this is not a first start and the help message stays closed.
        Assert.DoesNotContain("MSGHelp", output);
    }

    [Fact]
    public void FirstStartShowsHelpAndLanguagePicker()
    {
        // No WithSave call, so the run starts without a save, which is what brings up the help and
        // the language picker.
        var run = new GameRun();
        // Clicking btn1 picks english and closes the picker, so the later show of MSGLanguage
        // gives an error.
        var output = run.Run("show Game/Messages", "click " + Msg + "MSGLanguage/btn1", "show " + Msg + "MSGLanguage");
        Assert.Contains(Msg + "MSGHelp/msg/Text: Welcome, commander! Enemies are marching on the kingdom.", output);
        Assert.Contains(Msg + "MSGLanguage/btn1/Text: english", output);
        Assert.Contains(Msg + "MSGLanguage/btn2/Text: russian", output);
        Assert.Contains("error: " + Msg + "MSGLanguage not found or not active", output);
        // The english button stores language 1 in the written save.
        Assert.Equal(1, run.ReadSave().Settings.Lang);
    }

    [Fact]
    public void SettingsSwitchLanguageToRussianAndToggleSound()
    {
        var save = GameRun.NewSave();
        save.Settings.Sound = 1;   // muted
        var run = new GameRun().WithSave(save);
        // Sound is toggled twice, once before and once after the switch to russian, so it ends
        // muted again.
        var output = run.Run("click " + Camp + "btnSettings", "show " + Set + "btnSound",
            "click " + Set + "btnSound", "show " + Set + "btnSound",
            "click " + Set + "btnLang", "click " + Msg + "MSGLanguage/btn2", "wait 0.5",
            "click " + Set + "btnSound", "show Game/Canvas", "click " + Menu + "btnShop", "show Game/Canvas/frmShop/panel");
        // parts[1] is what the first show of btnSound printed, while still muted; parts[2] is what
        // the show after one toggle printed.
        var parts = output.Split("object " + Set + "btnSound");
        Assert.Contains("btnSound/Text: Off", parts[1]);
        Assert.Contains("btnSound/Text: On", parts[2]);
        Assert.Contains(Set + "btnSound/Text: Выкл", output);
        Assert.Contains(Set + "btnLang/Text: russian", output);
        Assert.Contains(Res + "lbLevel: Уровень", output);
        Assert.Contains("frmShop/panel/caption: Лавка", output);
        // The only whole-canvas show runs after the switch, so no English "Settings" text may
        // remain in the output.
        Assert.DoesNotContain(": Settings", output);
        var saved = run.ReadSave().Settings;
        Assert.Equal(2, saved.Lang);
        // Two toggles bring Sound back to 1, the muted value it started with.
        Assert.Equal(1, saved.Sound);
    }

    [Fact]
    public void HelpTranslateAsksThenOpensMail()
    {
        var output = new GameRun().WithSave(GameRun.NewSave()).Run("click " + Camp + "btnSettings",
            "click " + Set + "btnHelpLang", "show " + Msg + "MSG2", "click " + Msg + "MSG2/btn1");
        var asked = output.IndexOf("MSG2/Text: Do you want to help translate the game into your language?");
        // The mailto link must open only after the question was printed, so its index has to come
        // later; the output is passed as the failure message.
        Assert.True(asked >= 0 && output.IndexOf("OpenURL: mailto:") > asked, output);
    }

    [Fact]
    public void MainMenuOpensEachTab()
    {
        // Parallel arrays: button i is expected to open form i.
        string[] btns = { "btnStages", "btnShop", "btnStorage", "btnSience", "btnCamp" };
        string[] forms = { "frmSelectLevel/", "frmShop/", "frmStorage/", "frmSience/", "frmCamp/" };
        // For each button the script clicks it, shows the whole canvas, then shows the button
        // itself.
        var output = new GameRun().WithSave(GameRun.NewSave()).Run(btns.SelectMany(b =>
            new[] { "click " + Menu + b, "show Game/Canvas", "show " + Menu + b }).ToArray());
        // The trailing space matches only the whole-canvas shows, not child paths, so shown[i + 1]
        // is everything printed after button i was clicked.
        var shown = output.Split("object Game/Canvas ");
        for (int i = 0; i < btns.Length; i++)
        {
            // only its form shown, and the open tab's button hidden
            Assert.Equal(new[] { forms[i] }, forms.Where(f => shown[i + 1].Contains("Game/Canvas/" + f)));
            Assert.Contains("error: " + Menu + btns[i] + " not found or not active", shown[i + 1]);
        }
    }

    [Fact]
    public void StageListShowsSixLevelsAPageAndTheNextPageBehindItsArrow()
    {
        var save = GameRun.NewSave();
        // Level 1 won with two stars, which should unlock level 2 and light exactly two stars.
        save.LevelStars.Add(new UserLevel { LevelID = 1, Stars = 2, Rate = 20 });
        const string st = "Game/Canvas/frmSelectLevel/stages/";
        var output = new GameRun().WithSave(save).Run("click " + Menu + "btnStages", "show Game/Canvas/frmSelectLevel",
            "show " + st + "Item1/star2", "show " + st + "Item1/star3", "show " + st + "Item2/disable", "show " + st + "Item3/disable",
            "click " + st + "btnRight", "show Game/Canvas/frmSelectLevel", "show " + st + "Item2", "show " + st + "Item3",
            "show " + st + "Item4", "show " + st + "Item5", "show " + st + "Item6");
        // pages[1] is the first page of the list; pages[2] is what was printed after the right
        // arrow was clicked.
        var pages = output.Split("object Game/Canvas/frmSelectLevel ");
        Assert.Contains(st + "Item1/edCaption: 1. The Old Road", pages[1]);
        Assert.Contains(st + "Item6/edCaption: 6. Stone Fort", pages[1]);
        // A page holds six levels, so level 7 is not on the first page.
        Assert.DoesNotContain("7. The Last Gate", pages[1]);
        Assert.Contains("object " + st + "Item1/star2", output);
        // Two stars: star2 is present and star3 is absent.
        Assert.Contains("error: " + st + "Item1/star3 not found", output);
        Assert.Contains("error: " + st + "Item2/disable not found", output);   // level 1 won: level 2 open
        // Level 2 is not won yet, so level 3 stays locked.
        Assert.Contains("object " + st + "Item3/disable", output);
        // On the second page, slot Item1 is reused for level 7.
        Assert.Contains(st + "Item1/edCaption: 7. The Last Gate", pages[2]);
        for (int i = 2; i <= 6; i++)   // every slot past the page's one level hidden
            Assert.Contains("error: " + st + "Item" + i + " not found or not active", pages[2]);
    }

    [Fact]
    public void EscapeClosesOpenMessagesElseAsksToExitAndExitEndsTheRun()
    {
        // The first Escape closes the language picker opened from settings; the second, with
        // nothing open, asks to exit; confirming ends the run, so the last show prints nothing.
        var output = new GameRun().WithSave(GameRun.NewSave()).Run("click " + Camp + "btnSettings",
            "click " + Set + "btnLang", "key Escape", "wait 0.3", "show Game/Messages", "key Escape", "wait 0.3",
            "show Game/Messages", "click " + Msg + "MSG2/btn1", "show " + Res + "edGold");
        // parts[1] follows the first Escape and must list no open message; parts[2] follows the
        // second.
        var parts = output.Split("object Game/Messages ");
        Assert.DoesNotContain("Game/Messages/", parts[1]);
        Assert.Contains(Msg + "MSG2/Text: Do you want to exit the game?", parts[2]);
        // Since the run ended, the edGold show after the exit never printed.
        Assert.DoesNotContain("edGold", parts[2]);
    }
}

/// <summary>Through the start: shop, storage, science, gold button, mana.</summary>
public class OutsideBattleSaveTests
{
    /// <summary>
    /// Aliases of the first class's prefixes, so both classes build the same paths.
    /// </summary>
    private const string Res = OutsideBattleTests.Res, Msg = OutsideBattleTests.Msg, Menu = OutsideBattleTests.Menu;

    /// <summary>
    /// Sums the counts of every entry with this ID, so duplicate entries add up; with no entry the
    /// result is 0.
    /// </summary>
    private static int Count(UserInfo info, int id) => info.UserItems.Where(i => i.ItemID == id).Sum(i => i.Count);

    [Fact]
    public void ShopBuysForGoldOrRubiesAndSaysNotEnoughWhenShort()
    {
        // yes confirms the MSG2 question that each purchase raises.
        const string shop = "Game/Canvas/frmShop/", yes = "click " + Msg + "MSG2/btn1";
        var run = new GameRun().WithSave(GameRun.NewSave(gold: 120, ruby: 3));
        // Money trace: the small potion takes 120 down to 80 gold, the big potion takes all 3
        // rubies, and the first mercenary takes the last 80 gold, so the second mercenary is
        // refused.
        var output = run.Run("click " + Menu + "btnShop", "click " + shop + "panel/Item1", "show " + Msg + "MSG2", yes, "wait 0.5",
            "click " + shop + "panel/Item3", yes, "wait 0.5",                       // big mana potion: 3 rubies
            "click " + shop + "pages/btnMercenary", "click " + shop + "panel/Item1", yes, "wait 0.5",   // 80 gold: all that is left
            "click " + shop + "panel/Item2", "show " + Msg + "MSG1");
        Assert.Contains(Msg + "MSG2/Text: Buy Small mana potion?", output);
        Assert.Contains(Msg + "MSG1/Text: Not enough money.", output);
        var saved = run.ReadSave();
        Assert.Equal((0, 0), (saved.Gold, saved.Ruby));
        // IDs as bought: 111 is the small potion, 113 the big one, 211 the first mercenary, and
        // 212 the refused one, which stays at zero.
        Assert.Equal((1, 1, 1, 0), (Count(saved, 111), Count(saved, 113), Count(saved, 211), Count(saved, 212)));
    }

    [Fact]
    public void StorageUsesManaPotionAndShowsMercenaryNotUsableThere()
    {
        const string panel = "Game/Canvas/frmStorage/panel/";
        var save = GameRun.NewSave(mana: 60);
        save.UserItems.Add(new UserItem(112, 2));   // +50 mana, capped at 100
        save.UserItems.Add(new UserItem(211, 1));
        var run = new GameRun().WithSave(save);
        // The potion in Item1 can be used, so its disable overlay is hidden; after the confirmed
        // use its count drops from 2 to 1; the mercenary tab shows its Item1 disabled, and
        // clicking it raises no question.
        var output = run.Run("click " + Menu + "btnStorage", "show " + panel + "Item1/disable", "click " + panel + "Item1",
            "show " + Msg + "MSG2", "click " + Msg + "MSG2/btn1", "wait 1", "show " + panel + "Item1", "show " + Res + "barMana",
            "click Game/Canvas/frmStorage/pages/btnMercenary", "show " + panel + "Item1", "show " + panel + "Item1/disable",
            "click " + panel + "Item1", "show Game/Messages");
        Assert.Contains("error: " + panel + "Item1/disable not found or not active", output);
        Assert.Contains(Msg + "MSG2/Text: Use Mana potion?", output);
        Assert.Contains(panel + "Item1/edCount: 1", output);
        Assert.Contains(Res + "barMana/edCaption: 100 / 100", output);
        Assert.Contains(panel + "Item1/edCaption: Light warrior", output);
        Assert.Contains("object " + panel + "Item1/disable", output);
        Assert.DoesNotContain("Use Light warrior", output);
        var saved = run.ReadSave();
        // 60 plus 50 is capped at 100.
        Assert.Equal(100, saved.Mana);
        Assert.Equal((1, 1), (Count(saved, 112), Count(saved, 211)));
    }

    [Fact]
    public void ScienceUpgradesSkillForRubiesAndResetGivesThemBack()
    {
        const string skill = "Game/Canvas/frmSience/Arow/skills/ArrowTowerDamage";
        var save = GameRun.NewSave(ruby: 3);
        save.UserSkills.Add(new UserSkill(101, 2));   // 1 + 2 rubies spent; the third costs 3
        var run = new GameRun().WithSave(save);
        // Ruby trace: 3 rubies pay the third level, leaving 0; the fourth level costs 4 and is
        // refused; the reset then returns everything spent.
        var output = run.Run("click " + Menu + "btnSience", "click " + skill, "show " + Msg + "MSG2", "click " + Msg + "MSG2/btn1",
            "wait 1", "show " + skill, "click " + skill, "show " + Msg + "MSG1", "click " + Msg + "MSG1/btn1",
            "click Game/Canvas/frmSience/btnReset", "click " + Msg + "MSG2/btn1", "wait 1");
        Assert.Contains(Msg + "MSG2/Text: Upgrade this skill? Price in rubies: 3", output);
        Assert.Contains(skill + "/edCount: 3", output);
        Assert.Contains(Msg + "MSG1/Text: Not enough money.", output);   // the fourth costs 4, none left
        var saved = run.ReadSave();
        // 0 left plus 1 + 2 + 3 refunded gives 6.
        Assert.Equal(6, saved.Ruby);
        // After the reset no level of skill 101 remains in the save.
        Assert.Equal(0, saved.UserSkills.Where(s => s.SkillID == 101).Sum(s => s.Count));
    }

    [Fact]
    public void GoldButtonGivesFifteenGoldThroughTheAd()
    {
        var run = new GameRun().WithSave(GameRun.NewSave(gold: 300));
        // The click gives 15 gold: 300 becomes 315, both on screen and in the save.
        var output = run.Run("click " + Res + "btnGoldGlow", "wait 0.5", "show " + Msg + "MSG1", "show " + Res + "edGold");
        Assert.Contains(Msg + "MSG1/Text: You have received 15 gold!", output);
        Assert.Contains(Res + "edGold: 315", output);
        Assert.Equal(315, run.ReadSave().Gold);
    }

    [Fact]
    public void ManaTimerAddsAPointWhenThePeriodEnds()
    {
        var save = GameRun.NewSave(mana: 50);
        // Setting LastManaAdd this way makes the period end 5 seconds into the run, so wait 6
        // crosses it once: 50 becomes 51.
        save.LastManaAdd = OutsideBattleTests.Now - Player.PeriodManaSec + 5;
        // After the two bar shows, the script starts stage 1 and shows the battle's mana
        // indicator.
        var output = new GameRun().WithSave(save).Run(new[] { "show " + Res + "barMana", "wait 6", "show " + Res + "barMana" }
            .Concat(TowerTests.Level1).Append("show " + TowerTests.Mana).ToArray());
        var parts = output.Split("object " + Res + "barMana");
        Assert.Contains("edCaption: 50 / 100", parts[1]);
        Assert.Contains("edCaption: 51 / 100", parts[2]);
        Assert.Equal(new[] { "51" }, TowerTests.Texts(output, TowerTests.Mana));   // the stage starts with the point
    }

    [Fact]
    public void ManaDueSinceTheLastRunIsAddedAtTheStart()
    {
        var save = GameRun.NewSave(mana: 50);
        // Three whole periods plus 10 seconds have passed: 3 points are added at the start, and
        // the 10 spare seconds add none.
        save.LastManaAdd = OutsideBattleTests.Now - 3 * Player.PeriodManaSec - 10;
        var run = new GameRun().WithSave(save);
        var output = run.Run("show " + Res + "barMana");
        Assert.Contains("edCaption: 53 / 100", output);
        // The added mana is written to the save at the start, not only shown.
        Assert.Equal(53, run.ReadSave().Mana);
    }
}
