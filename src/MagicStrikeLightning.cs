/*
 * Lightning variant with id 103 and a reload of 5 ticks. Each strike is a MagicLightning whose
 * stun time is BASE_STUNTIME scaled by the stun skill percentage.
 */
using UnityEngine;

public class MagicStrikeLightning : MagicStrike {
    public static int BASE_STUNTIME = 200;
    private double stunTimeBonus;
    private const int TowerType = 103;
    
    public MagicStrikeLightning(TowerManager aManager, int aX, int aY, int aDamage, int aCount, int aStun) : base(aManager, aDamage, 5, aCount, TowerType, aX, aY)
	{
	    	
		stunTimeBonus = aStun;
    }	
	
    protected override Bulet createBulet(Point aTarget, Unit aEnemy)
    {
        // stunTimeBonus 50 gives round(200 * 1.5) = 300.
        return new MagicLightning(this, aTarget, aEnemy, MyMath.round(MyMath.calcPercent(BASE_STUNTIME, stunTimeBonus)), 0.30);
    }
	
    protected override void setGraphByState(TowerState aState)
    {
        SpriteRenderer sr = graph.GetComponent<SpriteRenderer>();
        if (sr.sprite == null)
            sr.sprite = GameLoader.LoadSprite("magic/lightning");
    }
}
