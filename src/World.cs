using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle of one level: the enemies, the mercenaries, the towers with their projectiles, the
/// path and the dead zones. Positions are map pixels; on the field the axes are transposed, so a
/// sprite for something at Pos sits at (Pos.y, Pos.x).
/// </summary>
public class World
{
	/// <summary>Distance at which a mercenary and an enemy start to fight.</summary>
	private const double FIGHT_RADIUS = 20;
	private const int ARROW_COUNT = 3;

	public GameObject Field;
	public UnitManager EnemyMan;
	public UnitManager FriendMan;
	public TowerManager TowerMan;
	public DrawManager DrawMan;
	public DeadZones DeadZones;
	public TravelPath Path;

	private Level level;
	private Player player;
	private List<GameObject> arrows;

	public World(GameObject fieldObjects)
	{
		Field = fieldObjects;
		EnemyMan = new UnitManager(this);
		FriendMan = new UnitManager(this);
		TowerMan = new TowerManager(this);
		DrawMan = new DrawManager(this);
		DeadZones = new DeadZones();
		Path = new TravelPath();
		arrows = new List<GameObject>();
	}

	/// <summary>
	/// Takes the level's path and dead zones and makes the enemies of every wave.
	/// </summary>
	public void SetLevel(Level level, Player player)
	{
		this.level = level;
		this.player = player;
		if (level.Path != null)
			Path = level.Path;
		if (level.DeadZones != null)
			DeadZones = level.DeadZones;
		if (level.Enemyes != null)
		{
			for (int i = 0; i < level.Enemyes.Count; i++)
			{
				Wave wave = new Wave(EnemyMan);
				List<int> types = level.Enemyes[i];
				if (types != null)
					for (int j = 0; j < types.Count; j++)
						wave.addEnemy(Unit.CreateUnit(EnemyMan, types[j], level.Difficulty, level.ID));
				EnemyMan.AddWave(wave);
			}
		}
	}

	internal bool HasLevel()
	{
		return level != null;
	}

	public int GetSkillValue(string name)
	{
		if (player == null)
			return 0;
		return player.GetSkillsValueByName(name);
	}

	/// <summary>
	/// One step: the units walk, mercenaries and enemies fight, then the towers and projectiles
	/// run. Nothing happens while the enemies are stopped, and a stop during the step ends it.
	/// </summary>
	public void Execute()
	{
		if (EnemyMan.IsStopped())
			return;
		EnemyMan.Execute();
		if (EnemyMan.IsStopped())
			return;
		FriendMan.Execute();
		if (EnemyMan.IsStopped())
			return;
		fight();
		if (EnemyMan.IsStopped())
			return;
		TowerMan.execute();
	}

	/// <summary>
	/// Each mercenary and each enemy without a live opponent takes the nearest one of the other
	/// side within FIGHT_RADIUS; then every fighter that is not stunned deals its damage.
	/// </summary>
	private void fight()
	{
		List<Unit> friends = FriendMan.UnitsOnField();
		if (friends.Count == 0)
			return;
		List<Unit> enemies = EnemyMan.UnitsOnField();

		findOpponents(friends, enemies);
		findOpponents(enemies, friends);

		for (int i = 0; i < friends.Count; i++)
			strike(friends[i]);
		for (int i = 0; i < enemies.Count; i++)
		{
			if (EnemyMan.IsStopped())
				return;
			strike(enemies[i]);
		}
	}

	private void findOpponents(List<Unit> side, List<Unit> others)
	{
		for (int i = 0; i < side.Count; i++)
		{
			Unit u = side[i];
			if (u.Opponent != null && u.Opponent.OnField())
				continue;
			u.Opponent = null;
			double best = FIGHT_RADIUS;
			for (int j = 0; j < others.Count; j++)
			{
				double d = MyMath.distPoints(u.Pos.x, u.Pos.y, others[j].Pos.x, others[j].Pos.y);
				if (d <= best && others[j].OnField())
				{
					best = d;
					u.Opponent = others[j];
				}
			}
		}
	}

	private void strike(Unit u)
	{
		if (!u.OnField() || u.IsStunned())
			return;
		if (u.Opponent != null && u.Opponent.OnField())
			u.Opponent.Hit(u.Damage);
	}

