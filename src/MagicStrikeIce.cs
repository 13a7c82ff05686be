/*
 * Ice variant with id 102 and a reload of 5 ticks. Each strike is a MagicIce whose freeze time is
 * the base freeze time raised by the skill percentage.
 */
using UnityEngine;
	
public class MagicStrikeIce : MagicStrike {
    private int freezeTime;
    private const int TowerType = 102;
    private double freezeBonus;
	
    public MagicStrikeIce(TowerManager aManager, int aX, int aY, int aDamage, int aCount, int aFreezeBonus) : base(aManager, aDamage, 5, aCount, TowerType, aX, aY)
	{
		freezeBonus = aFreezeBonus;
    }	
	
    protected override Bulet createBulet(Point aTarget, Unit aEnemy)
    {
        // freezeBonus is a percent: 50 gives 1.5 times Tower3Freeze.BASE_FREEZETIME, rounded to an
        // int.
        return new MagicIce(this, aTarget, aEnemy, MyMath.round(MyMath.calcPercent(Tower3Freeze.BASE_FREEZETIME, freezeBonus)), 40);
    }
	
    protected override void setGraphByState(TowerState aState)
    {
        SpriteRenderer sr = graph.GetComponent<SpriteRenderer>();
        if (sr.sprite == null)
            sr.sprite = GameLoader.LoadSprite("magic/ice");
    }
}
