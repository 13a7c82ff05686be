using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Loads the game data from Resources (catalogs, level list, level data, art, sound) and keeps the
/// player's save: one XML file with the serialized UserInfo in Application.persistentDataPath.
/// Every change to the save reads the file, changes the UserInfo through its own Add* methods
/// where one exists, and writes the file back only when something changed.
/// </summary>
public static class GameLoader
{
    private const string UserInfoFile = "userinfo.xml";
    private const string ItemsFile = "data/items";
    private const string SkillsFile = "data/skills";
    private const string AchivesFile = "data/achives";
    private const string LevelsFile = "levels/levels";
    private const string RateAppUrl = "market://details?id=com.example.towerdefense";

    // Starting values of a new save.
    private const int StartGold = 300;
    private const int StartRuby = 10;

    // Item IDs 14 and 15 are gold and rubies in UserInfo.AddItem.
    private const int GoldID = 14;
    private const int RubyID = 15;

    /// <summary>
    /// The shop's potions, one of which may drop as the prize of a won level.
    /// </summary>
    private static readonly int[] prizeItems = { 111, 112, 113, 121, 122, 123 };

    private static readonly object saveLock = new object();
    private static readonly XmlSerializer serializer = new XmlSerializer(typeof(UserInfo));
    private static readonly System.Random random = new System.Random();

    /// <summary>
    /// A change of the save; returns false when nothing is to be saved.
    /// </summary>
    private delegate bool UserInfoChange(ref UserInfo info);

    #region Resources

    public static Sprite LoadSprite(string path)
    {
        return Resources.Load<Sprite>(path);
    }

    public static AudioClip LoadAudio(string path)
    {
        return Resources.Load<AudioClip>(path);
    }

    private static XmlDocument loadXml(string path)
    {
        TextAsset xmlFile = Resources.Load<TextAsset>(path);
        if (xmlFile == null)
            throw new FileNotFoundException("Resource not found: " + path);
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(xmlFile.text);
        return doc;
    }

    private static string getString(XmlElement el, string name)
    {
        XmlAttribute attr = el.Attributes[name];
        return attr == null ? string.Empty : attr.Value;
    }

    private static int getInt(XmlElement el, string name)
    {
        XmlAttribute attr = el.Attributes[name];
        return attr == null ? 0 : int.Parse(attr.Value.Trim(), CultureInfo.InvariantCulture);
    }

    private static double getDouble(XmlElement el, string name)
    {
        XmlAttribute attr = el.Attributes[name];
        return attr == null ? 0 : double.Parse(attr.Value.Trim(), CultureInfo.InvariantCulture);
    }

    private static List<XmlElement> getElements(XmlNode parent, string name)
    {
        var result = new List<XmlElement>();
        foreach (XmlNode node in parent.ChildNodes)
        {
            if (node is XmlElement && node.Name == name)
                result.Add((XmlElement)node);
        }
        return result;
    }

    /// <summary>
    /// The level list (Resources/levels/levels.xml): one &lt;level&gt; element a level.
    /// </summary>
    public static List<Level> LoadLevelList()
    {
        var result = new List<Level>();
        XmlDocument doc = loadXml(LevelsFile);
        foreach (XmlElement el in getElements(doc.DocumentElement, "level"))
        {
            Level level = new Level();
            level.ID = getInt(el, "id");
            level.Name = getString(el, "name");
            level.Rate = getInt(el, "rate");
            level.BaseMoney = getInt(el, "baseMoney");
            level.Difficulty = getInt(el, "difficulty");
            level.MiniMapUrl = getString(el, "miniMap");
            level.FullMapUrl = getString(el, "map");
            level.DataUrl = getString(el, "data");
            result.Add(level);
        }
        return result;
    }

    public static void LoadMiniMaps(ref List<Level> levels)
    {
        foreach (Level level in levels)
        {
            level.MiniMap = Resources.Load<Texture2D>(level.MiniMapUrl);
        }
    }

