using System;

/// <summary>
/// An enemy of types 1..4: light and fast, normal, heavy and slow, boss. Power is the level's
/// difficulty and raises its life; a kill pays GetCost().
/// </summary>
public class Enemy : Unit
{
	/// <summary>
	/// Per type 1..4: life, speed (map pixels a step), damage a step dealt to a mercenary in a fight,
	/// and the money for a kill.
	/// </summary>
	private static readonly double[,] stats = {
		{ 30, 1.5, 1, 5 },
		{ 60, 1.0, 2, 8 },
		{ 150, 0.7, 3, 15 },
		{ 400, 0.5, 5, 50 }
	};

	private int cost;

	/// <summary>
	/// Every difficulty step (power) above 1 adds a quarter of the base life. CreateUnit makes
	/// enemies of types 1..4 only.
	/// </summary>
	internal Enemy(UnitManager manager, int type, int power)
		: base(manager, "enemy", "units/enemy" + type, stats[type - 1, 0] * (1 + Math.Max(0, power - 1) * 0.25),
			stats[type - 1, 1], stats[type - 1, 2], false)
	{
		cost = (int)stats[type - 1, 3];
	}

	/// <summary>
	/// Money for a kill.
	/// </summary>
	public int GetCost()
	{
		return cost;
	}
}
