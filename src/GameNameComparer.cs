/*
 * Orders game elements by their displayed game name, using string.CompareTo, which is
 * culture-sensitive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameNameComparer : IComparer<GameElement>
{
    public int Compare(GameElement x, GameElement y)
    {
        return x.GameName.CompareTo(y.GameName);
    }
}
