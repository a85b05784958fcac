/// <summary>
/// Delegate post delay action handler.
/// </summary>
public delegate void PostDelayActionHandler();
