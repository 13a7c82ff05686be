using UnityEngine;

/// <summary>
/// A skill of the science screen. The catalog copies (GameLoader.LoadSkills) have a count of 0;
/// the player's copies (Game.CreateSkillByID) carry the saved number of upgrades. The name is both
/// the SkillItem child under "skills/" and the key the battle reads through
/// Player.GetSkillsValueByName.
/// </summary>
public class Skill {

	/// <summary>
	/// The most upgrades a skill can have.
	/// </summary>
	internal const int MaxCount = 10;

	protected Game game;
	protected int typeID;
	protected int categoryID;
	protected string name;
	protected string caption;
	protected string info;
	protected int power;
	protected int priceRuby;
	protected int value;
	protected Sprite image;

	/// <summary>
	/// Builds a skill. categoryID 1..4 is the arrow, fire, ice or lightning tab; caption and info
	/// are text keys; power is the effect of one upgrade; priceRuby the price of the first upgrade;
	/// value the number of upgrades owned.
	/// </summary>
	public static Skill NewSkill(Game game, int typeID, int categoryID, string name, string caption, string info, int power, int priceRuby, int value) {
		var skill = new Skill();
		skill.game = game;
		skill.typeID = typeID;
		skill.categoryID = categoryID;
		skill.name = name;
		skill.caption = caption;
		skill.info = info;
		skill.power = power;
		skill.priceRuby = priceRuby;
		skill.value = value;
		return skill;
	}

	public int GetTypeID() {
		return typeID;
	}

	public int GetCategoryID() {
		return categoryID;
	}

	public string GetName() {
		return name;
	}

	public string GetCaption() {
		return caption;
	}

	public string GetInfo() {
		return info;
	}

	public int GetPower() {
		return power;
	}

	/// <summary>
	/// Price in rubies of the next upgrade when count upgrades are owned: the first costs
	/// priceRuby, each further one priceRuby more (1, 2, 3, ... for a price of 1).
	/// </summary>
	public int GetPriceRuby(int count) {
		return priceRuby * (count + 1);
	}

	/// <summary>
	/// The number of upgrades of this copy.
	/// </summary>
	public int GetCount() {
		return value;
	}

	/// <summary>
	/// The effect of the upgrades owned: power per upgrade, a percent or an amount.
	/// </summary>
	public int GetValue() {
		return power * value;
	}

	/// <summary>
	/// The effect at count upgrades as text: "+15%" for a percent, "+2" for the skills that
	/// add a number of strikes or targets (names ending in "Count").
	/// </summary>
	public string GetValueText(int count) {
		int effect = power * count;
		if (name != null && name.EndsWith("Count"))
			return "+" + effect.ToString();
		return "+" + effect.ToString() + "%";
	}

	public Sprite GetImage() {
		if (image == null)
			image = GameLoader.LoadSprite("ico/skills/" + name);
		return image;
	}

	/// <summary>
	/// True while the player's count of this skill is below the maximum.
	/// </summary>
	public bool CanUpgrade() {
		return game.Player.GetSkillsCountByTypeID(typeID) < MaxCount;
	}

	/// <summary>
	/// Buys one upgrade through the save (the price of the player's current count in rubies),
	/// then refreshes the player's info. Nothing changes when the rubies are short or the
	/// maximum is reached.
	/// </summary>
	public void AddSkill() {
		if (GameLoader.AddSkill(game, typeID))
			game.RefreshInfo();
	}
}
