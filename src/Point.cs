/// <summary>
/// A point in map pixels: x to the right, y down, origin at the top left of the map image.
/// </summary>
public class Point
{
	public double x;
	public double y;

	public Point()
	{
	}

	public Point(double x, double y)
	{
		this.x = x;
		this.y = y;
	}
}
