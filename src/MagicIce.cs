using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ice shard of the ice tower and the ice strike: it freezes its targets, which then move
/// slowPercent % slower for freezeTime steps.
/// </summary>
public class MagicIce : Bulet
{
	private int freezeTime;
	private double slowPercent;

	public MagicIce(Tower aTower, Point aTarget, Unit aEnemy, int aFreezeTime, double aSlowPercent) : base(aTower, aTarget, aEnemy)
	{
		freezeTime = aFreezeTime;
		slowPercent = aSlowPercent;
		speed = 7;
		setSprite("bulets/ice");
	}

	protected override void hit(List<Unit> aTargets, double aDamage)
	{
		base.hit(aTargets, aDamage);
		for (int i = 0; i < aTargets.Count; i++)
			if (aTargets[i].IsAlive())
				aTargets[i].Freeze(freezeTime, slowPercent);
	}
}
