/// <summary>
/// Lowercase members with implicit values: color is 0, ready is 1.
/// </summary>
public enum PlayerParameter {
    /// <summary>
    /// The player color
    /// </summary>
    color, 

    /// <summary>
    /// player ready state
    /// </summary>
    ready }
