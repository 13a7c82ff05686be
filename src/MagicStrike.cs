/*
 * A timed area spell built on Tower. Each fire call drops one strike at a random spot near the
 * tower until its charges run out. The tower then keeps counting down until it switches itself
 * off.
 */
using System.Collections.Generic;
using UnityEngine;

public class MagicStrike : Tower {
	public static int MAGIC_STRIKE_COUNT = 12;
	public static int MAGIC_STRIKE_DAMAGE = 30;
	private int strikeCounter;
	public MagicStrike(TowerManager aManager, double aDamage, int aReload, int aCount, int aTowerType, int aX, int aY) : base(aManager, aX, aY, aTowerType, 0, 0, 0)
	{
		int physRadius = 50;
		// Charges are 12 plus the skill count, so aCount 3 gives 15 strikes.
		strikeCounter = MAGIC_STRIKE_COUNT + aCount;
		// The damage skill is a percentage on 30, so aDamage 20 gives 36.
		double tmpDamage = MyMath.calcPercent(MAGIC_STRIKE_DAMAGE, aDamage);
		SetParams(tmpDamage, physRadius, aReload);
	}
	
	protected override void fire(List<Unit> aList)
	{	
		base.fire(aList);
		if (strikeCounter > 0)
		{
			// Each axis offset is drawn in [-radius, radius), because the integer Random.Range
			// excludes its max.
			double tmpX = Pos.x + MyMath.randomRange(-this.radius, this.radius);
			double tmpY = Pos.y + MyMath.randomRange(-this.radius, this.radius);
			Bulets.Add(createBulet(new Point(tmpX, tmpY), null));
		}
		strikeCounter -=1;
		// Once the charges are used up, 201 more fire calls pass without a strike before the tower
		// goes to None.
		if (strikeCounter < -200)
			State = TowerState.None;
	}
	
	public override int GetCostMana()
	{
		return 10;
	}
}
