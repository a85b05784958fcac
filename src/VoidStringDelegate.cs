using System;

/// <summary>
/// Delegate for void string function.
/// </summary>
public delegate void VoidStringDelegate(string text);
