/// <summary>
/// State of a tower: None (sold or finished, the default), NoBuild (being placed), Wait (reloading
/// or without a target) and Fire (has just fired).
/// </summary>
public enum TowerState
{
	None,
	NoBuild,
	Wait,
	Fire
}
