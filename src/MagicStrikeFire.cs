/*
 * Fire variant of the magic strike with id 101. Its reload of 0 is clamped to 1 by SetParams, so
 * it fires on every Execute. Each strike is a MagicFire that carries the burn skill bonus.
 */
using UnityEngine;

public class MagicStrikeFire : MagicStrike {
    private double burnBonus;
    private const int TowerType = 101;
    
    public MagicStrikeFire(TowerManager aManager, int aX, int aY, int aDamage, int aCount, int aBurn) : base(aManager, aDamage, 0, aCount, TowerType, aX, aY)
	{
	    	
       	this.burnBonus = aBurn;
	}	
	
    protected override Bulet createBulet(Point aTarget, Unit aEnemy)
    {
        return new MagicFire(this, aTarget, aEnemy, 150, burnBonus);
    }
	
    protected override void setGraphByState(TowerState aState)
    {
        // The sprite is loaded once; later state changes leave it untouched.
        SpriteRenderer sr = graph.GetComponent<SpriteRenderer>();
        if (sr.sprite == null)
            sr.sprite = GameLoader.LoadSprite("magic/fire");
    }
}
