using System;

/// <summary>
/// Delegate player droped.
/// </summary>
public delegate void PlayerDroped(string PlayerDisplayName);
