/// <summary>
/// Orientation.
/// </summary>
public enum Orientation
{
    /// <summary>
    /// Vertical orientation.
    /// </summary>
    Vertical,

    /// <summary>
    /// Horizontal orientation.
    /// </summary>
    Horizontal
}
