/*
 * Drives the game with command scripts (click, wait, show, key, drag) and checks the text that Run
 * returns, using regular expressions for positions, bar captions, scales and error lines.
 * BattleTests holds the path constants and parsers that BattleControlTests and BattleItemTests
 * reuse. Each script begins with Start, which opens the stage list and picks a stage, and then
 * appends its own steps. Positions are compared only relative to each other (further, smaller,
 * equal), so the checks don't depend on exact speeds.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The battle world: waves and HP, run from the start.</summary>
public class BattleTests
{
    /// <summary>
    /// Every path is built by concatenation under the play form. Panel and Ctl end with '/', but
    /// Ind, Inv, Field, E1 and End do not, so callers add "/name" themselves.
    /// </summary>
    public const string Play = "Game/Canvas/frmPlay/", Panel = Play + "Components/PlayPanel/",
        Ctl = Panel + "PlayControls/", Ind = Panel + "Indicators", Inv = Play + "Components/InventoryPanel",
        Field = Play + "WorldSpace/Field", E1 = Field + "/Objects/enemy1", End = Play + "LvlEnd";

    /// <summary>Opens the stage list and starts stage N of its first page.</summary>
    public static string[] Start(int n, params string[] then) =>
        new[] { "click Game/Canvas/background/MainPages/btnStages", "click Game/Canvas/frmSelectLevel/stages/Item" + n, "wait 0.5" }
            .Concat(then).ToArray();

    /// <summary>The (x, y) printed by each `show PATH`, in order.</summary>
    public static List<(float x, float y)> Pos(string output, string path) =>
        Regex.Matches(output, "object " + Regex.Escape(path) + @" position \((-?[\d.]+), (-?[\d.]+)")
            .Select(m => (float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture),
                          float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture))).ToList();

    /// <summary>The first numbers of each caption of a bar, in order ("970 / 1000" gives 970).</summary>
    public static List<int> Bar(string output, string bar) =>
        Regex.Matches(output, Regex.Escape(bar) + @"/edCaption: (-?\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToList();

    /// <summary>
    /// Manhattan distance between two shown positions. A unit moving along one axis gives just that
    /// axis's change, e.g. (250, 10) to (250, 40) gives 30.
    /// </summary>
    public static float Walked((float x, float y) a, (float x, float y) b) => Math.Abs(b.x - a.x) + Math.Abs(b.y - a.y);

    /// <summary>
    /// Indicators and enemy1 are shown once before and once after a one second wait. Both speed
    /// buttons are clicked and the run waits 7 seconds, so a later wave has started and HP has been
    /// lost by the last show.
    /// </summary>
    [Fact]
    public void StageRunsWavesEnemiesWalkAndFinishersCostHp()
    {
        var output = new GameRun().WithSave(GameRun.NewSave()).Run(Start(1, "show " + Ind, "show " + E1, "wait 1",
            "show " + E1, "click " + Ctl + "btnPlay2", "click " + Ctl + "btnPlay3", "wait 7", "show " + Ind));
        Assert.Contains(Ind + "/barWave/edCaption: 1 / 3", output);
        // p[0] is enemy1 before the one second wait and p[1] is enemy1 after it.
        var p = Pos(output, E1);
        // The field keeps (y, x): enemy1 walks right along the road at map y 250.
        Assert.Equal(250, p[0].x);
        // Walking right on the map shows up as a growing y, because the field's axes are swapped.
        Assert.True(p[1].y > p[0].y, output);
        // Index 1 is the second show of the indicators, after the 7 second wait: the wave number
        // must be past 1 and HP under 1000.
        Assert.True(Bar(output, Ind + "/barWave")[1] > 1, output);
        Assert.True(Bar(output, Ind + "/barHP")[1] < 1000, output);
    }
}

/// <summary>Pause, speeds, Escape, panning and zoom.</summary>
public class BattleControlTests
{
    const string Ctl = BattleTests.Ctl, E1 = BattleTests.E1, End = BattleTests.End, Field = BattleTests.Field;

    [Fact]
    public void PauseStopsTheWorldAndPlayStepsThroughThreeSpeeds()
    {
        // Positions come in pairs around each wait: p[0]-p[1] at the start speed over one second,
        // p[2]-p[3] after btnPlay2 over one second, p[4]-p[5] after btnPlay3 over half a second,
        // and p[6]-p[7] while paused over one second.
        var output = new GameRun().WithSave(GameRun.NewSave()).Run(BattleTests.Start(1, "show " + E1, "wait 1", "show " + E1,
            "click " + Ctl + "btnPlay2", "show " + E1, "wait 1", "show " + E1,
            "click " + Ctl + "btnPlay3", "show " + E1, "wait 0.5", "show " + E1,
            "click " + Ctl + "btnPause", "show " + E1, "wait 1", "show " + E1));
        var p = BattleTests.Pos(output, E1);
        // d9 doubles the half-second walk so all three are per second. Each speed must beat the
        // previous one by more than 1.8 times; with d1 = 10, d3 must exceed 18 and d9 must exceed
        // 1.8 × d3.
        float d1 = BattleTests.Walked(p[0], p[1]), d3 = BattleTests.Walked(p[2], p[3]), d9 = 2 * BattleTests.Walked(p[4], p[5]);
        Assert.True(d1 > 0 && d3 > 1.8 * d1 && d9 > 1.8 * d3, $"{d1} {d3} {d9}\n{output}");
        // While paused, one second must leave enemy1 exactly where it was.
        Assert.Equal(p[6], p[7]);
    }

    [Fact]
    public void EscapeClosesOnePanelThenAsksToAbortThenClosesTheQuestion()
    {
        string inv = BattleTests.Inv, msg = "Game/Messages/MSG2";
        // The first Escape closes the inventory, the second opens the abort question and the third
        // closes it again. End must stay hidden, since nothing was aborted.
        var output = new GameRun().WithSave(GameRun.NewSave()).Run(BattleTests.Start(1,
            "click " + BattleTests.Panel + "Buttons/btnInventory", "show " + inv,
            "key Escape", "show " + inv, "show " + msg, "key Escape", "show " + msg, "key Escape", "show " + msg,
            "wait 0.5", "show " + End));
        Assert.Contains("object " + inv + " position", output);
        Assert.Contains("error: " + inv + " not found", output);
        // Each match, whether the not-found error or the abort text, is reduced to its first
        // character, 'e' or 'M'. The three shows of MSG2 must therefore read absent, asking,
        // absent.
        var asks = Regex.Matches(output, @"error: Game/Messages/MSG2 not found|MSG2/Text: Abort the stage\?").Select(m => m.Value[0]).ToArray();
        Assert.Equal("eMe", new string(asks));
        Assert.Contains("error: " + End + " not found", output);
    }

    [Fact]
    public void DragPansTheMapAndUAndIZoomIt()
    {
        var output = new GameRun().WithSave(GameRun.NewSave()).Run(BattleTests.Start(1, "show " + Field,
            $"drag {Field} 500 200 400 300", "show " + Field, "key U 0.5", "show " + Field, "key I 1", "show " + Field));
        var p = BattleTests.Pos(output, Field);
        Assert.True(p[1].x < p[0].x && p[1].y > p[0].y, output);
        var scale = Regex.Matches(output, "object " + Field + @" .* scale \(([\d.]+),").Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToList();
        Assert.True(scale[2] > scale[1] && scale[3] < scale[2], output);
    }
}

/// <summary>The inventory in battle and the first battle's hints.</summary>
public class BattleItemTests
{
    const string Inv = BattleTests.Inv, Ind = BattleTests.Ind, Friend = BattleTests.Field + "/Objects/friend1";

    [Fact]
    public void InventoryPagesFiveAndManaPotionAndMercenaryAct()
    {
        var save = GameRun.NewSave();
        // Seven item kinds, two of each, so the inventory needs a second page and its btnRight.
        foreach (var id in new[] { 111, 112, 113, 121, 122, 123, 211 })
            save.UserItems.Add(new UserItem(id, 2));
        string btnInv = "click " + BattleTests.Panel + "Buttons/btnInventory";
        // On page 2, InventoryItem2 is used and friend1 is shown twice, one second apart. A spell
        // from MagicItem1 is then cast at (300, 300) and mana is shown. Last, the inventory is
        // reopened, InventoryItem1 is used and mana is shown again.
        var output = new GameRun().WithSave(save).Run(BattleTests.Start(1, btnInv, "show " + Inv + "/btnRight",
            "click " + Inv + "/btnRight", "show " + Inv, "click " + Inv + "/InventoryItem2",
            "wait 0.2", "show " + Friend, "wait 1", "show " + Friend,
            "click " + BattleTests.Panel + "Buttons/btnMagic", "click " + BattleTests.Play + "Components/MagicPanel/MagicItem1",
            "click " + BattleTests.Field + " 300 300", "wait 0.2", "show " + Ind + "/barMagica",
            btnInv, "click " + Inv + "/InventoryItem1", "show " + Ind + "/barMagica"));
        Assert.Contains("object " + Inv + "/btnRight", output);
        // Page 2 holds the 6th and 7th items only.
        Assert.Contains(Inv + "/InventoryItem2/edCount: 2", output);
        Assert.DoesNotContain(Inv + "/InventoryItem3/edCount", output);
        var f = BattleTests.Pos(output, Friend);
        // The mercenary starts at the road's end (1200, 600) and walks it backwards.
        Assert.Equal(600, f[0].x);
        Assert.True(f[1].y < f[0].y && f[0].y <= 1200, output);
        var mana = BattleTests.Bar(output, Ind + "/barMagica");
        // mana[0] follows the spell and mana[1] follows the inventory item, so the spell must have
        // cost mana and the item must have returned some.
        Assert.True(mana[0] < 100 && mana[1] > mana[0], output);
    }

    [Fact]
    public void FirstBattleHintsComeInOrderAndDisableStopsThem()
    {
        string h = "Game/Messages/MSGHelp/msg", b = BattleTests.Panel + "Buttons/";
        // This run has no WithSave, so it opens with the language message and the first-run hints.
        // btn1 moves to the next hint, and btn2 on the build hint turns hints off, so btnMagic
        // shows none.
        var output = new GameRun().Run("click Game/Messages/MSGLanguage/btn1", "click " + h + "/btn1",
            "click Game/Canvas/background/MainPages/btnStages", "show " + h, "click " + h + "/btn1",
            "click Game/Canvas/frmSelectLevel/stages/Item1", "show " + h, "click " + h + "/btn1",
            "click " + b + "btnBuild", "show " + h, "click " + h + "/btn2", "click " + b + "btnMagic", "show " + h);
        // Collects every shown hint text in order. Exactly three may appear.
        var texts = Regex.Matches(output, h + "/Text: (.*)").Select(m => m.Groups[1].Value.Trim()).ToList();
        Assert.Equal(new[] { "Choose the first stage to start the battle.",
            "Enemies walk along the road. Here you pause the battle and change its speed.",
            "Choose a tower and drag it to the field next to the road." }, texts);
        Assert.Contains(h + "/btn2/Text: No more hints", output);
        Assert.EndsWith("error: " + h + " not found or not active", output.Trim());
    }
}
