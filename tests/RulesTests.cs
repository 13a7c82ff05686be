/*
 * Checks three rules in-process, without a scripted run: UserInfo keeps a level's best result,
 * turns items 14 and 15 into gold and rubies and drops items whose count reaches zero; DeadZones
 * refuses overlapping rectangles but allows touching ones; and the tower manager picks the enemy
 * farthest along the path.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Rules that the jobs rest on, in-process: the save's best stars and currency items, the dead zones
/// that building checks, and which enemy a tower aims at.
/// </summary>
[Collection("In-process scene")]
public class RulesTests
{
    [Fact]
    public void SaveKeepsBestLevelResultAndTreatsCurrencyAndEmptiedItems()
    {
        var info = GameRun.NewSave(gold: 10, ruby: 1);
        info.UserItems.Add(new UserItem(111, 2));
        info.AddLevel(new UserLevel { LevelID = 1, Stars = 3, Rate = 30 });
        // The worse result comes second and must not replace stars 3 and rate 30.
        info.AddLevel(new UserLevel { LevelID = 1, Stars = 1, Rate = 10 });
        info.AddItem(new UserItem(14, 5));
        // Items 14 and 15 change gold and rubies instead of being stored: 10 + 5 = 15 and 1 - 1 =
        // 0.
        info.AddItem(new UserItem(15, -1));
        // Taking 111's count from 2 to 0 removes the entry, so the item list ends empty.
        info.AddItem(new UserItem(111, -2));
        Assert.Equal((1, 3, 30), (info.LevelStars.Count, info.FindLevel(1).Stars, info.FindLevel(1).Rate));
        Assert.Equal((15, 0), (info.Gold, info.Ruby));
        Assert.Empty(info.UserItems);
    }

    [Fact]
    public void DeadZonesRefuseOverlapAllowTouchingAndFreeWhatIsRemoved()
    {
        var zones = new DeadZones();
        zones.Add(100, 100, 164, 164);
        Assert.False(zones.CanBuild(new Point(130, 130), new Point(194, 194)));
        // The second rectangle starts at x 164, where the zone ends, so touching counts as free.
        Assert.True(zones.CanBuild(new Point(164, 100), new Point(228, 164)));
        zones.Remove(100, 100, 164, 164);
        Assert.True(zones.CanBuild(new Point(130, 130), new Point(194, 194)));
    }

    [Fact]
    public void TowerAimsAtTheEnemyFarthestAlongThePath()
    {
        var world = new World(new GameObject("rules-field"));
        var behind = enemy(world, 0, 0, new PathPoint(new Point(10, 0), 1));
        var aheadFar = enemy(world, 0, 0, new PathPoint(new Point(50, 0), 2));
        // aheadFar and aheadNear share path point 2; aheadNear at x 40 is 10 from (50, 0), so it
        // is farther along, while behind is still heading to point 1.
        var aheadNear = enemy(world, 40, 0, new PathPoint(new Point(50, 0), 2));
        Assert.Same(aheadNear, world.TowerMan.getFirstEnemy(new List<Unit> { behind, aheadFar, aheadNear }));
        // With no enemies, no target is returned.
        Assert.Null(world.TowerMan.getFirstEnemy(new List<Unit>()));
    }

    private static Unit enemy(World world, double x, double y, PathPoint next)
    {
        var unit = Unit.CreateUnit(world.EnemyMan, 1, 1, 1);
        unit.Pos = new Point(x, y);
        unit.NextPoint = next;
        return unit;
    }
}
