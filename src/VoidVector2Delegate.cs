using System;
using UnityEngine;

/// <summary>
/// Delegate for void vector function.
/// </summary>
public delegate void VoidVector2Delegate(Vector2 position);
