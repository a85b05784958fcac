using System;

/// <summary>
/// Delegate void bool.
/// </summary>
public delegate void VoidBoolDelegate(bool state);
