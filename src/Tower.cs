/*
 * Base class for every tower. It holds position, level, the derived damage, radius and reload
 * stats, and the bullet list, and each Execute call runs one tick of targeting and reload
 * counting. Subclasses pass stats through SetParams and override createBulet, fire,
 * setGraphByState and the cost and next-level methods, whose base versions return 0, -1 or null.
 * The State property sends every real state change to setGraphByState. TowerManager calls Execute
 * on each tick.
 */
using System.Collections.Generic;
using UnityEngine;
using BitmapDrawing;

public class Tower
{
	public TowerManager Manager;
    public List<Bulet> Bulets;
	public Point Pos;
	/// <summary>
	/// The point the tower last faced; Execute measures its turn against it.
	/// </summary>
	public Point LastViewPoint;
	public bool DrawRange = false;
	private TowerState state;
	public int BuletOffset;
	public const int SPRITE_SIZE = 64;
	protected int type;
	protected int level;
	protected int radius;
	protected double damage;
	protected int reload;
	protected GameObject graph;
	protected GameObject graphRange;
	protected bool isRotated;
	protected int multiShort;
	/// <summary>
	/// Ticks since the last shot, compared with reload in Execute.
	/// </summary>
	protected int lastFire;
    protected Unit target;
    /// <summary>
    /// Percent bonuses used by SetParams and by the Up getters for towers with type below 100.
    /// </summary>
    protected double radiusBonus;
	protected int reloadBonus;
	protected double damageBonus;

	public Tower(TowerManager AManager, int X, int Y, int AType, double ADamageAdd, int ARadiusAdd , int ARealodAdd)
    {
		// Both sprite objects start inactive. The range object is a child centred on the tower
		// object, so it moves with it.
		graph = new GameObject("tower");
		graph.AddComponent<SpriteRenderer>(); 
		graph.SetActive(false);
		graphRange = new GameObject("range");
		graphRange.AddComponent<SpriteRenderer>(); 
		graphRange.transform.parent = graph.transform;
		graphRange.transform.localPosition = new Vector3(0f, 0f, 0f);
		graphRange.SetActive(false);
		radiusBonus = ARadiusAdd;
		reloadBonus = ARealodAdd;
		damageBonus = ADamageAdd;
		Manager = AManager;
		Pos = new Point(X, Y);
        Bulets = new List<Bulet>();
		DrawRange = false;
		level = 1;
		type = AType;
		// The tower starts facing 10 units along y from Pos.
		LastViewPoint = new Point(this.Pos.x, this.Pos.y + 10);
		BuletOffset = 0;
		lastFire = 0;
		// This goes through the State setter, so a subclass's setGraphByState override runs here,
		// before the subclass constructor body. graph already exists at this point.
		State = TowerState.NoBuild;
    }

	public TowerState State
	{
		get { return this.state; }
		set
		{
			// Only a real change calls setGraphByState, and it runs before the new value is
			// stored.
			if (value != this.state)
			{
				setGraphByState(value);
				this.state = value;
			}
		}
	}
	
	public void SetParams(double ADamage, int ARadius, int AReload)
	{
		// Reload 45 with reloadBonus 20 gives round(36) = 36, and radius 100 with radiusBonus 10
		// gives 110.
		damage = MyMath.calcPercent(ADamage, damageBonus);
		reload = (int)System.Math.Round(MyMath.calcPercent(AReload, -reloadBonus));
		radius = (int)System.Math.Round(MyMath.calcPercent(ARadius, radiusBonus));
		// A reloadBonus of 100 or more would give 0 or less; 1 keeps the counter in Execute
		// reachable.
		if (reload <= 0)
			reload = 1;
	}
	/* Graph */
	
	public GameObject GetGraph()
	{
		return graph;
	}

	public void Stop()
	{

	}

	public void Play()
	{

	}
	
	protected virtual  void setGraphByState(TowerState aState)
	{}
	
	protected virtual Bulet createBulet(Point aTarget, Unit aEnemy)
    {
        return null;
    }

