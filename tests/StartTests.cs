/*
 * Holding a shop item prints its hint label and releasing it removes the label; the output is
 * split on the item's two shows to compare them.
 */
using Xunit;

/// <summary>The hints.</summary>
public class StartTests
{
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
