using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapNameComparer : IComparer<GameElement>
{
    public int Compare(GameElement x, GameElement y)
    {
        // Culture-sensitive string ordering by map name; a null MapName on x throws.
        return x.MapName.CompareTo(y.MapName);
    }
}
