/// <summary>
/// Screen edges.
/// </summary>
public enum ScreenEdge
{
    /// <summary>
    /// The top.
    /// </summary>
    Top,
    /// <summary>
    /// The right.
    /// </summary>
    Right,
    /// <summary>
    /// The bottom.
    /// </summary>
    Bottom,
    /// <summary>
    /// The left.
    /// </summary>
    Left
}
