using UnityEngine;

/// <summary>
/// Ice tower with three levels: its shards freeze the enemy, which then moves slower. The level-1
/// stats are passed to the base constructor.
/// </summary>
public class Tower3Freeze : Turret {
	private const int TowerType = 3;
	
	private const int lvl1_cst = 100;
	private const double lvl1_dmg = 10;
	private const int lvl1_range = 110;
	private const int lvl1_reload = 90;
	
	private const int lvl2_cst = 150;
	private const double lvl2_dmg = 20;
	private const int lvl2_range = 120;
	private const int lvl2_reload = 80;
	
	private const int lvl3_cst = 400;
	private const double lvl3_dmg = 40;
	private const int lvl3_range = 130;
	private const int lvl3_reload = 70;

	/// <summary>Freeze time in steps before the freeze-time bonus; MagicStrikeIce uses it too.</summary>
	public static int BASE_FREEZETIME = 200;
	private const double SLOW_PERCENT = 40;

	private double freezeBonus;
	
    /// <summary>
    /// aDamage, aRadius and aReload are the skill bonuses in percent; aFreeze raises the freeze time
    /// by that percent.
    /// </summary>
    public Tower3Freeze(TowerManager aManager, int aX, int aY, int aDamage, int aRadius, int aReload, int aFreeze) : base(aManager, aX, aY, lvl1_dmg, lvl1_range, lvl1_reload, TowerType, aDamage, aRadius, aReload)
	{
		freezeBonus = aFreeze;
		isRotated = false;
		multiShort = 0;
		BuletOffset = -20;
	}

    protected override Bulet createBulet(Point aTarget, Unit aEnemy)
    {
	    return new MagicIce(this, aTarget, aEnemy, MyMath.round(MyMath.calcPercent(BASE_FREEZETIME, freezeBonus)), SLOW_PERCENT);
    }
	
    protected override void setGraphByState(TowerState aState)
    {
	    SpriteRenderer sr = graph.GetComponent<SpriteRenderer>();
        if (sr.sprite == null)
            sr.sprite = GameLoader.LoadSprite("towers/3");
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
