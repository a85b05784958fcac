/// <summary>
/// Tool type.
/// </summary>
public enum ToolType
{
    /// <summary>
    /// Drawing tool type.
    /// </summary>
    Drawing,

    /// <summary>
    /// Waypoint tool type.
    /// </summary>
    Waypoint,

    /// <summary>
    /// Figure tool type.
    /// </summary>
    Figure,

    /// <summary>
    /// Text tool type.
    /// </summary>
    Text,

    /// <summary>
    /// Icon placer tool type.
    /// </summary>
    Icon
}
