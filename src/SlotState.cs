/// <summary>
/// State of a player slot in a room.
/// </summary>
public enum SlotState
{
    disabled = 0,
    closed = 1,
    open = 2,
    /// <summary>
    /// AI levels take values 3 to 5, easiest first.
    /// </summary>
    AIEasy = 3,
    AIMedium = 4,
    AIHard = 5
}
