/*
 * Value types for a user's saved state. UserInfo's Add methods merge by ID: a matching entry is
 * removed, a combined entry is added, and so an ID that appears once stays once. Because entries
 * are structs, a list holds copies, which is why they are replaced instead of edited in place. The
 * lists are shared between copies of a UserInfo, but Gold and Ruby belong to each copy.
 */
using System.Collections.Generic;
using System;

public struct UserSkill {
public int SkillID;
public int Count;
public UserSkill(int skillID, int count) {
     this.SkillID = skillID;
     this.Count = count;
}
}

public struct UserAchive {
public int AchiveID;
public int Value;
public UserAchive(int achiveID, int value) {
     this.AchiveID = achiveID;
     this.Value = value;
}
}

public struct UserItem {
public int ItemID;
public int Count;
public UserItem(int itemID, int count) {
     this.ItemID = itemID;
     this.Count = count;
}
}

public struct UserInfo {
public UserSettings Settings;
public int Rate;
public int Experience;
public int Gold;
public int Ruby;
public int Mana;
public int LastManaAdd;
public int NextManaAdd;
public bool IsRateApp;
public List<UserLevel> LevelStars;
public List<UserItem> UserItems;
public List<UserSkill> UserSkills;
public List<UserAchive> UserAchieve;

/// <summary>
/// Keeps the best stars and best rate. For example, old 3 stars at rate 50 plus new 2 stars at rate
/// 80 stores 3 stars at rate 80.
/// </summary>
public void AddLevel(UserLevel lvl) {
     int oldStars = 0;
     int oldRate = 0;
     foreach (var ls in this.LevelStars) {
     	if (ls.LevelID == lvl.LevelID) {
	 		oldStars = ls.Stars;
	 		oldRate = ls.Rate;
	 		// The break must follow Remove, since continuing a foreach over a modified List
	 		// throws.
	 		this.LevelStars.Remove(ls);
	 		break;
     	}
     	
     }
     if (lvl.Stars < oldStars) {
 		lvl.Stars = oldStars;
     }
     lvl.Rate = Math.Max(oldRate, lvl.Rate);
     this.LevelStars.Add(lvl);
}

public void AddItem(UserItem item) {
     int oldCount = 0;
     // Item IDs 14 and 15 add to Gold and Ruby instead of going into the list.
     if (item.ItemID == 14) {
	     this.Gold += item.Count;
	     return;
     }
     if (item.ItemID == 15) {
	     this.Ruby += item.Count;
	     return;
     }
     foreach (var userItem in this.UserItems) {
     	if (userItem.ItemID == item.ItemID) {
	 		oldCount = userItem.Count;
	 		this.UserItems.Remove(userItem);
	 		break;
     	}
     	
     }
     // Counts are summed; for example, holding 2 and adding -2 removes the entry, because only
     // positive totals are re-added.
     item.Count += oldCount;
     if (item.Count > 0) 
     {
	     this.UserItems.Add(item);
     }
}

public void AddAchive(UserAchive achiv) {
     int oldValue = 0;
     foreach (var userAchive in this.UserAchieve) {
     	if (userAchive.AchiveID == achiv.AchiveID) {
	 		oldValue = userAchive.Value;
	 		this.UserAchieve.Remove(userAchive);
	 		break;
     	}
     	
     }
     // Values are summed, and the entry is kept even when the total is zero or negative.
     achiv.Value += oldValue;
     this.UserAchieve.Add(achiv);
}

public void AddSkill(UserSkill skill) {
     int oldCount = 0;
     foreach (var userSkill in this.UserSkills) {
     	if (userSkill.SkillID == skill.SkillID) {
	 		oldCount = userSkill.Count;
	 		this.UserSkills.Remove(userSkill);
	 		break;
     	}
     	
     }
     // Counts are summed, and the entry is kept whatever the total.
     skill.Count += oldCount;
     this.UserSkills.Add(skill);
}

public UserLevel FindLevel(int levelID) {
    foreach (var ls in this.LevelStars) {
        if (ls.LevelID == levelID) {
            return ls;
        }
    }
    // When no level matches, a zeroed UserLevel with LevelID 0 is returned instead of null.
    return new UserLevel() {LevelID = 0, Stars = 0, Rate = 0};
}
}

public struct UserSettings {
public int Lang;
public int Sound;
}

public struct UserLevel {
public int LevelID;
public int Stars;
public int Rate;
}
