using Xunit;

/// <summary>The start, the camp and the resource panel, the hints (issue 2).</summary>
public class StartTests
{
    [Fact]
    public void StartShowsCampAndResourcesFromSave()
    {
        var run = new GameRun().WithSave(GameRun.NewSave(gold: 321, ruby: 17));
        var output = run.Run("show Game/Canvas");
        Assert.Contains("Game/Canvas/frmCamp/pages/pageInfo/lbLevel: Level", output);
        Assert.Contains("Game/Canvas/background/ResPanel/edLvl: 1", output);
        Assert.Contains("Game/Canvas/background/ResPanel/edGold: 321", output);
        Assert.Contains("Game/Canvas/background/ResPanel/edRuby: 17", output);
    }

    [Fact]
    public void HoldingShopItemShowsItsHint()
    {
        var run = new GameRun().WithSave(GameRun.NewSave());
        var output = run.Run("click Game/Canvas/background/MainPages/btnShop", "hold Game/Canvas/frmShop/panel/Item1",
            "show Game/Canvas/frmShop/panel/Item1", "release Game/Canvas/frmShop/panel/Item1",
            "show Game/Canvas/frmShop/panel/Item1");
        var parts = output.Split("object Game/Canvas/frmShop/panel/Item1");
        Assert.Contains("label: Restores 20 mana", parts[1]);
        Assert.DoesNotContain("label:", parts[2]);
    }
}
