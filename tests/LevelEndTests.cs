/*
 * Plays whole levels at high speed through command scripts, then checks the level-end panel, the
 * messages after it and the save read back with ReadSave. LevelEndTests supplies StartLevel, Fast,
 * Shown, Level and Field, which LevelEndHintTests and LevelEndRateTests reuse. A script starts a
 * level, may build towers or use spells and items, appends Fast, waits long enough for the end,
 * then shows and clicks the result. Stars and rewards are derived from the life that was shown, so
 * the won-level checks hold for any HP left.
 */
using System.Xml.Linq;
using Xunit;

/// <summary>Level end: a won level's result, rewards, level-up and the stage list; a lost level's replay.</summary>
public class LevelEndTests
{
    /// <summary>
    /// End lies directly under frmPlay, not under PlayPanel.
    /// </summary>
    internal const string Play = "Game/Canvas/frmPlay/Components/PlayPanel", End = "Game/Canvas/frmPlay/LvlEnd";
    internal const string Stages = "Game/Canvas/frmSelectLevel/stages";

    /// <summary>Opens the stage list, starts a slot (page 2 when asked), then plays at speed 9.</summary>
    internal static List<string> StartLevel(int slot, bool page2 = false)
    {
        var c = new List<string> { "click Game/Canvas/background/MainPages/btnStages" };
        // The right arrow is clicked before the slot, so the slot numbers count from the first
        // item of page 2.
        if (page2) c.Add($"click {Stages}/btnRight");
        c.AddRange(new[] { $"click {Stages}/Item{slot}", "wait 1" });
        return c;
    }

    /// <summary>
    /// Clicks both speed buttons in turn, as the control tests do to reach their fastest speed.
    /// </summary>
    internal static string[] Fast => new[] { $"click {Play}/PlayControls/btnPlay2", $"click {Play}/PlayControls/btnPlay3" };

    /// <summary>
    /// True only when some show printed a position for the path. A hidden or missing object prints
    /// an error line instead.
    /// </summary>
    internal static bool Shown(string output, string path) => output.Contains($"object {path} position");

    /// <summary>
    /// A won level record for a save. Rate is 10 × id × stars, e.g. level 3 at 2 stars gives 60.
    /// </summary>
    internal static UserLevel Level(int id, int stars) => new UserLevel { LevelID = id, Stars = stars, Rate = 10 * id * stars };

    [Fact]
    public void WonLevelShowsResultLevelUpBonusGoldAndOpensNextLevel()
    {
        var save = GameRun.NewSave(gold: 300, ruby: 10);
        save.Experience = 95; // 30 more experience (one star at level 1) reaches level 2
        var run = new GameRun().WithSave(save);
        var c = StartLevel(1);
        c.AddRange(Fast);
        c.AddRange(new[] { "wait 40", $"show {End}", $"show {End}/star1", $"show {End}/star2", $"show {End}/star3",
            "show Game/Messages/MSG1", "click Game/Messages/MSG1/btn1", $"click {End}/btnGetGold", "wait 1",
            "click Game/Canvas/background/MainPages/btnStages", $"show {Stages}/Item1/star1", $"show {Stages}/Item2/disable" });
        var output = run.Run(c.ToArray());

        int life = int.Parse(Field(output, $"{End}/edLife"));
        Assert.InRange(life, 1, 999); // no towers: won with HP lost
        // Life of 900 or more gives 3 stars, 500 to 899 gives 2 and lower gives 1. For example,
        // 620 gives 2 stars, so ruby 2, gold 30 and experience 60.
        int stars = life >= 900 ? 3 : life >= 500 ? 2 : 1;
        Assert.Contains($"{End}/edMoney: 300", output);
        Assert.Contains($"{End}/edRuby: {stars}", output);
        Assert.Contains($"{End}/edGold: {15 * stars}", output);
        Assert.Contains($"{End}/edExp: {30 * stars}", output);
        // Exactly the first `stars` star objects are shown and the rest are not.
        for (int s = 1; s <= 3; s++)
            Assert.Equal(s <= stars, Shown(output, $"{End}/star{s}"));
        Assert.Contains($"{End}/btnGetGold/Text: Bonus gold", output);
        Assert.DoesNotContain($"{End}/btnReplay/Text", output);
        Assert.Contains("Game/Messages/MSG1/Text: Congratulations! You have reached a new level!", output);

        var saved = run.ReadSave();
        Assert.Equal(300 + 2 * 15 * stars, saved.Gold); // the win's gold, then the same again from the ad
        Assert.Equal(10 + stars, saved.Ruby);
        Assert.Equal(95 + 30 * stars, saved.Experience);
        Assert.Equal(stars, saved.FindLevel(1).Stars);
        var prizes = saved.UserItems.FindAll(i => i.Count > 0);
        // The prize is optional. When an item caption is shown, exactly one saved item must have a
        // count, and its ITEM_ name in english.xml must equal the caption; otherwise no item may
        // have a count.
        string prize = output.Contains($"{End}/Item/edCaption: ") ? Field(output, $"{End}/Item/edCaption") : null;
        if (prize == null)
            Assert.Empty(prizes);
        else
        {
            var english = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources/lang/english.xml"));
            Assert.Equal(prize, english.Root.Elements().Single(e => (string)e.Attribute("name") == $"ITEM_{Assert.Single(prizes).ItemID}").Value);
        }

        // The stage list now shows level 1's first star, and Item2 has lost its disable overlay,
        // so level 2 is open.
        Assert.True(Shown(output, $"{Stages}/Item1/star1"));
        Assert.Contains($"error: {Stages}/Item2/disable not found or not active", output);
    }

