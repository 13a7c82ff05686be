/*
 * Holds one achievement's progress and display data. The constructor picks an icon from the type
 * ID, and the NewAchive factory fills the remaining fields, which are then only read back through
 * the getters.
 */
using UnityEngine;

public class Achive 
{

    protected Game game;
    protected int parentID;

    protected int typeID;
    protected int value;
    protected int max;

    protected string name;
    protected string caption;
    protected string info;
    protected Sprite image;

    /// <summary>
    /// Type IDs 101, 102 and 103 share the perfect icon. Any ID not listed leaves image null, so
    /// GetImage returns null for it.
    /// </summary>
    public Achive(int typeID)
    {
		this.typeID = typeID;

        switch (typeID){
            case 101: 
                case 102: 
                    case 103:
            image = GameLoader.LoadSprite("ico/achives/ico_achive_perfect_64"); break;			

            case 110:
            image = GameLoader.LoadSprite("ico/achives/ico_achive_fire_64"); break;			
            case 120:
            image = GameLoader.LoadSprite("ico/achives/ico_achive_ice_64"); break;			
            case 130:
            image = GameLoader.LoadSprite("ico/achives/ico_achive_lightning_64"); break;			

            case 180:
            image = GameLoader.LoadSprite("ico/achives/ico_achive_alltower_64"); break;			

        }

    }

    /// <summary>
    /// Value defaults to 0, so a new achievement with a positive max starts incomplete.
    /// </summary>
    public static Achive NewAchive(Game game, int parentID, int typeID, string name, string caption, string info, int max, int value =0)
    {
        Achive ach = new Achive(typeID);
        ach.game = game;
        ach.parentID = parentID;                
        ach.name = name;
        ach.caption = caption;
        ach.max = max;
        ach.info = info;
        ach.value = value;

		return ach;
		
    }

    public int GetTypeID()
    {
        return typeID;
    }

    /// <summary>
    /// Complete once value reaches max: with max 10, a value of 10 gives true. A max of 0 or below
    /// counts as complete at once.
    /// </summary>
    public bool IsComplite()
    {
        return max <= value;
    }

    public int GetMax()
    {
        return max;
    }

    public int GetValue()
    {
        return value;
    }

    public int GetParentID()
    {
        return parentID;
    }

    public string GetCaption()
    {
        return caption;
    }

    public string GetName()
    {
        return name;
    }

    public string GetInfo()
    {
        return info;
    }

    public Sprite GetImage()
    {
        return image;
    }

}
