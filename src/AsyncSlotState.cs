/// <summary>
/// Implicit values follow declaration order: Disabled is 0, Empty 1, Player 2.
/// </summary>
public enum AsyncSlotState
{
    /// <summary>
    /// player slot disabled
    /// </summary>
    Disabled,
    /// <summary>
    /// slot not assigned.
    /// </summary>
    Empty,
    /// <summary>
    /// slot with player
    /// </summary>
    Player
}
