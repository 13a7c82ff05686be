/*
 * Holds data for one level: name, rates, map URLs and textures, travel path, dead zones and enemy
 * lists; the constructor creates Path, DeadZones and Enemyes so they start empty, not null.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level 
{
public int ID;
public string Name;
public int Rate;
public int BaseMoney;
public string MiniMapUrl;
public string FullMapUrl;
public string DataUrl;
public Texture2D MiniMap;
public Texture2D Map;
public int Difficulty;
public TravelPath Path;
public DeadZones DeadZones;
public List <List<int>> Enemyes;

public int BestStars;

public int StartTime;

public Level() 
    {
    Path = new TravelPath();
    DeadZones = new DeadZones();
    Enemyes = new List<List<int>>();
    }
}
