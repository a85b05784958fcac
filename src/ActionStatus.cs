/// <summary>
/// Explicit numbers keep each status's integer value fixed even if members are reordered.
/// </summary>
public enum ActionStatus
{
    /// <summary>
    /// The pending action status.
    /// </summary>
    Pending = 0,

    /// <summary>
    /// The finished action status.
    /// </summary>
    Finished = 1,

    /// <summary>
    /// The error action status.
    /// </summary>
    Error = 2,

    /// <summary>
    /// The exists action status.
    /// </summary>
    Exists = 3
}