	/// <summary>
	/// Live enemies on the field within radius of the point.
	/// </summary>
	public List<Unit> FindEmeny(double x, double y, double radius)
	{
		List<Unit> res = new List<Unit>();
		List<Unit> enemies = EnemyMan.UnitsOnField();
		for (int i = 0; i < enemies.Count; i++)
			if (MyMath.distPoints(x, y, enemies[i].Pos.x, enemies[i].Pos.y) <= radius)
				res.Add(enemies[i]);
		return res;
	}

	/// <summary>
	/// Puts every sprite where its unit, tower or projectile is.
	/// </summary>
	public void Display()
	{
		displayUnits(EnemyMan);
		displayUnits(FriendMan);

		for (int i = 0; i < TowerMan.towers.Count; i++)
		{
			Tower tower = TowerMan.towers[i];
			if (tower.State != TowerState.NoBuild)
				displayTower(tower);
			for (int j = 0; j < tower.Bulets.Count; j++)
				if (tower.Bulets[j] != null)
					displayBulet(tower.Bulets[j]);
		}
	}

	private void displayUnits(UnitManager manager)
	{
		for (int i = 0; i < manager.Waves.Count; i++)
		{
			Wave wave = manager.Waves[i];
			for (int j = 0; j < wave.Units.Count; j++)
				wave.Units[j].Display();
		}
	}

	private void displayTower(Tower tower)
	{
		GameObject go = tower.GetGraph();
		if (!go)
			return;
		if (tower.State == TowerState.None)
		{
			if (go.activeSelf)
				go.SetActive(false);
			return;
		}
		place(go, tower.Pos);
		GameObject range = tower.GetRange();
		if (range && range.activeSelf != tower.DrawRange)
			range.SetActive(tower.DrawRange);
	}

	private void displayBulet(Bulet bulet)
	{
		GameObject go = bulet.GetGraph();
		if (!go)
			return;
		if (bulet.State != BuletState.Fly)
		{
			if (go.activeSelf)
				go.SetActive(false);
			return;
		}
		place(go, bulet.Pos);
	}

	/// <summary>
	/// Parents the sprite to the field if needed, shows it and moves it to the point.
	/// </summary>
	private void place(GameObject go, Point pos)
	{
		if (Field != null && go.transform.parent != Field.transform)
		{
			go.transform.parent = Field.transform;
			go.transform.localScale = new Vector3(100, 100, 0);
		}
		if (!go.activeSelf)
			go.SetActive(true);
		go.transform.localPosition = new Vector3((float)pos.y, (float)pos.x, 0);
	}

	/// <summary>
	/// Shows arrows along the start of the path, turned the way the enemies will walk.
	/// </summary>
	public void ShowArrows()
	{
		destroyArrows();
		if (Path.Count < 2)
			return;
		Point a = Path.Get(0).Pos;
		Point b = Path.Get(1).Pos;
		// The angle on the field, whose axes are transposed: (dy, dx) there.
		float angle = (float)MyMath.RadToDeg(Math.Atan2(b.x - a.x, b.y - a.y));
		for (int i = 0; i < ARROW_COUNT; i++)
		{
			Point p = Path.PointAt(24 + i * 40);
			GameObject arrow = new GameObject("arrow" + (i + 1));
			arrow.AddComponent<SpriteRenderer>().sprite = GameLoader.LoadSprite("gui/other/arrow");
			if (Field != null)
				arrow.transform.parent = Field.transform;
			arrow.transform.localScale = new Vector3(100, 100, 0);
			arrow.transform.localPosition = new Vector3((float)p.y, (float)p.x, 0);
			arrow.transform.Rotate(new Vector3(0, 0, angle));
			arrows.Add(arrow);
		}
	}

	private void destroyArrows()
	{
		for (int i = 0; i < arrows.Count; i++)
			if (arrows[i])
				GameObject.Destroy(arrows[i]);
		arrows.Clear();
	}

	/// <summary>
	/// Destroys every sprite of the battle under the field: units, towers, projectiles, arrows.
	/// </summary>
	public void ClearLevel()
	{
		EnemyMan.ClearAll();
		FriendMan.ClearAll();
		for (int i = 0; i < TowerMan.towers.Count; i++)
		{
			Tower tower = TowerMan.towers[i];
			for (int j = 0; j < tower.Bulets.Count; j++)
				if (tower.Bulets[j] != null && tower.Bulets[j].GetGraph())
					GameObject.Destroy(tower.Bulets[j].GetGraph());
			if (tower.GetGraph())
				GameObject.Destroy(tower.GetGraph());
		}
		destroyArrows();
	}
}
