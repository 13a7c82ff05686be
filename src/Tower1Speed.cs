/*
 * Arrow turret with id 1 and three levels. Per-level cost, damage, range and reload constants feed
 * SetParams on upgrade and answer the next-level queries. Each shot is a BuletArrow that carries
 * the crit chance.
 */
using UnityEngine;

public class Tower1Speed : Turret {
	private const int TowerType = 1;
	
	private const int lvl1_cst = 75;
	private const double lvl1_dmg = 9;
	private const int lvl1_range = 100;
	private const int lvl1_reload = 45;
	
	private const int lvl2_cst = 100;
	private const double lvl2_dmg = 18;
	private const int lvl2_range = 110;
	private const int lvl2_reload = 45;
	
	private const int lvl3_cst = 335;
	private const double lvl3_dmg = 31;
	private const int lvl3_range = 120;
	private const int lvl3_reload = 30;

	private double critBonus;
	
    public Tower1Speed(TowerManager aManager, int aX, int aY, double aDamage, int aRadius, int aRealod, int aCrit) : base(aManager, aX, aY, lvl1_dmg, lvl1_range, lvl1_reload, TowerType, aDamage, aRadius, aRealod)
	{
		// The crit skill is kept as a percent, and createBulet turns it into a fraction: aCrit 15
		// passes 0.15.
		critBonus = aCrit;
		isRotated = false;
		multiShort = 0;
		BuletOffset = -20;
	}
    
    protected override Bulet createBulet(Point aTarget,Unit aEnemy)
    {
	    return new BuletArrow(this, aTarget, aEnemy, critBonus / 100);
    }
	
    protected override void setGraphByState(TowerState aState)
    {
	    SpriteRenderer sr = graph.GetComponent<SpriteRenderer>();
        if (sr.sprite == null)
            sr.sprite = GameLoader.LoadSprite("towers/1");
    }
    
    public override int GetCostMoney() {
		// Total spent so far: 75, 175 or 510 for levels 1 to 3, which sells for 37, 87 or 255.
		switch (level)
		{
			case(1): return lvl1_cst;
			case(2): return lvl1_cst+lvl2_cst;
			case(3): return lvl1_cst+lvl2_cst+lvl3_cst;
		}
		return 0;
	}
	
	public override int Upgrade() {
		// Applies the stats of the level being entered before base.Upgrade raises level.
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
		// Price of the next level: 100 from level 1, 335 from level 2, and 0 beyond that.
		switch(level+1)
		{
			case(2): return lvl2_cst;
			case(3): return lvl3_cst;
		}
		return 0;
	}
	
	protected override int getNextRadius()
	{
		// -1 means there is no next level, and the same holds for damage and reload.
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
