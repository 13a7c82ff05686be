using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fire ball of the fire tower and the fire strike: it hits every live enemy round the point (the
/// splash) and sets them burning for burnTime steps.
/// </summary>
public class MagicFire : Bulet
{
	/// <summary>Splash radius in pixels when none is given.</summary>
	private const double BASE_SPLASH = 40;
	/// <summary>Share of the hit damage that the burn deals over its whole time.</summary>
	private const double BURN_PART = 0.5;
	private int burnTime;
	private double burnBonus;

	/// <summary>
	/// aBurnTime is in steps; aBurnBonus is a percent added to the burn damage; aSplash is the
	/// radius round the point.
	/// </summary>
	public MagicFire(Tower aTower, Point aTarget, Unit aEnemy, int aBurnTime, double aBurnBonus, double aSplash = BASE_SPLASH) : base(aTower, aTarget, aEnemy)
	{
		burnTime = aBurnTime;
		burnBonus = aBurnBonus;
		hitRadius = aSplash;
		speed = 6;
		setSprite("bulets/fire");
	}

	/// <summary>
	/// The enemies round the point, and the enemy itself if it still lives.
	/// </summary>
	protected override List<Unit> getTargets()
	{
		List<Unit> res = findAround(hitRadius);
		if ((enemy != null) && enemy.IsAlive() && !res.Contains(enemy))
			res.Add(enemy);
		return res;
	}

	protected override void hit(List<Unit> aTargets, double aDamage)
	{
		base.hit(aTargets, aDamage);
		if (burnTime <= 0)
			return;
		double perTick = MyMath.calcPercent(aDamage * BURN_PART, burnBonus) / burnTime;
		for (int i = 0; i < aTargets.Count; i++)
			if (aTargets[i].IsAlive())
				aTargets[i].Burn(perTick, burnTime);
	}
}
