using System.Collections.Generic;

/// <summary>
/// One wave of units of a manager. When it runs, its units enter the path one after another.
/// </summary>
public class Wave
{
	/// <summary>Map pixels between two units entering one after another.</summary>
	private const double UNIT_GAP = 48;

	internal List<Unit> Units;
	internal bool Started;
	/// <summary>Set once its end has been reported.</summary>
	internal bool Ended;

	public Wave(UnitManager manager)
	{
		Units = new List<Unit>();
	}

	public void addEnemy(Unit unit)
	{
		if (unit != null)
			Units.Add(unit);
	}

	/// <summary>
	/// Lets the units enter: the first at once, each next one when the one before has walked
	/// UNIT_GAP pixels.
	/// </summary>
	internal void Start()
	{
		Started = true;
		int delay = 0;
		for (int i = 0; i < Units.Count; i++)
		{
			if (i > 0)
				delay += (int)System.Math.Ceiling(UNIT_GAP / System.Math.Max(Units[i - 1].Speed, 0.1));
			Units[i].EnterDelay = delay;
		}
	}

	/// <summary>
	/// Every unit killed, finished or removed.
	/// </summary>
	internal bool AllDead()
	{
		for (int i = 0; i < Units.Count; i++)
			if (Units[i].IsAlive())
				return false;
		return true;
	}
}
