/*
 * Adds to ToolData the list of icons a game state carries for this tool.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class IconData : ToolData
{
	public List<IconSerializable> icons;
}
