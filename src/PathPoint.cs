/// <summary>
/// One point of the travel path. Priority is the point's index along the path, so a unit heading
/// for a later point is farther along.
/// </summary>
public class PathPoint
{
	public Point Pos;
	public int Priority;

	public PathPoint(Point pos, int priority)
	{
		Pos = pos;
		Priority = priority;
	}
}
