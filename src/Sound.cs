/// <summary>
/// Sound kind.
/// </summary>
public enum Sound
{
    /// <summary>
    /// Explicit values keep each sound kind's integer fixed when reordered.
    /// </summary>
    Default = 0,
    Notification = 1,
    MainMenu = 2
}
