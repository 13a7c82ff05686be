using System;

/// <summary>
/// An enemy of types 1..4: light and fast, normal, heavy and slow, boss. Power is the level's
/// difficulty and raises its life; a kill pays GetCost().
/// </summary>
public class Enemy : Unit
{
	private int cost;

	internal Enemy(UnitManager manager, int type, int power, int level)
		: base(manager, type, "enemy", "units/enemy" + type, baseLife(type) * lifeFactor(power), baseSpeed(type), baseDamage(type), false)
	{
		cost = baseCost(type);
	}

	/// <summary>
	/// Money for a kill.
	/// </summary>
	public int GetCost()
	{
		return cost;
	}

	/// <summary>
	/// Every difficulty step above 1 adds a quarter of the base life.
	/// </summary>
	private static double lifeFactor(int power)
	{
		return 1 + Math.Max(0, power - 1) * 0.25;
	}

	private static double baseLife(int type)
	{
		switch (type)
		{
			case 1: return 30;
			case 2: return 60;
			case 3: return 150;
			case 4: return 400;
		}
		return 60;
	}

	/// <summary>
	/// Map pixels a step.
	/// </summary>
	private static double baseSpeed(int type)
	{
		switch (type)
		{
			case 1: return 1.5;
			case 2: return 1.0;
			case 3: return 0.7;
			case 4: return 0.5;
		}
		return 1.0;
	}

	/// <summary>
	/// Damage a step dealt to a mercenary in a fight.
	/// </summary>
	private static double baseDamage(int type)
	{
		switch (type)
		{
			case 1: return 1;
			case 2: return 2;
			case 3: return 3;
			case 4: return 5;
		}
		return 1;
	}

	private static int baseCost(int type)
	{
		switch (type)
		{
			case 1: return 5;
			case 2: return 8;
			case 3: return 15;
			case 4: return 50;
		}
		return 5;
	}
}
