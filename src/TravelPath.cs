using System.Collections.Generic;

/// <summary>
/// The road of a level: points in walking order of the enemies, from the entry to the exit.
/// </summary>
public class TravelPath
{
	private List<PathPoint> points;

	public TravelPath()
	{
		points = new List<PathPoint>();
	}

	/// <summary>
	/// Appends the next point; its priority is its index.
	/// </summary>
	public void Add(Point p)
	{
		points.Add(new PathPoint(p, points.Count));
	}

	/// <summary>
	/// Number of points.
	/// </summary>
	public int Count
	{
		get { return points.Count; }
	}

	/// <summary>
	/// The point at an index, 0 being the entry.
	/// </summary>
	public PathPoint Get(int index)
	{
		return points[index];
	}

	/// <summary>
	/// The point reached after walking the given distance from the entry, clamped to the path.
	/// </summary>
	public Point PointAt(double distance)
	{
		if (points.Count == 0)
			return new Point();
		Point from = points[0].Pos;
		for (int i = 1; i < points.Count; i++)
		{
			Point to = points[i].Pos;
			double len = MyMath.distPoints(from.x, from.y, to.x, to.y);
			if (distance <= len)
			{
				if (len == 0)
					return new Point(to.x, to.y);
				return MyMath.movePointInLine(from, to, distance);
			}
			distance -= len;
			from = to;
		}
		return new Point(from.x, from.y);
	}
}
