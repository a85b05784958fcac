using System;
/// <summary>
/// changed state
/// </summary>
public delegate void DelegateMenuMessage();
/// <summary>
/// Delegate changed state.
/// </summary>
public delegate void DelegateNetworkState();
