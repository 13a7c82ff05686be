using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State of a projectile: None (arrived or cleared, the default) or Fly.
/// </summary>
public enum BuletState
{
	None,
	Fly
}

/// <summary>
/// A projectile: it starts at its tower, flies a few pixels a step to its target, following a live
/// enemy, and on arrival hits. With no enemy (magic strikes) it flies to the point and hits every
/// live enemy round it. World.Display parents and positions its sprite.
/// </summary>
public class Bulet
{
	public Point Pos;
	public BuletState State;
	protected Tower tower;
	protected Point target;
	protected Unit enemy;
	protected GameObject graph;
	/// <summary>Pixels a step.</summary>
	protected double speed = 8;
	/// <summary>Radius round the point hit when there is no enemy.</summary>
	protected double hitRadius = 40;
	private bool stopped;

	public Bulet(Tower aTower, Point aTarget, Unit aEnemy)
	{
		tower = aTower;
		enemy = aEnemy;
		target = new Point(aTarget.x, aTarget.y);
		// BuletOffset moves the start up (negative y) to the top of the tower sprite.
		Pos = new Point(aTower.Pos.x, aTower.Pos.y + aTower.BuletOffset);
		graph = new GameObject("bulet");
		graph.AddComponent<SpriteRenderer>();
		graph.SetActive(false);
		stopped = false;
		State = BuletState.Fly;
	}

	public GameObject GetGraph()
	{
		return graph;
	}

	public void Stop()
	{
		stopped = true;
	}

	public void Play()
	{
		stopped = false;
	}

	/// <summary>
	/// One step: follows the enemy while it lives, moves and hits on arrival. Does nothing once the
	/// state is None or while stopped.
	/// </summary>
	public virtual void Execute()
	{
		if (State != BuletState.Fly || stopped)
			return;
		if ((enemy != null) && enemy.IsAlive())
		{
			target.x = enemy.Pos.x;
			target.y = enemy.Pos.y;
		}
		if (MyMath.distPoints(Pos.x, Pos.y, target.x, target.y) > speed)
		{
			Pos = MyMath.movePointInLine(Pos, target, speed);
			return;
		}
		Pos = new Point(target.x, target.y);
		State = BuletState.None;
		hit(getTargets(), tower.GetDamage());
	}

	/// <summary>
	/// Deals the damage and the effect to every target.
	/// </summary>
	protected virtual void hit(List<Unit> aTargets, double aDamage)
	{
		for (int i = 0; i < aTargets.Count; i++)
			aTargets[i].Hit(aDamage);
	}

	/// <summary>
	/// The enemy if it still lives; with no enemy, every live enemy within hitRadius of the point.
	/// </summary>
	protected virtual List<Unit> getTargets()
	{
		if (enemy == null)
			return findAround(hitRadius);
		List<Unit> res = new List<Unit>();
		if (enemy.IsAlive())
			res.Add(enemy);
		return res;
	}

	/// <summary>
	/// Live enemies within aRadius of the point.
	/// </summary>
	protected List<Unit> findAround(double aRadius)
	{
		List<Unit> res = new List<Unit>();
		if ((tower.Manager == null) || (tower.Manager.world == null))
			return res;
		List<Unit> found = tower.Manager.world.FindEmeny(target.x, target.y, aRadius);
		for (int i = 0; i < found.Count; i++)
			if (found[i].IsAlive())
				res.Add(found[i]);
		return res;
	}

	protected void setSprite(string aPath)
	{
		graph.GetComponent<SpriteRenderer>().sprite = GameLoader.LoadSprite(aPath);
	}
}