    /// <summary>
    /// The shop catalog (Resources/data/items.xml).
    /// </summary>
    public static List<Item> LoadShopItems(Game game)
    {
        var result = new List<Item>();
        XmlDocument doc = loadXml(ItemsFile);
        foreach (XmlElement el in getElements(doc.DocumentElement, "item"))
        {
            Item item = Item.NewItem(game, getInt(el, "category"), getString(el, "name"), getInt(el, "type"),
                getInt(el, "power"), getString(el, "details"), getInt(el, "gold"), getInt(el, "ruby"), 0);
            if (item != null)
                result.Add(item);
        }
        return result;
    }

    /// <summary>
    /// The skill catalog (Resources/data/skills.xml), every skill with a count of 0.
    /// </summary>
    public static List<Skill> LoadSkills(Game game)
    {
        var result = new List<Skill>();
        XmlDocument doc = loadXml(SkillsFile);
        foreach (XmlElement el in getElements(doc.DocumentElement, "skill"))
        {
            result.Add(Skill.NewSkill(game, getInt(el, "type"), getInt(el, "category"), getString(el, "name"),
                getString(el, "caption"), getString(el, "info"), getInt(el, "power"), getInt(el, "ruby"), 0));
        }
        return result;
    }

    /// <summary>
    /// The achievement catalog (Resources/data/achives.xml), every achievement with a value of 0.
    /// </summary>
    public static List<Achive> LoadAchives(Game game)
    {
        var result = new List<Achive>();
        XmlDocument doc = loadXml(AchivesFile);
        foreach (XmlElement el in getElements(doc.DocumentElement, "achive"))
        {
            result.Add(Achive.NewAchive(game, getInt(el, "parent"), getInt(el, "type"), getString(el, "name"),
                getString(el, "caption"), getString(el, "info"), getInt(el, "max"), 0));
        }
        return result;
    }

