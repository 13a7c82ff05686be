/*
 * Plays stage 1 through scripted runs to check turret building, shooting, upgrading and selling,
 * and the magic panel's spells. Run puts Level1 in front of every script, and Level1 opens the
 * stage list and starts the first stage. Place turns a map point into the build clicks and the
 * drag that builds there, flipping y against the 600-high field. Shown and Texts collect, in
 * order, the visibility and the printed text for one path. TowerMagicTests and the mana timer test
 * in OutsideBattleSaveTests reuse these helpers and paths.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Level 1's turrets: building, shooting, upgrading and selling.</summary>
public class TowerTests
{
    internal const string P = "Game/Canvas/frmPlay/", Build = P + "Components/PlayPanel/Buttons/btnBuild",
        Towers = P + "Components/TowersPanel/", Field = P + "WorldSpace/Field", Tower = Field + "/Objects/tower",
        Money = P + "Components/PlayPanel/Indicators/edMoney", Mana = P + "Components/PlayPanel/Indicators/barMagica/edCaption",
        Upgrade = P + "Components/UpgradePanel";

    /// <summary>
    /// The closing wait gives the stage a second to start before the next command.
    /// </summary>
    internal static readonly string[] Level1 =
        { "click Game/Canvas/background/MainPages/btnStages", "click Game/Canvas/frmSelectLevel/stages/Item1", "wait 1" };

    /// <summary>Tower N dragged and released at map (mx, my): its Pos is (mx - 64, my - 64).</summary>
    internal static string[] Place(int n, int mx, int my) =>
        new[] { "click " + Build, "click " + Towers + "TowerItem" + n, $"drag {Field} {mx - 60} {600 - my - 20} {mx} {600 - my}", "wait 0.3" };

    /// <summary>
    /// The script parts are flattened in the order given and run after Level1.
    /// </summary>
    internal static string Run(UserInfo save, params IEnumerable<string>[] parts) =>
        new GameRun().WithSave(save).Run(Level1.Concat(parts.SelectMany(p => p)).ToArray());

    /// <summary>For every `show PATH` in order: whether the object was shown.</summary>
    internal static List<bool> Shown(string output, string path) =>
        output.Split('\n').Where(l => l.StartsWith("object " + path + " ") || l.StartsWith("error: " + path + " "))
            .Select(l => l.StartsWith("object")).ToList();

    /// <summary>Every value of the text at PATH printed, in order.</summary>
    internal static List<string> Texts(string output, string path) =>
        Regex.Matches(output, "^" + Regex.Escape(path) + ": (.*?)\r?$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToList();

    [Fact]
    public void TurretBuiltOnFreeGroundForItsCostRefusedOnDeadZoneDisabledWhenShort()
    {
        // Money trace: 300 at the start; the tower on the road is refused; turret 1 costs 75,
        // leaving 225; tower 4 costs 150, leaving 75. Turret 2 is then too dear, so dragging it,
        // with the build panel already open (hence Skip(1)), builds nothing.
        var output = Run(GameRun.NewSave(),
            Place(1, 368, 314), new[] { "show " + Money, "show " + Tower },   // Pos (304, 250): on the road
            Place(1, 264, 514), new[] { "show " + Money, "show " + Tower },   // Pos (200, 450): free
            Place(4, 368, 514), new[] { "show " + Money, "click " + Build,
                "show " + Towers + "TowerItem1/disable", "show " + Towers + "TowerItem2/disable" },
            Place(2, 468, 514).Skip(1), new[] { "show " + Money });
        Assert.Equal(new[] { "300", "225", "75", "75" }, Texts(output, Money));
        // The tower shows come after the refused build and after the built one.
        Assert.Equal(new[] { false, true }, Shown(output, Tower));
        Assert.Equal(new[] { false }, Shown(output, Towers + "TowerItem1/disable"));
        Assert.Equal(new[] { true }, Shown(output, Towers + "TowerItem2/disable"));
    }

    [Fact]
    public void TurretShootsEnemiesInRangeAndKillPays()
    {
        // 120 polls 0.05 seconds apart cover about 6 seconds, long enough to catch a bullet in
        // flight.
        var poll = Enumerable.Range(0, 120).SelectMany(i => new[] { "wait 0.05", "show " + Field + "/Objects/bulet" });
        var output = Run(GameRun.NewSave(), Place(2, 568, 416),   // Pos (504, 352), inside the road's corner
            new[] { "show " + Money, "click " + P + "Components/PlayPanel/PlayControls/btnPlay2" }, poll,
            new[] { "wait 2", "show " + Money });
        var money = Texts(output, Money);
        // Turret 2 costs 130: 300 - 130.
        Assert.Equal("170", money[0]);
        Assert.Contains(true, Shown(output, Field + "/Objects/bulet"));
        // Only a kill reward can raise money above 170 after the build.
        Assert.True(int.Parse(money[1]) > 170, "no kill paid: " + money[1]);
    }

    [Fact]
    public void ClickedTowerShowsUpgradePanelUpgradesForMoneyAndSellsForHalf()
    {
        // Trace: the build leaves 225; the first upgrade costs 100, leaving 125; the next costs
        // 335 and is refused; selling then pays 87, giving 212.
        var output = Run(GameRun.NewSave(), Place(1, 264, 514), new[] {
            "click " + Field + " 210 160", "show " + Upgrade,
            "click " + Upgrade + "/Upgrade", "wait 0.3", "show " + Money, "show " + Upgrade,
            "click " + Upgrade + "/Upgrade", "wait 0.3", "show " + Money,   // 335 is more than 125: refused
            "click " + Upgrade + "/Sale", "show Game/Messages/MSG2", "click Game/Messages/MSG2/btn1", "wait 0.3",
            "show " + Money, "show " + Upgrade, "show " + Tower });
        Assert.Equal(new[] { "100", "335" }, Texts(output, Upgrade + "/Upgrade/edValue"));
        // The sale is half of what the tower cost, rounded down: half of 75 is 37, and half of 75
        // + 100 is 87.
        Assert.Equal(new[] { "37", "87" }, Texts(output, Upgrade + "/Sale/edValue"));
        Assert.Equal(new[] { "125", "125", "212" }, Texts(output, Money));
        Assert.Contains("Game/Messages/MSG2/Text: Sell the tower for 87 gold?", output);
        // The panel is open after the click and after the upgrade, and closed after the sale.
        Assert.Equal(new[] { true, true, false }, Shown(output, Upgrade));
        Assert.Equal(new[] { false }, Shown(output, Tower));
    }
}

/// <summary>The fire, ice and lightning strikes of the magic panel.</summary>
public class TowerMagicTests
{
    /// <summary>
    /// Opens the magic panel, picks spell n and clicks map point (mx, my), with y flipped against
    /// the 600-high field.
    /// </summary>
    private static string[] Cast(int n, int mx, int my) => new[] {
        "click " + TowerTests.P + "Components/PlayPanel/Buttons/btnMagic",
        "click " + TowerTests.P + "Components/MagicPanel/MagicItem" + n,
        $"click {TowerTests.Field} {mx} {600 - my}", "wait 1" };

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void SpellStrikesEnemiesAtThePointForItsMana(int item)
    {
        // Paused with the first enemy just past the road's start (0, 250), the spell is dropped on it.
        var output = TowerTests.Run(GameRun.NewSave(mana: 100),
            new[] { "wait 0.5", "click " + TowerTests.P + "Components/PlayPanel/PlayControls/btnPause" },
            Cast(item, 24, 250), new[] { "show " + TowerTests.Mana, "show " + TowerTests.Money });
        // Each of the three spells costs 10 mana: 100 becomes 90.
        Assert.Equal(new[] { "90" }, TowerTests.Texts(output, TowerTests.Mana));
        // Money above the starting 300 means the strike killed at least one enemy.
        Assert.True(int.Parse(TowerTests.Texts(output, TowerTests.Money)[0]) > 300, "no enemy killed");
    }

    [Fact]
    public void IceSpellDamageGrowsWithTheIceDamageSkillAndItsCountWithTheCountSkill()
    {
        var save = GameRun.NewSave();
        save.UserSkills.Add(new UserSkill(305, 5));   // IceMagicCount, power 1
        save.UserSkills.Add(new UserSkill(306, 1));   // IceMagicDamage, power 10
        const string ice = TowerTests.P + "Components/MagicPanel/MagicItem2";
        var output = TowerTests.Run(save, new[] { "click " + TowerTests.P + "Components/PlayPanel/Buttons/btnMagic", "show " + ice });
        // With these two skills the ice spell shows damage 33 and a count of 5.
        Assert.Equal(new[] { "33" }, TowerTests.Texts(output, ice + "/edDamage"));
        Assert.Equal(new[] { "5" }, TowerTests.Texts(output, ice + "/edCount"));
    }

    [Fact]
    public void SpellRefusedWhenManaShort()
    {
        // 5 mana is short of the 10 a spell costs, so item 1 is shown disabled and the mana stays
        // at 5.
        var output = TowerTests.Run(GameRun.NewSave(mana: 5), Cast(1, 300, 400),
            new[] { "show " + TowerTests.P + "Components/MagicPanel/MagicItem1/disable", "show " + TowerTests.Mana });
        Assert.Equal(new[] { true }, TowerTests.Shown(output, TowerTests.P + "Components/MagicPanel/MagicItem1/disable"));
        Assert.Equal(new[] { "5" }, TowerTests.Texts(output, TowerTests.Mana));
    }
}
