using System;

/// <summary>
/// Void int string delegate.
/// </summary>
public delegate void VoidIntStringDelegate(int i, string text);
