/// <summary>
/// Result of a finished or aborted level as GameLoader.LevelEnd returns it to the battle screen.
/// </summary>
public class LevelEndData
{
    /// <summary>The best star count of the level after this run.</summary>
    public int bestStars;
    /// <summary>Stars of this run: 0 for a loss.</summary>
    public int stars;
    /// <summary>Rate points of this run: 0 for a loss, positive for a win.</summary>
    public int rate;
    public int ruby;
    public int gold;
    public int exp;
    /// <summary>Prize item added to the storage; ItemID 0 when there is none.</summary>
    public UserItem priceItem;
    /// <summary>True when the experience of this run raised the player's level.</summary>
    public bool isLVLup;
}