    [Fact]
    public void LostLevelShowsNoStarsAndReplayStartsItAgain()
    {
        var save = GameRun.NewSave();
        for (int id = 1; id <= 6; id++) save.LevelStars.Add(Level(id, 1));
        var run = new GameRun().WithSave(save);
        var c = StartLevel(1, page2: true); // level 7: its first wave takes all the HP
        c.AddRange(Fast);
        c.AddRange(new[] { "wait 25", $"show {End}", $"show {End}/star1", $"click {End}/btnReplay", "wait 2",
            $"show {Play}/Indicators", $"show {End}" });
        // Splitting at the only show of the Indicators separates the result before Replay
        // (parts[0]) from the restarted level (parts[1]).
        var parts = run.Run(c.ToArray()).Split($"object {Play}/Indicators");

        Assert.True(int.Parse(Field(parts[0], $"{End}/edLife")) <= 0);
        Assert.Contains($"{End}/edGold: 0", parts[0]);
        Assert.Contains($"error: {End}/star1 not found or not active", parts[0]);
        Assert.Contains($"{End}/btnReplay/Text: Replay", parts[0]);
        Assert.DoesNotContain($"{End}/btnGetGold/Text", parts[0]);
        // After Replay the level starts again at wave 1 of 9 with full HP, and the end panel is
        // hidden.
        Assert.Contains($"{Play}/Indicators/barWave/edCaption: 1 / 9", parts[1]);
        Assert.Contains($"{Play}/Indicators/barHP/edCaption: 1000 / 1000", parts[1]);
        Assert.Contains($"error: {End} not found or not active", parts[1]);
        // A lost level stays at 0 stars in the save.
        Assert.Equal(0, run.ReadSave().FindLevel(7).Stars);
    }

    internal static string Field(string output, string path)
    {
        string key = path + ": ";
        // The first occurrence in the whole output is used, so a value shown twice yields the
        // earlier one. A missing key fails the test.
        int at = output.IndexOf(key);
        Assert.True(at >= 0, "missing " + key);
        // Returns the rest of that line after "path: ", trimmed.
        return output.Substring(at + key.Length).Split('\n')[0].Trim();
    }
}

/// <summary>A lost level's result with the hints on (a first start's save).</summary>
public class LevelEndHintTests
{
    [Fact]
    public void LostLevelResultIgnoresEscapeAndItsOkHintSaysTryAgain()
    {
        var save = GameRun.NewSave();
        save.Experience = 0;
        for (int id = 1; id <= 6; id++) save.LevelStars.Add(LevelEndTests.Level(id, 1));
        const string h = "Game/Messages/MSGHelp/msg";
        // Language is picked and the first hint dismissed, then level 7 starts and its hint is
        // dismissed. The level is played fast until it is lost.
        var c = new List<string> { "click Game/Messages/MSGLanguage/btn1", "click " + h + "/btn1" };
        c.AddRange(LevelEndTests.StartLevel(1, page2: true));
        c.Add("click " + h + "/btn1");
        c.AddRange(LevelEndTests.Fast);
        c.AddRange(new[] { "wait 25", "key Escape", "wait 0.5", "show Game/Messages/MSG2", $"click {LevelEndTests.End}/btnOK", "wait 1", "show " + h });
        var output = new GameRun().WithSave(save).Run(c.ToArray());
        // Escape on the lost result must not open the abort question. After btnOK the hint text
        // must read "Do not give up!".
        Assert.Contains("error: Game/Messages/MSG2 not found or not active", output);
        Assert.Contains(h + "/Text: Do not give up!", output);
    }
}

/// <summary>Level end: the rating question and achievements after a no-HP-lost win; the stop, its question and an abort's save rules.</summary>
public class LevelEndRateTests
{
    /// <summary>
    /// C is the parent of the towers, magic and inventory panels, which lie outside PlayPanel.
    /// </summary>
    private const string Play = LevelEndTests.Play, End = LevelEndTests.End, C = "Game/Canvas/frmPlay/Components";

