/// <summary>
/// Tells Play when the world can be run and drawn.
/// </summary>
public class DrawManager
{
	private World world;

	public DrawManager(World world)
	{
		this.world = world;
	}

	/// <summary>
	/// True once the world has its level.
	/// </summary>
	public bool Ready()
	{
		return world != null && world.HasLevel();
	}
}
