using UnityEngine;

/// <summary>
/// Fire tower with three levels: its fire balls hit every enemy round the point and set them
/// burning. The level-1 stats are passed to the base constructor.
/// </summary>
public class Tower4Fire : Turret {
	private const int TowerType = 4;
	
	private const int lvl1_cst = 150;
	private const double lvl1_dmg = 20;
	private const int lvl1_range = 120;
	private const int lvl1_reload = 120;
	
	private const int lvl2_cst = 200;
	private const double lvl2_dmg = 40;
	private const int lvl2_range = 130;
	private const int lvl2_reload = 110;
	
	private const int lvl3_cst = 500;
	private const double lvl3_dmg = 80;
	private const int lvl3_range = 140;
	private const int lvl3_reload = 100;

	/// <summary>Splash radius in pixels before the splash bonus.</summary>
	private const int BASE_SPLASH = 40;
	/// <summary>Burn time in steps.</summary>
	private const int BURN_TIME = 150;

	private double splashBonus;
	private double burnBonus;
	
    /// <summary>
    /// aDamage and aReload are the skill bonuses in percent; aSplash raises the splash radius and
    /// aBurn the burn damage by that percent.
    /// </summary>
    public Tower4Fire(TowerManager aManager, int aX, int aY, int aDamage, int aSplash, int aReload, int aBurn) : base(aManager, aX, aY, lvl1_dmg, lvl1_range, lvl1_reload, TowerType, aDamage, 0, aReload)
	{
		splashBonus = aSplash;
		burnBonus = aBurn;
		isRotated = false;
		multiShort = 0;
		BuletOffset = -20;
	}

    protected override Bulet createBulet(Point aTarget, Unit aEnemy)
    {
	    return new MagicFire(this, aTarget, aEnemy, BURN_TIME, burnBonus, MyMath.calcPercent(BASE_SPLASH, splashBonus));
    }
	
    protected override void setGraphByState(TowerState aState)
    {
	    SpriteRenderer sr = graph.GetComponent<SpriteRenderer>();
        if (sr.sprite == null)
            sr.sprite = GameLoader.LoadSprite("towers/4");
    }
    
    /// <summary>
    /// Total spent so far, level costs added up; the sale price is half of it.
    /// </summary>
    public override int GetCostMoney() {
		switch (level)
		{
			case(1): return lvl1_cst;
			case(2): return lvl1_cst+lvl2_cst;
			case(3): return lvl1_cst+lvl2_cst+lvl3_cst;
		}
		return 0;
	}
	
	/// <summary>
	/// New stats are applied before base.Upgrade raises the level, so level+1 means the target
	/// level.
	/// </summary>
	public override int Upgrade() {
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
		switch(level+1)
		{
			case(2): return lvl2_cst;
			case(3): return lvl3_cst;
		}
		return 0;
	}
	
	/// <summary>
	/// The getNext methods return -1 at max level, because there is no next level.
	/// </summary>
	protected override int getNextRadius()
	{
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
		return -1;
	}
	
	public override int GetMaxLevel() {
		return 3;
	}
}
