/// <summary>
/// Answer of GameLoader.UseItem: State tells whether the item was taken out of the storage;
/// ID and Count name a prize item given for the use (ID 0 when there is none).
/// </summary>
public struct UseItemResult
{
    public bool State;
    public int ID;
    public int Count;
}
