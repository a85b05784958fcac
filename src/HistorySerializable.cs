using System;
using System.Collections.Generic;

// A player's history as a game state carries it: the tool index of each action and the current index.
[Serializable]
public class HistorySerializable
{
	public List<int> actions;
	public int index;
}
