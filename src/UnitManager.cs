using System.Collections.Generic;

/// <summary>
/// Runs the waves of one side: the enemies or the mercenaries (friends). Reports kills, units
/// that finish the path and the end of each wave.
/// </summary>
public class UnitManager
{
	public Function1 OnEnemyFinish;
	public Function1 OnEnemyKill;
	public Function OmWaveEnd;
	/// <summary>Index of the running wave, -1 before the first RunNextWave.</summary>
	public int CurrentWave;
	public List<Wave> Waves;

	internal World World;
	private bool stopped;
	private int unitCount;

	public UnitManager(World world)
	{
		World = world;
		Waves = new List<Wave>();
		CurrentWave = -1;
		stopped = false;
		unitCount = 0;
	}

	/// <summary>
	/// Stops at once, even inside a running Execute: no unit moves or reports until PlayAll.
	/// </summary>
	public void StopAll()
	{
		stopped = true;
	}

	public void PlayAll()
	{
		stopped = false;
	}

	internal bool IsStopped()
	{
		return stopped;
	}

	/// <summary>
	/// Removes every unit with its sprite, and the waves.
	/// </summary>
	public void ClearAll()
	{
		for (int i = 0; i < Waves.Count; i++)
			for (int j = 0; j < Waves[i].Units.Count; j++)
				Waves[i].Units[j].Remove();
		Waves.Clear();
		CurrentWave = -1;
	}

	public void AddWave(Wave wave)
	{
		Waves.Add(wave);
	}

	/// <summary>
	/// Starts the next wave, if there is one.
	/// </summary>
	public void RunNextWave()
	{
		if (CurrentWave + 1 >= Waves.Count)
			return;
		CurrentWave++;
		Waves[CurrentWave].Start();
	}

	/// <summary>
	/// Every unit of every wave killed or finished.
	/// </summary>
	public bool AllWavesDead()
	{
		for (int i = 0; i < Waves.Count; i++)
			if (!Waves[i].AllDead())
				return false;
		return true;
	}

	/// <summary>
	/// One step of every unit of the started waves; then, once, the end of the current wave.
	/// </summary>
	public void Execute()
	{
		if (stopped)
			return;
		for (int i = 0; i < Waves.Count && i <= CurrentWave; i++)
		{
			Wave wave = Waves[i];
			if (!wave.Started)
				continue;
			for (int j = 0; j < wave.Units.Count; j++)
			{
				if (stopped)
					return;
				wave.Units[j].Execute();
			}
		}
		if (stopped)
			return;
		if (CurrentWave >= 0 && CurrentWave < Waves.Count)
		{
			Wave current = Waves[CurrentWave];
			if (!current.Ended && current.AllDead())
			{
				current.Ended = true;
				if (OmWaveEnd != null)
					OmWaveEnd();
			}
		}
	}

	/// <summary>
	/// Units of the started waves that walk on the field.
	/// </summary>
	internal List<Unit> UnitsOnField()
	{
		List<Unit> res = new List<Unit>();
		for (int i = 0; i < Waves.Count && i <= CurrentWave; i++)
		{
			Wave wave = Waves[i];
			for (int j = 0; j < wave.Units.Count; j++)
				if (wave.Units[j].OnField())
					res.Add(wave.Units[j]);
		}
		return res;
	}

	/// <summary>
	/// Number for the sprite name of a new unit: 1, 2, ... in creation order.
	/// </summary>
	internal int NewUnitNumber()
	{
		unitCount++;
		return unitCount;
	}

	internal void ReportKill(Unit unit)
	{
		if (!stopped && OnEnemyKill != null)
			OnEnemyKill(unit);
	}

	internal void ReportFinish(Unit unit)
	{
		if (!stopped && OnEnemyFinish != null)
			OnEnemyFinish(unit);
	}
}
