/*
 * Keeps a World's list of towers and drives them. execute runs each live tower and its bullets per
 * tick. buyTower and sellTower create towers from skill values and keep the world's dead zones in
 * step. The getters hit-test towers and pick targets. Sold towers are set to None and stay in the
 * list, so loops skip them by state.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerManager {
	
	public List<Tower> towers;

	public World world;
	
	/**
	* Class for operate towers
	*/
	public TowerManager(World AWorld) {
		towers = new List<Tower>();
		this.world = AWorld;
	}

	public void stopAll() {
		// Pauses each tower and every non-null bullet; playAll resumes them the same way.
		for (int i = 0; i < this.towers.Count; i++) {
			this.towers[i].Stop();
			for (int j = 0; j < towers[i].Bulets.Count; j++) {
			    	if (towers[i].Bulets[j] != null)
					towers[i].Bulets[j].Stop();
			}
		}
	}

	public void ClearAll()
	{
		for (int i = 0; i < this.towers.Count; i++) {
			// None marks towers and bullets as gone without removing them from the lists.
			this.towers[i].State = TowerState.None;
			for (int j = 0; j < towers[i].Bulets.Count; j++) {
			    	if (towers[i].Bulets[j] != null)
				        towers[i].Bulets[j].State = BuletState.None;
			}
		}
	}
	
	public void playAll() {
		for (int i = 0; i < this.towers.Count; i++) {
			this.towers[i].Play();
			for (int j = 0; j < towers[i].Bulets.Count; j++) {
			    if (towers[i].Bulets[j] != null)
				    towers[i].Bulets[j].Play();
			}
		}
	}
	
	private double getDistance(Unit aEnemy)
	{
		// Rounded distance from the unit to its next waypoint.
		return System.Math.Round(MyMath.distPoints(aEnemy.Pos.x, aEnemy.Pos.y, aEnemy.NextPoint.Pos.x, aEnemy.NextPoint.Pos.y));
	}
	
	public Unit getFirstEnemy(List<Unit> aList) {
		// Prefers the highest NextPoint.Priority, then the unit nearest its next waypoint.
		// Priorities 2 and 3 pick the 3; with equal priority, units at 40 and 25 pick the 25. An
		// empty list gives null, and equal rounded distances keep the earlier unit.
		Unit first = null;
		
		if (aList.Count > 0)
			first = aList[0];
		
		for (int i = 0; i < aList.Count; i++) {
			Unit enem = aList[i];
			if (enem.NextPoint.Priority > first.NextPoint.Priority)
				first = enem;
			else if (enem.NextPoint.Priority == first.NextPoint.Priority)
			{
				if (this.getDistance(enem) < this.getDistance(first))
					first = enem;
			}
		}
		
		return first;
	}
	
	private int addTower(Tower aTower) {
	    towers.Add(aTower);
	    // Returns the list index of the tower just added.
	    return towers.IndexOf(aTower);
	}
	

    public static Tower newTower (TowerManager manager, int type, int X, int Y, World world) {
		// Each type id reads its own skill values from the world, and ids 101 to 103 build magic
		// strikes. Any id not listed gives null.
		switch(type) {
			case 1:
				return new Tower1Speed(manager, X, Y,
					world.GetSkillValue("ArrowTowerDamage"), 
					world.GetSkillValue("ArrowTowerRange"), 
					world.GetSkillValue("ArrowTowerReload"), 
					world.GetSkillValue("ArrowTowerCritChanse"));
			case 2:
				return new Tower2Slow(manager, X, Y, 
					world.GetSkillValue("ArrowTowerDamage"),
					world.GetSkillValue("ArrowTowerRange"), 
					world.GetSkillValue("ArrowTowerReload"),
					world.GetSkillValue("ArrowTowerCritChanse"));
			case 3:
				return new Tower3Freeze(manager, X, Y, 
					world.GetSkillValue("IceTowerDamage"),
					world.GetSkillValue("IceTowerRadius"),
					world.GetSkillValue("IceTowerReload"),
					world.GetSkillValue("IceFreezeTime"));
			case 4:
				return new Tower4Fire(manager, X, Y,
					world.GetSkillValue("FireTowerDamage"),
					world.GetSkillValue("FireTowerSplash"),
					world.GetSkillValue("FireTowerReload"),
					world.GetSkillValue("FireBurnDamage"));
			case 5:
				return new Tower5Lightning(manager, X, Y, 
					world.GetSkillValue("LightningTowerDamage"),
					world.GetSkillValue("LightningTowerStanChanse"),
					world.GetSkillValue("LightningTowerCount"),
					world.GetSkillValue("LightningStanTime"));
			case 101:
				return new MagicStrikeFire(manager, X, Y,
					world.GetSkillValue("FireMagicDamage"),
					world.GetSkillValue("FireMagicCount"),
					world.GetSkillValue("FireBurnDamage"));
			case 102:
				return new MagicStrikeIce(manager, X, Y,
					world.GetSkillValue("IceMagicDamage"),
					world.GetSkillValue("IceMagicCount"),
					world.GetSkillValue("IceFreezeTime"));
			case 103:
				return new MagicStrikeLightning(manager, X, Y,
					world.GetSkillValue("LightningMagicDamage"),
					world.GetSkillValue("LightningMagicCount"),
					world.GetSkillValue("LightningStanTime"));
        }
        return null;
    }

	public void buyTower(int type, int X, int Y)
	{
		// type must be an id that newTower handles, since its result is used directly.
		Tower tw = newTower(this, type, X, Y, world);
		// Wait takes the tower out of NoBuild, which execute skips.
		tw.State = TowerState.Wait;
		if (tw is MagicStrike)
			tw.DrawRange = true;
		this.towers.Add(tw);
		// Turrets block a SPRITE_SIZE square centred on Pos: Pos (200,100) blocks x 168 to 232 and
		// y 68 to 132.
		if (tw is Turret)
			this.world.DeadZones.Add(tw.Pos.x - Tower.SPRITE_SIZE / 2 ,
			                         tw.Pos.y - Tower.SPRITE_SIZE / 2,
			                         tw.Pos.x + Tower.SPRITE_SIZE / 2,
			                         tw.Pos.y + Tower.SPRITE_SIZE / 2);
	}

	public int sellTower(Tower aTower)
	{
		// The tower stays in the list as None. Remove gets the same square that buyTower adds.
		aTower.State = TowerState.None;
		this.world.DeadZones.Remove(aTower.Pos.x - Tower.SPRITE_SIZE / 2,
		                            aTower.Pos.y - Tower.SPRITE_SIZE / 2,
		                            aTower.Pos.x + Tower.SPRITE_SIZE / 2,
		                            aTower.Pos.y + Tower.SPRITE_SIZE / 2);
		return aTower.GetSalePrise();
	}

	public Tower add(int X, int Y, double ADamage, int ARadius, int ARelaod, int AType, double ADamageAdd, int ARadiusAdd , int ARelaodAdd) {
		// Builds a plain Tower with explicit stats and bonuses; its base createBulet returns null.
		Tower tw = new Tower(this, X, Y, AType, ADamageAdd, ARadiusAdd, ARelaodAdd);
		tw.SetParams(ADamage, ARadius, ARelaod);
		addTower(tw);
		return tw;
	}
	
	public void execute() {
		for (int i = 0; i < this.towers.Count; i++) {
			Tower twr = towers[i];
			// NoBuild towers skip both their own tick and their bullets. None towers skip their
			// tick but still run their bullets.
			if (twr.State == TowerState.NoBuild)
				continue;
			else {
            	if (twr.State != TowerState.None)
					twr.Execute();
            }
            for (int j = 0; j < twr.Bulets.Count; j++) {
                twr.Bulets[j].Execute();
            }
        }
    }

    public Tower getTower(int Ax, int Ay) {
		for (int i = 0; i < towers.Count; i++) {
			// The bounds are strict, so a point exactly on the sprite edge misses. The first live
			// tower in list order wins.
			if (Ax > towers[i].Pos.x - Tower.SPRITE_SIZE/2 && Ax < towers[i].Pos.x + Tower.SPRITE_SIZE/2 && Ay > towers[i].Pos.y - Tower.SPRITE_SIZE/2 && Ay < towers[i].Pos.y + Tower.SPRITE_SIZE/2 && towers[i].State != TowerState.None )
			{
				return towers[i];
			}
		}
		return null;
	}

	public bool canBuild(GameObject s) {
        
		// Each overlap test shrinks the sprite extents by Ofs, so sprites may overlap by up to 20
		// units on each axis.
		int Ofs = 20;
        GameObject tmp;
		for (int i = 0; i < towers.Count; i++) {
            

            // Towers set to None and magic strikes never block building.
            if (towers[i].State == TowerState.None)
                continue;
            if ((towers[i] is MagicStrike))
				continue;

            tmp = towers[i].GetGraph();
            // Unity's bool conversion also treats a destroyed GameObject as false.
            if (tmp) {
                    // localPosition is used as a corner, and the bounds rectangles of s and the
                    // tower are compared.
                    if ((s.transform.localPosition.x < tmp.transform.localPosition.x + tmp.GetComponent<SpriteRenderer>().bounds.size.x - Ofs) &&
                      (s.transform.localPosition.x + s.GetComponent<SpriteRenderer>().bounds.size.x - Ofs > tmp.transform.localPosition.x) &&
                      (s.transform.localPosition.y < tmp.transform.localPosition.y + tmp.GetComponent<SpriteRenderer>().bounds.size.y - Ofs) &&
                      (s.transform.localPosition.y + s.GetComponent<SpriteRenderer>().bounds.size.y - Ofs > tmp.transform.localPosition.y))
                        return false;
            }
        }
        return true;
    }

}
