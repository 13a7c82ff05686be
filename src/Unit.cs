using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Life cycle of a unit: waiting to enter the path, walking on the field, then killed, finished
/// (left the path at its end) or removed with the level.
/// </summary>
internal enum UnitState
{
	Wait,
	Walk,
	Dead,
	Finished,
	Removed
}

/// <summary>
/// A unit on the path. Enemies walk the path from its first point to its last; mercenaries
/// (type 20) walk it backward and fight the enemies they meet. Positions are in map pixels.
/// </summary>
public class Unit
{
	/// <summary>Type of a mercenary in CreateUnit; its power is the kind 1..4.</summary>
	private const int MERCENARY_TYPE = 20;

	public Point Pos;
	public PathPoint NextPoint;
	public double Life;
	public UnitManager Manager;

	internal UnitState State;
	/// <summary>Steps left before it enters the path, counted once its wave runs.</summary>
	internal int EnterDelay;
	/// <summary>The unit it fights, or null.</summary>
	internal Unit Opponent;
	internal double Speed;
	internal double Damage;

	protected GameObject graph;
	private int direction;
	private int pathIndex;
	private int freezeTicks;
	private double slowPercent;
	private int stunTicks;
	private int burnTicks;
	private double burnDamage;

	/// <summary>
	/// Makes a unit of a manager: enemy types 1..4 scaled by power (the level's difficulty), or a
	/// mercenary (type 20) of kind power. Other types give null.
	/// </summary>
	public static Unit CreateUnit(UnitManager manager, int type, int power, int level)
	{
		if (type >= 1 && type <= 4)
			return new Enemy(manager, type, power);
		if (type == MERCENARY_TYPE)
			return newMercenary(manager, power, level);
		return null;
	}

	/// <summary>
	/// Kinds: 1 light warrior, 2 heavy warrior, 3 light mage, 4 heavy mage.
	/// </summary>
	private static Unit newMercenary(UnitManager manager, int kind, int level)
	{
		kind = Math.Max(1, Math.Min(4, kind));
		double life = 120, damage = 1.0, speed = 1.0;
		switch (kind)
		{
			case 1: life = 120; damage = 1.0; speed = 1.0; break;
			case 2: life = 300; damage = 1.5; speed = 0.8; break;
			case 3: life = 80; damage = 2.5; speed = 1.0; break;
			case 4: life = 160; damage = 4.0; speed = 0.8; break;
		}
		// Every level above the first adds a quarter to life and damage.
		double k = 1 + Math.Max(0, level - 1) * 0.25;
		return new Unit(manager, "friend", "units/mercenary" + kind, life * k, speed, damage * k, true);
	}

	protected Unit(UnitManager manager, string namePrefix, string spritePath, double life, double speed, double damage, bool backward)
	{
		Manager = manager;
		Life = life;
		Speed = speed;
		Damage = damage;
		direction = backward ? -1 : 1;
		State = UnitState.Wait;
		Pos = new Point();
		placeAtStart();

		int number = (manager != null) ? manager.NewUnitNumber() : 1;
		graph = new GameObject(namePrefix + number);
		graph.AddComponent<SpriteRenderer>().sprite = GameLoader.LoadSprite(spritePath);
		World world = getWorld();
		if (world != null && world.Field != null)
			graph.transform.parent = world.Field.transform;
		graph.transform.localScale = new Vector3(100, 100, 0);
		graph.SetActive(false);
	}

	/// <summary>
	/// True until it is killed or leaves the path.
	/// </summary>
	public bool IsAlive()
	{
		return (State == UnitState.Wait || State == UnitState.Walk) && Life > 0;
	}

	/// <summary>
	/// Walking on the field and alive.
	/// </summary>
	internal bool OnField()
	{
		return State == UnitState.Walk && Life > 0;
	}

	/// <summary>
	/// Takes damage; at 0 it dies and its manager reports the kill, once. Ignored while its
	/// manager is stopped.
	/// </summary>
	public void Hit(double damage)
	{
		if (!IsAlive() || isStopped())
			return;
		Life -= damage;
		// A burn cut into many small steps may leave a rounding rest of the life.
		if (Life <= 1e-9)
		{
			Life = 0;
			State = UnitState.Dead;
			Opponent = null;
			hideGraph();
			if (Manager != null)
				Manager.ReportKill(this);
		}
	}

	/// <summary>
	/// Takes damagePerTick each step for ticks steps; a stronger or longer burn takes over.
	/// </summary>
	public void Burn(double damagePerTick, int ticks)
	{
		if (!IsAlive() || isStopped())
			return;
		burnDamage = (burnTicks > 0) ? Math.Max(burnDamage, damagePerTick) : damagePerTick;
		burnTicks = Math.Max(burnTicks, ticks);
	}