	public GameObject GetRange()
	{
		if (graphRange == null)
			return null;
		
		SpriteRenderer sr = graphRange.GetComponent<SpriteRenderer>();
        // The sprite is reused while its texture still matches the current diameter; any radius
        // change rebuilds it.
        if ((sr.sprite != null) && (sr.sprite.texture.width == (radius * 2)))
            return graphRange;

        Texture2D rangeTexture = new Texture2D(radius * 2, radius * 2, TextureFormat.RGBA32, false, true);
        rangeTexture.DrawFilledRectangle(new Rect(0, 0, radius * 2, radius * 2), MyMath.convertColor(0x00000000));
        rangeTexture.DrawFilledCircle(radius, radius, radius, MyMath.convertColor(0, 200, 0, 100));
		// Cuts a transparent hole in the green disk: half the radius for magic strikes, the tower
		// sprite square for all others.
		if (this is MagicStrike)
			rangeTexture.DrawFilledCircle(radius, radius, radius / 2, MyMath.convertColor(0x00000000));
		else
        	rangeTexture.DrawFilledRectangle(new Rect(radius - SPRITE_SIZE / 2, radius - SPRITE_SIZE / 2, SPRITE_SIZE, SPRITE_SIZE), MyMath.convertColor(0x00000000));
		
		rangeTexture.Apply();
        sr.sprite = Sprite.Create(rangeTexture, new Rect(0, 0, rangeTexture.width, rangeTexture.height), new Vector2(0.5f, 0.5f));
        return graphRange;
	}
	
	public void Execute()
	{
		// Enemies in range. getFirstEnemy picks one to face, while fire receives the whole list.
		List<Unit> targets = this.Manager.world.FindEmeny(this.Pos.x, this.Pos.y, this.radius);
		this.target = this.Manager.getFirstEnemy(targets);
		if ((target != null ) && (this.isRotated)) {
			// Only rotating towers turn. The turn is the signed angle, seen from Pos, between the
			// old look point and the target.
			double angle = MyMath.getAngle(LastViewPoint, Pos, new Point(target.Pos.x, target.Pos.y));
			LastViewPoint.x = target.Pos.x;
            LastViewPoint.y = target.Pos.y;
			graph.transform.Rotate(new Vector3(0, 0, (float)-angle));
        }
		lastFire++;
		// Because fire resets lastFire to 0, a reload of N fires on every Nth call, and reload 1
		// fires on every call.
		if (lastFire < reload) {
			State = TowerState.Wait;
		}
		else
			this.fire(targets);	
	}
	
	public int GetLevel()
	{
		return level;
	}

    public int GetTypeID()
    {
        return type;
    }
	
	protected virtual void fire(List<Unit> list) {
		State = TowerState.Fire;
		lastFire = 0;
	}
 
    public virtual int GetCostMoney() {
        return 0;
    }

    public virtual int GetCostMana()
    {
        return 0;
    }

    public virtual int GetMaxLevel() {
        return 0;
    }
	
	public virtual int GetCostUpgrade() {
        return 0;
    }
	
	protected virtual int getNextRadius()
	{
		return -1;
	}
	
	protected virtual double getNextDamage()
	{
		return -1;
	}
	
	protected virtual int getNextReload()
	{
		return -1;
	}
	
    public int GetSalePrise() {
        // Half of the total spent, rounded down: 75 gives 37.
        return GetCostMoney()/2;
    }
	
	public virtual int Upgrade() {
		if (isRotated)
			LastViewPoint = new Point(Pos.x, Pos.y+10);
		// Setting None first makes the Wait assignment a real change, so setGraphByState always
		// runs.
		State = TowerState.None;
		State = TowerState.Wait;
		// Read while level is still the old value, so this is the price of the level being
		// entered.
		int res = GetCostUpgrade();
		level+=1;
		return res;
		
	}
	
	public int GetRadius()
	{
		return radius;
	}
	
	public double GetDamage()
	{
		return damage;
	}
	
	public int GetReload()
	{
		return reload;
	}
    public int GetRadiusUp()
    {
        // Type ids below 100 get the tower's bonuses applied to next-level values; higher ids
        // return the raw value.
        if (type < 100)
            return (int)System.Math.Round(MyMath.calcPercent(getNextRadius(), radiusBonus));
        else
            return getNextRadius();
    }
	
    public double GetDamageUp()
    {
        if (type < 100)
            return MyMath.calcPercent(getNextDamage(), damageBonus);
        else
            return getNextDamage();
    }

    public int GetReloadUp()
    {
        // Never reports a longer reload than the current one.
        if (type < 100)
		    return (int)System.Math.Round(System.Math.Min(GetReload(), MyMath.calcPercent(getNextReload(), -reloadBonus)));
        else
            return getNextReload();
    }

}
