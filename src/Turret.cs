using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A built tower that shoots projectiles at the enemy chosen by Tower.Execute. Unlike magic
/// strikes it blocks the ground under it (see TowerManager.buyTower).
/// </summary>
public class Turret : Tower
{
	/// <summary>
	/// The level-1 damage, range and reload are applied at once with the skill bonuses.
	/// </summary>
	public Turret(TowerManager aManager, int aX, int aY, double aDamage, int aRange, int aReload, int aType, double aDamageBonus, int aRadiusBonus, int aReloadBonus)
		: base(aManager, aX, aY, aType, aDamageBonus, aRadiusBonus, aReloadBonus)
	{
		SetParams(aDamage, aRange, aReload);
	}

	/// <summary>
	/// Shoots the target and, if multiShort is above zero, as many other enemies of the list. With
	/// no target nothing is fired and the tower stays ready, so it shoots as soon as one comes.
	/// </summary>
	protected override void fire(List<Unit> aList)
	{
		if (target == null)
		{
			State = TowerState.Wait;
			lastFire = reload;
			return;
		}
		base.fire(aList);
		removeFinishedBulets();
		shoot(target);
		int extra = multiShort;
		for (int i = 0; (i < aList.Count) && (extra > 0); i++)
		{
			if (aList[i] != target)
			{
				shoot(aList[i]);
				extra--;
			}
		}
	}

	private void shoot(Unit aEnemy)
	{
		Bulet b = createBulet(new Point(aEnemy.Pos.x, aEnemy.Pos.y), aEnemy);
		if (b != null)
			Bulets.Add(b);
	}

	/// <summary>
	/// Finished projectiles are dropped with their sprites, so the list does not grow for the whole
	/// level.
	/// </summary>
	private void removeFinishedBulets()
	{
		for (int i = Bulets.Count - 1; i >= 0; i--)
		{
			if (Bulets[i].State == BuletState.None)
			{
				GameObject go = Bulets[i].GetGraph();
				if (go != null)
					GameObject.Destroy(go);
				Bulets.RemoveAt(i);
			}
		}
	}
}
