/*
 * Heavier arrow turret with id 2. It follows the same three-level pattern with longer reloads and
 * larger damage and range, and fires BuletArrow shots that carry the crit chance.
 */
using UnityEngine;

public class Tower2Slow : Turret {
    private const int TowerType = 2;

    private const int lvl1_cst = 130;
    private const double lvl1_dmg = 45;
    private const int lvl1_range = 160;
    private const int lvl1_reload = 180;

    private const int lvl2_cst = 180;
    private const double lvl2_dmg = 83;
    private const int lvl2_range = 175;
    private const int lvl2_reload = 170;

    private const int lvl3_cst = 620;
    private const double lvl3_dmg = 187;
    private const int lvl3_range = 190;
    private const int lvl3_reload = 140;

    private double critBonus;

    public Tower2Slow(TowerManager aManager, int aX, int aY, int aDamage, int aRadius, int aRealod, int aCrit): base(aManager, aX, aY, lvl1_dmg, lvl1_range, lvl1_reload, TowerType, aDamage, aRadius, aRealod) {
        // The crit percent is stored as a double and divided by 100 for each bullet, so 10 gives
        // 0.1.
        critBonus = aCrit;
        isRotated = false;
        multiShort = 0;
        BuletOffset = -19;
    }

    protected override Bulet createBulet(Point aTarget,Unit aEnemy)
    {
        return new BuletArrow(this, aTarget, aEnemy, critBonus / 100);
    }
	
    protected override void setGraphByState(TowerState aState)
    {
        SpriteRenderer sr = graph.GetComponent<SpriteRenderer>();
        if (sr.sprite == null)
            sr.sprite = GameLoader.LoadSprite("towers/2");
    }

    public override int GetCostMoney() {
        // Cumulative cost is 130, 310 or 930, so selling at level 3 returns 465.
        switch (level)
        {
            case (1): return lvl1_cst;
            case (2): return lvl1_cst + lvl2_cst;
            case (3): return lvl1_cst + lvl2_cst + lvl3_cst;
        }
        return 0;
    }
	
	public override int Upgrade() {
    	// Stats for level+1 are set first; base.Upgrade then raises level and refreshes the sprite
    	// state.
    	switch(level+1)
		{
			case(2): 
				SetParams(lvl2_dmg, lvl2_range, lvl2_reload);
				break;
			case(3): 
				SetParams(lvl3_dmg, lvl3_range, lvl3_reload);
				break;
		}
		return base.Upgrade();
	}

	public override int GetCostUpgrade() {
		// Price of the next level: 180 from level 1, 620 from level 2, and 0 beyond that.
		switch(level+1)
		{
			case(2): return lvl2_cst;
			case(3): return lvl3_cst;
		}
		return 0;
	}
	
	protected override int getNextRadius()
	{
		// Returns -1 once level 3 is reached; the damage and reload getters below do the same.
		switch(level+1)
		{
			case(2): return lvl2_range;
			case(3): return lvl3_range;
		}
		return -1;
	}
	
	protected override double getNextDamage()
	{
		switch(level+1)
		{
			case(2): return lvl2_dmg;
			case(3): return lvl3_dmg;
		}
		return -1;
	}
	
	protected override int getNextReload()
	{
		switch(level+1)
		{
			case(2): return lvl2_reload;
			case(3): return lvl3_reload;
		}
		return  -1;
	}

	public override int GetMaxLevel() {
		return 3;
	}
}
