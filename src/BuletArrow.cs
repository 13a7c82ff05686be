using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Arrow of the arrow towers: with the crit chance (0..1) it deals double damage.
/// </summary>
public class BuletArrow : Bulet
{
	private double critChance;

	public BuletArrow(Tower aTower, Point aTarget, Unit aEnemy, double aCrit) : base(aTower, aTarget, aEnemy)
	{
		critChance = aCrit;
		speed = 10;
		setSprite("bulets/arrow");
	}

	protected override void hit(List<Unit> aTargets, double aDamage)
	{
		double dmg = aDamage;
		if (MyMath.random01() < critChance)
			dmg *= 2;
		base.hit(aTargets, dmg);
	}
}
