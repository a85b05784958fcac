using System;

/// <summary>
/// Delegate for a void method.
/// </summary>
public delegate void VoidDelegate();
