/// <summary>
/// App version.
/// </summary>
public enum AppVersion
{
    /// <summary>
    /// The full version.
    /// </summary>
    Full, 

    /// <summary>
    /// The lite version.
    /// </summary>
    Lite
}