    [Fact]
    public void NoHpLostWinOnLevel3AsksToRateAndAdvancesAchievements()
    {
        var save = GameRun.NewSave();
        save.LevelStars.Add(LevelEndTests.Level(2, 1)); // opens level 3
        save.UserSkills.Add(new UserSkill(101, 40));    // arrow damage +200%: five arrow towers lose no HP
        var run = new GameRun().WithSave(save);
        // Worked for the first tower: map centre (272, 428) plus 64 gives (336, 492), and 600 -
        // 492 gives screen y 108, the first pair below.
        var c = LevelEndTests.StartLevel(3);
        // Arrow towers at the inner side of the corners (map centres (272,428), (400,428), (528,428), (672,272),
        // (928,272)); the release point is the centre + 64 in map pixels, screen y = 600 - map y.
        foreach (var (x, y) in new[] { (336, 108), (464, 108), (592, 108), (736, 264), (992, 264) })
            c.AddRange(new[] { $"click {Play}/Buttons/btnBuild", $"click {C}/TowersPanel/TowerItem1",
                $"drag Game/Canvas/frmPlay/WorldSpace/Field 300 300 {x} {y}" });
        c.Add($"show {Play}/Indicators/edMoney");
        c.AddRange(LevelEndTests.Fast);
        // After the win, btnOK leads to the rating question in MSG2. btn1 answers it, and then the
        // camp's achievements are shown.
        c.AddRange(new[] { "wait 40", $"show {End}", $"show {End}/star3", $"click {End}/btnOK", "wait 1",
            "show Game/Messages/MSG2", "click Game/Messages/MSG2/btn1", "show Game/Canvas/frmCamp/pages/pageInfo/achives" });
        var output = run.Run(c.ToArray());

        Assert.Contains($"{Play}/Indicators/edMoney: 25", output); // all five built
        Assert.Contains($"{End}/edLife: 1000", output);
        Assert.True(LevelEndTests.Shown(output, $"{End}/star3"));
        Assert.Contains("Game/Messages/MSG2/Text: Do you like the game? Please rate it in the store!", output);
        Assert.Contains("Game/Messages/MSG2/btn1/Text: Rate", output);
        Assert.Contains("OpenURL: market://", output);
        Assert.Contains("achives/Item2/edCaption: Flawless veteran", output); // shown once Flawless is complete
        var saved = run.ReadSave();
        Assert.True(saved.IsRateApp);
        // Each of these three achievements must be saved at progress 1.
        foreach (int id in new[] { 101, 102, 103 })
            Assert.Contains(new UserAchive(id, 1), saved.UserAchieve);
    }

    [Fact]
    public void AbortedLevelOffersReplayAndSavesManaItemsAndSpellAchievement()
    {
        var save = GameRun.NewSave(mana: 100);
        save.UserItems.Add(new UserItem(121, 2));
        var run = new GameRun().WithSave(save);
        var c = LevelEndTests.StartLevel(1);
        // A spell is cast at (300, 350) and the first inventory item is used, then mana is shown.
        // btnStop is shown before pausing, then pause and stop are clicked, and the abort question
        // is answered with btn1.
        c.AddRange(new[] { $"click {Play}/Buttons/btnMagic", $"click {C}/MagicPanel/MagicItem1",
            "click Game/Canvas/frmPlay/WorldSpace/Field 300 350", $"click {Play}/Buttons/btnInventory",
            $"click {C}/InventoryPanel/InventoryItem1", "wait 1", $"show {Play}/Indicators/barMagica",
            $"show {Play}/PlayControls/btnStop", $"click {Play}/PlayControls/btnPause", $"click {Play}/PlayControls/btnStop",
            $"show {End}", "show Game/Messages/MSG2", "click Game/Messages/MSG2/btn1", "wait 1", $"show {End}", $"show {End}/star1" });
        var output = run.Run(c.ToArray());

        // The first mana caption is read, taken after both the spell and the item.
        int mana = int.Parse(LevelEndTests.Field(output, $"{Play}/Indicators/barMagica/edCaption"));
        Assert.InRange(mana, 0, 99); // the fire spell cost some
        Assert.Contains($"error: {Play}/PlayControls/btnStop not found", output);   // shown only while paused
        Assert.Contains($"error: {End} not found", output);                         // not before the answer
        Assert.Contains("Game/Messages/MSG2/Text: Abort the stage? The battle will count as lost.", output);
        Assert.Contains($"{End}/edGold: 0", output);
        Assert.Contains($"error: {End}/star1 not found or not active", output);
        Assert.Contains($"{End}/btnReplay/Text: Replay", output);
        Assert.DoesNotContain($"{End}/btnGetGold/Text", output);
        var saved = run.ReadSave();
        // The save keeps the mana left in battle and one of the two items. It holds the spell
        // achievement at 1 and no level stars, since the aborted level counts as lost.
        Assert.Equal(mana, saved.Mana);
        Assert.Equal(new UserItem(121, 1), Assert.Single(saved.UserItems));
        Assert.Equal(new UserAchive(110, 1), Assert.Single(saved.UserAchieve));
        Assert.Empty(saved.LevelStars);
    }
}
