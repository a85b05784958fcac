/*
 * Orders game elements by their displayed host name, using the culture-sensitive string.CompareTo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class HostNameComparer : IComparer<GameElement>
{

    public int Compare(GameElement x, GameElement y)
    {
        return x.HostName.CompareTo(y.HostName);
    }

}
