using System;
using UnityEngine;

/// <summary>
/// Delegate for void vector function.
/// </summary>
public delegate void VoidVectorDelegate(Vector3 position);
