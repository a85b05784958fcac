using System;
using UnityEngine;

/// <summary>
/// Delegate for void int vector function.
/// </summary>
public delegate void VoidIntVectorDelegate(int id, Vector3 position);
