using System.Collections.Generic;
using UnityEngine;
using BitmapDrawing;

/// <summary>
/// Rectangles of the map where nothing may be built (the road, the scenery and the built turrets),
/// in map pixels. Width and Height are the size of the map.
/// </summary>
public class DeadZones
{
	public int Width;
	public int Height;

	private List<Point[]> zones;
	private Sprite sprite;

	public DeadZones()
	{
		zones = new List<Point[]>();
	}

	/// <summary>
	/// Adds the rectangle between two opposite corners.
	/// </summary>
	public void Add(double x1, double y1, double x2, double y2)
	{
		zones.Add(new Point[] { new Point(x1, y1), new Point(x2, y2) });
		sprite = null;
	}

	/// <summary>
	/// Removes one zone added with the same values; nothing happens when there is none.
	/// </summary>
	public void Remove(double x1, double y1, double x2, double y2)
	{
		for (int i = 0; i < zones.Count; i++)
		{
			Point[] z = zones[i];
			if (z[0].x == x1 && z[0].y == y1 && z[1].x == x2 && z[1].y == y2)
			{
				zones.RemoveAt(i);
				sprite = null;
				return;
			}
		}
	}

	/// <summary>
	/// True when the rectangle from a to b overlaps no zone; touching edges do not count.
	/// </summary>
	public bool CanBuild(Point a, Point b)
	{
		for (int i = 0; i < zones.Count; i++)
		{
			if (MyMath.RectangleIntersect(a, b, zones[i][0], zones[i][1]))
				return false;
		}
		return true;
	}

	/// <summary>
	/// The zones drawn over a transparent texture of the map's size (texture rows go upward, map
	/// rows downward). Built again only after the zones change.
	/// </summary>
	public Sprite GetSprite()
	{
		if (sprite != null)
			return sprite;

		int w = System.Math.Max(Width, 1);
		int h = System.Math.Max(Height, 1);
		Texture2D tx = new Texture2D(w, h, TextureFormat.RGBA32, false, true);
		tx.DrawFilledRectangle(new Rect(0, 0, w, h), MyMath.convertColor(0x00000000));
		Color color = MyMath.convertColor(200, 0, 0, 100);
		for (int i = 0; i < zones.Count; i++)
		{
			double minX = System.Math.Min(zones[i][0].x, zones[i][1].x);
			double maxX = System.Math.Max(zones[i][0].x, zones[i][1].x);
			double minY = System.Math.Min(zones[i][0].y, zones[i][1].y);
			double maxY = System.Math.Max(zones[i][0].y, zones[i][1].y);
			tx.DrawFilledRectangle(new Rect((float)minX, (float)(h - maxY), (float)(maxX - minX), (float)(maxY - minY)), color);
		}
		tx.Apply();
		sprite = Sprite.Create(tx, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 100);
		return sprite;
	}
}