	/// <summary>
	/// Moves slowPercent % slower for ticks steps.
	/// </summary>
	public void Freeze(int ticks, double slowPercent)
	{
		if (!IsAlive() || isStopped())
			return;
		slowPercent = Math.Max(0, Math.Min(100, slowPercent));
		this.slowPercent = (freezeTicks > 0) ? Math.Max(this.slowPercent, slowPercent) : slowPercent;
		freezeTicks = Math.Max(freezeTicks, ticks);
	}

	/// <summary>
	/// Neither moves nor fights for ticks steps.
	/// </summary>
	public void Stun(int ticks)
	{
		if (!IsAlive() || isStopped())
			return;
		stunTicks = Math.Max(stunTicks, ticks);
	}

	internal bool IsStunned()
	{
		return stunTicks > 0;
	}

	/// <summary>
	/// One step: enters the path when its delay is over, burns, and walks on unless stunned or
	/// fighting.
	/// </summary>
	internal void Execute()
	{
		if (State == UnitState.Wait)
		{
			if (EnterDelay > 0)
			{
				EnterDelay--;
				return;
			}
			enter();
			return;
		}
		if (State != UnitState.Walk)
			return;

		if (burnTicks > 0)
		{
			burnTicks--;
			Hit(burnDamage);
			if (!OnField())
				return;
		}

		double step = Speed;
		if (freezeTicks > 0)
		{
			freezeTicks--;
			step = step * (100 - slowPercent) / 100;
		}
		if (stunTicks > 0)
		{
			stunTicks--;
			return;
		}
		if (Opponent != null && Opponent.OnField())
			return;
		Opponent = null;
		walk(step);
	}

	/// <summary>
	/// Puts the sprite where the unit is, shown only while it is on the field.
	/// </summary>
	internal void Display()
	{
		if (!graph)
			return;
		bool show = OnField();
		if (graph.activeSelf != show)
			graph.SetActive(show);
		if (show)
			graph.transform.localPosition = new Vector3((float)Pos.y, (float)Pos.x, 0);
	}

	/// <summary>
	/// Takes the unit off with its sprite, without any report.
	/// </summary>
	internal void Remove()
	{
		State = UnitState.Removed;
		Opponent = null;
		if (graph)
			GameObject.Destroy(graph);
	}

	private void enter()
	{
		placeAtStart();
		State = UnitState.Walk;
		TravelPath path = getPath();
		if (path == null || path.Count < 2)
		{
			finish();
			return;
		}
		Display();
	}

	/// <summary>
	/// At the first point of its walk, heading for the second.
	/// </summary>
	private void placeAtStart()
	{
		TravelPath path = getPath();
		if (path == null || path.Count == 0)
			return;
		pathIndex = (direction > 0) ? 0 : path.Count - 1;
		Point start = path.Get(pathIndex).Pos;
		Pos = new Point(start.x, start.y);
		NextPoint = path.Get(pathIndex);
		if (path.Count > 1)
		{
			pathIndex += direction;
			NextPoint = path.Get(pathIndex);
		}
	}

	/// <summary>
	/// Walks the distance along the path, turning at its points; past the last point it finishes.
	/// </summary>
	private void walk(double distance)
	{
		TravelPath path = getPath();
		while (distance > 0 && State == UnitState.Walk)
		{
			Point target = NextPoint.Pos;
			double d = MyMath.distPoints(Pos.x, Pos.y, target.x, target.y);
			if (d > distance)
			{
				Pos = MyMath.movePointInLine(Pos, target, distance);
				return;
			}
			Pos = new Point(target.x, target.y);
			distance -= d;
			int next = pathIndex + direction;
			if (next < 0 || next >= path.Count)
			{
				finish();
				return;
			}
			pathIndex = next;
			NextPoint = path.Get(pathIndex);
		}
	}

	private void finish()
	{
		State = UnitState.Finished;
		Opponent = null;
		hideGraph();
		if (Manager != null)
			Manager.ReportFinish(this);
	}

	private void hideGraph()
	{
		if (graph && graph.activeSelf)
			graph.SetActive(false);
	}

	private bool isStopped()
	{
		return Manager != null && Manager.IsStopped();
	}

	private World getWorld()
	{
		return (Manager != null) ? Manager.World : null;
	}

	private TravelPath getPath()
	{
		World world = getWorld();
		return (world != null) ? world.Path : null;
	}
}
