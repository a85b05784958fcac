using System;

/// <summary>
/// Delegate for a void method with one int parameter.
/// </summary>
public delegate void VoidIntDelegate(int val);
