using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Orders game elements by their displayed room name, using the culture-sensitive string.CompareTo.
/// </summary>
public class RoomNameComparer : IComparer<GameElement>
{
    public int Compare(GameElement x, GameElement y)
    {
        return x.RoomName.CompareTo(y.RoomName);
    }
}
