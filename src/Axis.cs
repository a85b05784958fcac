/// <summary>
/// Possible axis of rotation
/// </summary>
public enum Axis
{
    /// <summary>
    /// Lowercase members whose integer values are 0, 1 and 2 in order.
    /// </summary>
    x,
    y,
    z
}