    /// <summary>
    /// Loads the map and the level data (path, dead zones, waves) into a fresh path, dead-zone set
    /// and wave list of the level.
    /// </summary>
    public static void LevelStart(ref Level level)
    {
        level.Map = Resources.Load<Texture2D>(level.FullMapUrl);
        level.Path = new TravelPath();
        level.DeadZones = new DeadZones();
        if (level.Map != null)
        {
            level.DeadZones.Width = level.Map.width;
            level.DeadZones.Height = level.Map.height;
        }
        level.Enemyes = new List<List<int>>();
        level.StartTime = unixNow();

        XmlElement root = loadXml(level.DataUrl).DocumentElement;
        foreach (XmlElement path in getElements(root, "path"))
        {
            foreach (XmlElement point in getElements(path, "point"))
                level.Path.Add(new Point(getDouble(point, "x"), getDouble(point, "y")));
        }
        foreach (XmlElement zones in getElements(root, "deadZones"))
        {
            foreach (XmlElement zone in getElements(zones, "zone"))
                level.DeadZones.Add(getDouble(zone, "x1"), getDouble(zone, "y1"), getDouble(zone, "x2"), getDouble(zone, "y2"));
        }
        foreach (XmlElement waves in getElements(root, "waves"))
        {
            foreach (XmlElement wave in getElements(waves, "wave"))
            {
                var enemies = new List<int>();
                foreach (string part in wave.InnerText.Split(new[] { ',', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    enemies.Add(int.Parse(part, CultureInfo.InvariantCulture));
                level.Enemyes.Add(enemies);
            }
        }
    }

    #endregion

    #region Save

    private static string userInfoPath
    {
        get { return Path.Combine(Application.persistentDataPath, UserInfoFile); }
    }

    private static int unixNow()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    private static UserInfo newUserInfo()
    {
        UserInfo info = new UserInfo();
        info.Settings = new UserSettings() { Lang = 0, Sound = 0 };
        info.Rate = 0;
        info.Experience = 0;
        info.Gold = StartGold;
        info.Ruby = StartRuby;
        info.Mana = Player.MaxMana;
        info.LastManaAdd = unixNow();
        info.NextManaAdd = Player.PeriodManaSec;
        info.IsRateApp = false;
        info.LevelStars = new List<UserLevel>();
        info.UserItems = new List<UserItem>();
        info.UserSkills = new List<UserSkill>();
        info.UserAchieve = new List<UserAchive>();
        return info;
    }

    /// <summary>
    /// The save as UTF-8 XML text, as written to the file.
    /// </summary>
    private static string serialize(UserInfo info)
    {
        var settings = new XmlWriterSettings() { Encoding = new UTF8Encoding(false), Indent = true };
        using (var stream = new MemoryStream())
        {
            using (var writer = XmlWriter.Create(stream, settings))
            {
                serializer.Serialize(writer, info);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    /// <summary>
    /// Writes the save. The file's write time always moves forward, so that Player.loadUserInfo
    /// sees every write even when two come within the clock's resolution.
    /// </summary>
    private static void writeText(string text)
    {
        string path = userInfoPath;
        DateTime before = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
        File.WriteAllText(path, text, new UTF8Encoding(false));
        DateTime after = File.GetLastWriteTimeUtc(path);
        if (after <= before)
            File.SetLastWriteTimeUtc(path, before.AddMilliseconds(1));
    }

    /// <summary>
    /// Adds the mana points due since LastManaAdd, one each Player.PeriodManaSec seconds up to
    /// Player.MaxMana, and sets NextManaAdd to the seconds left to the next point. At the maximum
    /// LastManaAdd follows the clock. Returns true when the mana changed.
    /// </summary>
    private static bool refillMana(ref UserInfo info)
    {
        int now = unixNow();
        int period = Math.Max(1, Player.PeriodManaSec);
        bool changed = false;
        if (info.Mana >= Player.MaxMana)
        {
            info.LastManaAdd = now;
            info.NextManaAdd = period;
            return false;
        }
        // No start time (or one in the future): the count starts now.
        if (info.LastManaAdd <= 0 || info.LastManaAdd > now)
        {
            info.LastManaAdd = now;
            changed = true;
        }
        int points = (now - info.LastManaAdd) / period;
        if (points > 0)
        {
            info.Mana = Math.Min(Player.MaxMana, info.Mana + points);
            info.LastManaAdd += points * period;
            changed = true;
        }
        if (info.Mana >= Player.MaxMana)
        {
            info.LastManaAdd = now;
            info.NextManaAdd = period;
        }
        else
        {
            info.NextManaAdd = period - (now - info.LastManaAdd);
        }
        return changed;
    }

    /// <summary>
    /// Reads the save (made with the starting values when missing) and adds the mana due.
    /// Must be called under saveLock.
    /// </summary>
    private static UserInfo readUserInfo()
    {
        string path = userInfoPath;
        UserInfo info;
        bool changed = false;
        if (!File.Exists(path))
        {
            info = newUserInfo();
            changed = true;
        }
        else
        {
            using (var stream = File.OpenRead(path))
            {
                info = (UserInfo)serializer.Deserialize(stream);
            }
            if (info.LevelStars == null) info.LevelStars = new List<UserLevel>();
            if (info.UserItems == null) info.UserItems = new List<UserItem>();
            if (info.UserSkills == null) info.UserSkills = new List<UserSkill>();
            if (info.UserAchieve == null) info.UserAchieve = new List<UserAchive>();
        }
        if (refillMana(ref info))
            changed = true;
        if (changed)
            writeText(serialize(info));
        return info;
    }

    /// <summary>
    /// Reads the save, applies the change and writes the file when the change asks for it and the
    /// content differs.
    /// </summary>
    private static bool updateUserInfo(UserInfoChange change)
    {
        lock (saveLock)
        {
            UserInfo info = readUserInfo();
            string before = serialize(info);
            if (!change(ref info))
                return false;
            string after = serialize(info);
            if (after != before)
                writeText(after);
            return true;
        }
    }

    /// <summary>
    /// The player's save, with the mana refilled up to now.
    /// </summary>
    public static UserInfo GetUserInfo()
    {
        lock (saveLock)
        {
            return readUserInfo();
        }
    }

    /// <summary>
    /// The write time of the save (made first when missing). The read applies the mana refill due,
    /// so the time moves once a point has come due.
    /// </summary>
    public static DateTime GetLastWriteUserInfo()
    {
        lock (saveLock)
        {
            readUserInfo();
            return File.GetLastWriteTimeUtc(userInfoPath);
        }
    }

    /// <summary>
    /// The level for that experience, with the level's experience bounds: level 1 starts at 0,
    /// and level n + 1 needs 100 * n more than level n (0, 100, 300, 600, 1000, ...).
    /// </summary>
    public static int GetLvlExp(int exp, ref int start, ref int end)
    {
        int lvl = 1;
        start = 0;
        end = 100;
        while (exp >= end)
        {
            lvl++;
            start = end;
            end = start + 100 * lvl;
        }
        return lvl;
    }

    private static int getLvl(int exp)
    {
        int start = 0, end = 0;
        return GetLvlExp(exp, ref start, ref end);
    }

    public static void SetSettings(UserSettings settings)
    {
        updateUserInfo((ref UserInfo info) =>
        {
            info.Settings = settings;
            return true;
        });
    }

    public static void AddGold(int gold)
    {
        updateUserInfo((ref UserInfo info) =>
        {
            info.AddItem(new UserItem(GoldID, gold));
            return true;
        });
    }

    /// <summary>
    /// Opens the store page and remembers that the player went there.
    /// </summary>
    public static void RateApp()
    {
        Application.OpenURL(RateAppUrl);
        updateUserInfo((ref UserInfo info) =>
        {
            info.IsRateApp = true;
            return true;
        });
    }

    /// <summary>
    /// Buys one item at the catalog price: rubies where it has a ruby price, as the shop shows it,
    /// else gold. False, with nothing changed, for an unknown item or when the money is short.
    /// </summary>
    public static bool BuyItem(Game game, int typeID)
    {
        Item item = game.CreateItemByTypeID(typeID, 0);
        if (item == null)
            return false;
        int gold = item.GetPriceRuby() > 0 ? 0 : Math.Max(0, item.GetPriceGold());
        int ruby = Math.Max(0, item.GetPriceRuby());
        return updateUserInfo((ref UserInfo info) =>
        {
            if (info.Gold < gold || info.Ruby < ruby)
                return false;
            info.AddItem(new UserItem(GoldID, -gold));
            info.AddItem(new UserItem(RubyID, -ruby));
            info.AddItem(new UserItem(typeID, 1));
            return true;
        });
    }

    /// <summary>
    /// Takes one item out of the storage. A mana potion raises the saved mana by its power, up to
    /// Player.MaxMana. State is false when the storage holds none. No use gives a prize.
    /// </summary>
    public static UseItemResult UseItem(Game game, int typeID)
    {
        var result = new UseItemResult() { State = false, ID = 0, Count = 0 };
        Item catalog = game.CreateItemByTypeID(typeID, 0);
        updateUserInfo((ref UserInfo info) =>
        {
            int count = 0;
            foreach (var userItem in info.UserItems)
            {
                if (userItem.ItemID == typeID)
                    count = userItem.Count;
            }
            if (count <= 0)
                return false;
            info.AddItem(new UserItem(typeID, -1));
            if (catalog is PotionMana)
            {
                info.Mana = Math.Min(Player.MaxMana, info.Mana + catalog.GetPower());
                if (info.Mana >= Player.MaxMana)
                    info.LastManaAdd = unixNow();
            }
            result.State = true;
            return true;
        });
        return result;
    }

    /// <summary>
    /// One upgrade of a skill for the player (Skill.AddSkill): the catalog price of the saved
    /// count is paid in rubies. False when the skill is unknown, at its maximum or the rubies are
    /// short.
    /// </summary>
    internal static bool AddSkill(Game game, int typeID)
    {
        Skill catalog = game.CreateSkillByID(typeID, 0);
        if (catalog == null)
            return false;
        return updateUserInfo((ref UserInfo info) =>
        {
            int count = 0;
            foreach (var userSkill in info.UserSkills)
            {
                if (userSkill.SkillID == typeID)
                    count = userSkill.Count;
            }
            if (count >= Skill.MaxCount)
                return false;
            int price = catalog.GetPriceRuby(count);
            if (info.Ruby < price)
                return false;
            info.AddItem(new UserItem(RubyID, -price));
            info.AddSkill(new UserSkill(typeID, 1));
            return true;
        });
    }

    /// <summary>
    /// Gives back the rubies spent on every skill and sets the counts to 0.
    /// </summary>
    public static void ResetSkills(Game game)
    {
        updateUserInfo((ref UserInfo info) =>
        {
            int refund = 0;
            foreach (var userSkill in new List<UserSkill>(info.UserSkills))
            {
                if (userSkill.Count == 0)
                    continue;
                Skill catalog = game.CreateSkillByID(userSkill.SkillID, 0);
                if (catalog != null)
                {
                    for (int k = 0; k < userSkill.Count; k++)
                        refund += catalog.GetPriceRuby(k);
                }
                info.AddSkill(new UserSkill(userSkill.SkillID, -userSkill.Count));
            }
            info.AddItem(new UserItem(RubyID, refund));
            return true;
        });
    }

    /// <summary>
    /// Records the end of a level. A win is rate &gt; 0 and rateLife &gt; 0; its stars are 3 for
    /// rateLife &gt;= 90, 2 for &gt;= 50, else 1, and it earns rate points (level.Rate * stars),
    /// gold ((10 + 5 * ID) * stars), experience ((20 + 10 * ID) * stars), a ruby for each star
    /// above the level's previous best, and in one win of three a potion. Any end takes the used
    /// items out of the storage, saves the mana left and advances the achievements.
    /// </summary>
    public static LevelEndData LevelEnd(Level level, int money, int mana, double rate, double rateLife, List<int> usedTowers, List<UserItem> usedItems)
    {
        var data = new LevelEndData();
        data.priceItem = new UserItem(0, 0);
        bool win = rate > 0 && rateLife > 0;
        if (win)
        {
            data.stars = rateLife >= 90 ? 3 : (rateLife >= 50 ? 2 : 1);
            data.rate = Math.Max(1, level.Rate) * data.stars;
        }
        int prize = 0;
        if (win)
        {
            lock (random)
            {
                if (random.Next(3) == 0)
                    prize = prizeItems[random.Next(prizeItems.Length)];
            }
        }

        updateUserInfo((ref UserInfo info) =>
        {
            int oldStars = info.FindLevel(level.ID).Stars;
            data.bestStars = oldStars;
            if (win)
            {
                data.gold = (10 + 5 * level.ID) * data.stars;
                data.exp = (20 + 10 * level.ID) * data.stars;
                data.ruby = Math.Max(0, data.stars - oldStars);

                info.AddLevel(new UserLevel() { LevelID = level.ID, Stars = data.stars, Rate = data.rate });
                data.bestStars = info.FindLevel(level.ID).Stars;
                int sum = 0;
                foreach (var ls in info.LevelStars)
                    sum += ls.Rate;
                info.Rate = sum;

                int oldLvl = getLvl(info.Experience);
                info.Experience += data.exp;
                data.isLVLup = getLvl(info.Experience) > oldLvl;
                info.AddItem(new UserItem(GoldID, data.gold));
                info.AddItem(new UserItem(RubyID, data.ruby));
            }

            if (usedItems != null)
            {
                foreach (var used in usedItems)
                    info.AddItem(new UserItem(used.ItemID, -used.Count));
            }
            if (prize > 0)
            {
                data.priceItem = new UserItem(prize, 1);
                info.AddItem(data.priceItem);
            }

            info.Mana = Math.Max(0, Math.Min(Player.MaxMana, mana));
            if (info.Mana >= Player.MaxMana)
                info.LastManaAdd = unixNow();

            if (win && rateLife >= 100)
            {
                info.AddAchive(new UserAchive(101, 1));
                info.AddAchive(new UserAchive(102, 1));
                info.AddAchive(new UserAchive(103, 1));
            }
            if (usedTowers != null)
            {
                addCountAchive(ref info, 110, usedTowers.FindAll(x => x == 101).Count);
                addCountAchive(ref info, 120, usedTowers.FindAll(x => x == 102).Count);
                addCountAchive(ref info, 130, usedTowers.FindAll(x => x == 103).Count);
                bool allTowers = true;
                for (int t = 1; t <= 5; t++)
                {
                    if (!usedTowers.Contains(t))
                        allTowers = false;
                }
                if (allTowers)
                    info.AddAchive(new UserAchive(180, 1));
            }
            return true;
        });
        return data;
    }

    private static void addCountAchive(ref UserInfo info, int achiveID, int count)
    {
        if (count > 0)
            info.AddAchive(new UserAchive(achiveID, count));
    }

    #endregion
}
