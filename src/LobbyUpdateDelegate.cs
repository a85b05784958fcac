using System;
using UnityEngine;

/// <summary>
/// Delegate lobby update.
/// </summary>
public delegate void LobbyUpdateDelegate();
