using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The lobby's rooms as the server last listed them: room name -> its parameters, by name.
/// </summary>
public class Lobby
{
    public Dictionary<string, RoomParameters> roomlist = new Dictionary<string, RoomParameters>();

    public Lobby(Hashtable RoomList)
    {
        List<string> names = new List<string>();
        foreach (object name in RoomList.Keys)
        {
            names.Add((string)name);
        }
        names.Sort();
        foreach (string name in names)
        {
            roomlist.Add(name, new RoomParameters((Hashtable)RoomList[name]));
        }
    }
}
