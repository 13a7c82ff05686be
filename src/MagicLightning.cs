using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lightning of the lightning tower and the lightning strike: each target hit is stunned for
/// stunTime steps with the stun chance (0..1).
/// </summary>
public class MagicLightning : Bulet
{
	private int stunTime;
	private double stunChance;

	public MagicLightning(Tower aTower, Point aTarget, Unit aEnemy, int aStunTime, double aStunChance) : base(aTower, aTarget, aEnemy)
	{
		stunTime = aStunTime;
		stunChance = aStunChance;
		speed = 12;
		setSprite("bulets/lightning");
	}

	protected override void hit(List<Unit> aTargets, double aDamage)
	{
		base.hit(aTargets, aDamage);
		for (int i = 0; i < aTargets.Count; i++)
			if (aTargets[i].IsAlive() && (MyMath.random01() < stunChance))
				aTargets[i].Stun(stunTime);
	}
}
