/*
 * Keeps the player's profile as mirrored from a UserInfo obtained through GameLoader: settings,
 * experience and level, currencies, mana, and lists of stored items, skills and achievements.
 * RefreshInfo is the update path. loadUserInfo reads new data only when the last-write time has
 * moved past the cached one, the scalar fields are overwritten on every refresh, and the three
 * lists are rebuilt only when game.SetResTimer returns true. Lookups scan the lists in order and
 * return 0, false or null when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Player {
	public const int MaxMana = 100;
	/// <summary>
	/// Passed to SetResTimer as the mana timer period.
	/// </summary>
	public static int PeriodManaSec = 300;
	private int lang;
	private int sound;
	private int rate;

	/// <summary>
	/// Set to DateTime.Now in the constructor and not changed anywhere else in this class.
	/// </summary>
	private DateTime lastLogin;
    /// <summary>
    /// Write time of the cached UserInfo; MinValue lets the first read with any later write time
    /// load fresh data.
    /// </summary>
    private DateTime lastReadUserInfo;
    private UserInfo lastUserInfo;

	private int experience;
	/// <summary>
	/// Experience bounds of the current level, written by GetLvlExp through ref parameters.
	/// </summary>
	private int experienceStart;
	private int experienceEnd;
	
	private int lvl;
	private int gold;
	private int ruby;
	
	private bool isRateApp;
	
	private List<Item> storageItems;
	private List<Skill> skills;
	private List<Achive> achives;
	
	private int mana;

    private Game game;

	public Player() {
        // GameObject.Find returns null when no active object is named "Game", and construction
        // then throws.
        game = GameObject.Find("Game").GetComponent<Game>();
	    rate = 0;
		lastLogin = DateTime.Now;
		experience = 0;
		lvl = 0;
        experienceStart = 0;
        experienceEnd = 0;
		gold = 0;
		ruby = 0;
		isRateApp = false;
		mana = 0;
        lastReadUserInfo = DateTime.MinValue;
        
		storageItems = new List<Item>();
		skills = new List<Skill>();
		achives = new List<Achive>();
	}
	
	public List<Item> GetBatleUseItems() {
		// Builds a new list on each call; only items whose inBatle flag is set are included.
		return this.storageItems.FindAll((Item x) => { return x.CanUseInBatle(); });
	}

	private Achive GetAchiveByTypeID(int typeID) {
		for (var i = 0; i < achives.Count; i += 1) {
			if (achives[i].GetTypeID() == typeID) {
				return achives[i];
			}
		}
		return null;
	}

	/// <summary>
	/// A missing achievement reads as 0, and in the next method as not complete.
	/// </summary>
	public int GetAchiveValueByTypeID(int typeID) {
		var s = this.GetAchiveByTypeID(typeID);
		return s == null ? 0 : s.GetValue();
	}

	public bool GetAchiveIsCompliteByTypeID(int typeID) {
		var s = this.GetAchiveByTypeID(typeID);
		return s == null ? false : s.IsComplite();
	}
	
	private Skill GetSkillByTypeID(int typeID) {
		for (var i = 0; i < skills.Count; i += 1) {
			if (skills[i].GetTypeID() == typeID) {
				return skills[i];
			}
		}
		return null;
	}
	
	public int GetSkillsCountByTypeID(int aTypeID) {
		var s = this.GetSkillByTypeID(aTypeID);
		return s == null ? 0 : s.GetCount();
	}

	/// <summary>
	/// Matches by name and returns the first hit, or 0 when no skill matches.
	/// </summary>
	public int GetSkillsValueByName(string aName) {
		for (var i = 0; i < skills.Count; i += 1) {
			if (skills[i].GetName() == aName) {
				return skills[i].GetValue();
			}
		}
		return 0;
	}

	public int GetSkillsCountByName(string aName) {
		for (var i = 0; i < skills.Count; i += 1) {
			if (skills[i].GetName() == aName) {
				return skills[i].GetCount();
			}
		}
		return 0;
	}
	
	public DateTime GetLastLogin() {
		return this.lastLogin;
	}

	public int GetRate() {
		return this.rate;
	}
	
	public int GetExperienceAbsolute() {
		return this.experience;
	}

	/// <summary>
	/// Progress within the current level. For example, experience 150 with bounds 100 and 300 gives
	/// 50 here and 200 from GetMaxExperience.
	/// </summary>
	public int GetExperience() {
		return this.experience - experienceStart;
	}

	public int GetMaxExperience() {
		return experienceEnd - experienceStart;
	}
	
	public int GetLvl() {
		return this.lvl;
	}

	public int GetGold() {
		return this.gold;
	}

	public int GetRuby() {
		return this.ruby;
	}
	
	public bool IsRateApp() {
		return this.isRateApp;
	}
	
	public void AddMana(int value) {
		// Caps at MaxMana but does not floor at zero; for example, 90 plus 30 gives 100.
		mana = Math.Min(mana + value, MaxMana);
	}
	
	public int GetMana() {
		return mana;
	}

	public int GetMaxMana() {
		return MaxMana;
	}
	
	
	public int GetStorageCount() {
	    return storageItems.Count;
	}
	
	public int GetSound() {
	    return sound;
	}
	
	/// <summary>
	/// A lang of 0 means unset. The lowercased system language name is parsed only if Lang defines
	/// exactly that name, and otherwise lang becomes 1. The result is cached until RefreshInfo
	/// overwrites it.
	/// </summary>
	public Lang GetLang() {
	    if (lang == 0) {
            var sl = Application.systemLanguage.ToString().ToLower();
            if (!Enum.IsDefined(typeof(Lang), sl)) {
    	       lang = 1;
    	    } else {
    	       lang = (int) Enum.Parse(typeof(Lang), sl);
            }
    	}
	    return (Lang)lang;
	}
	
	public UserSettings GetSettings() {
	    var result = new UserSettings() {Lang = (int)this.GetLang(), Sound = this.sound};
	    return result;
	}

	public Item GetStorageItem(int index) {
		// Throws ArgumentOutOfRangeException for an index outside 0 to GetStorageCount() - 1.
		return storageItems[index];
	}
	
	public List<Item> GetStorageFilter(int category) {
	    return storageItems.FindAll((Item x) => { return x.GetCategory() == category; });
	}
	
    /// <summary>
    /// Returns the cached object unless GameLoader reports a write newer than the last read.
    /// </summary>
    private UserInfo loadUserInfo() {
        var modifyInfo = GameLoader.GetLastWriteUserInfo();
        if (modifyInfo <= lastReadUserInfo) {
            return lastUserInfo;
        }
		var res = GameLoader.GetUserInfo();
        lastUserInfo = res;
        lastReadUserInfo = modifyInfo;
	    return res;
    }

	public void RefreshInfo() {
        var userInfo = this.loadUserInfo();
        this.lang = userInfo.Settings.Lang;
        this.sound = userInfo.Settings.Sound;
        this.rate = userInfo.Rate;
		this.experience = userInfo.Experience;
        // GetLvlExp returns the level and fills both experience bounds.
        this.lvl = GameLoader.GetLvlExp(userInfo.Experience, ref this.experienceStart, ref this.experienceEnd);
		this.gold = userInfo.Gold;
		this.ruby = userInfo.Ruby;
		this.mana = Math.Min(MaxMana, userInfo.Mana);
        this.isRateApp = userInfo.IsRateApp;
        // When SetResTimer returns false, the earlier lists and level stars are kept.
        if (game.SetResTimer(userInfo.NextManaAdd, PeriodManaSec)) {
            // Clearing first keeps repeated refreshes from duplicating entries.
            storageItems.Clear();
            for (var i = 0; i < userInfo.UserItems.Count; i += 1) {
                storageItems.Add(game.CreateItemByTypeID(userInfo.UserItems[i].ItemID, userInfo.UserItems[i].Count));
            }
            skills.Clear();
            for (var i = 0; i < userInfo.UserSkills.Count; i += 1) {
                skills.Add(game.CreateSkillByID(userInfo.UserSkills[i].SkillID, userInfo.UserSkills[i].Count));
            }
            achives.Clear();
            for (var i = 0; i < userInfo.UserAchieve.Count; i += 1) {
                achives.Add(game.CreateAchiveByID(userInfo.UserAchieve[i].AchiveID, userInfo.UserAchieve[i].Value));
            }
            game.SetLevelStars(userInfo.LevelStars);
        }
	}
}
