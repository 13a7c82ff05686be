using UnityEngine;

/// <summary>
/// Lightning tower with three levels: its lightnings may stun the enemy, and with the count skill
/// one shot strikes that many more enemies in range. The level-1 stats are passed to the base
/// constructor.
/// </summary>
public class Tower5Lightning : Turret {
	private const int TowerType = 5;
	
	private const int lvl1_cst = 200;
	private const double lvl1_dmg = 30;
	private const int lvl1_range = 140;
	private const int lvl1_reload = 100;
	
	private const int lvl2_cst = 250;
	private const double lvl2_dmg = 60;
	private const int lvl2_range = 150;
	private const int lvl2_reload = 90;
	
	private const int lvl3_cst = 550;
	private const double lvl3_dmg = 120;
	private const int lvl3_range = 160;
	private const int lvl3_reload = 80;

	/// <summary>Stun chance (0..1) before the stun-chance bonus.</summary>
	private const double BASE_STUN_CHANCE = 0.10;
	/// <summary>Stun time in steps before the stun-time bonus.</summary>
	private const int BASE_STUNTIME = 60;

	private double stunChance;
	private int stunTime;
	
    /// <summary>
    /// aDamage is the damage bonus in percent; aStunChance adds that many percent to the stun
    /// chance, aCount is the number of extra enemies a shot strikes and aStunTime raises the stun
    /// time by that percent.
    /// </summary>
    public Tower5Lightning(TowerManager aManager, int aX, int aY, int aDamage, int aStunChance, int aCount, int aStunTime) : base(aManager, aX, aY, lvl1_dmg, lvl1_range, lvl1_reload, TowerType, aDamage, 0, 0)
	{
		stunChance = BASE_STUN_CHANCE + aStunChance / 100.0;
		stunTime = MyMath.round(MyMath.calcPercent(BASE_STUNTIME, aStunTime));
		isRotated = false;
		multiShort = aCount;
		BuletOffset = -20;
	}

    protected override Bulet createBulet(Point aTarget, Unit aEnemy)
    {
	    return new MagicLightning(this, aTarget, aEnemy, stunTime, stunChance);
    }
	
    protected override void setGraphByState(TowerState aState)
    {
	    SpriteRenderer sr = graph.GetComponent<SpriteRenderer>();
        if (sr.sprite == null)
            sr.sprite = GameLoader.LoadSprite("towers/5");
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
