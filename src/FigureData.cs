/*
 * A tool's serializable data: its figures as FigureLineSerializable entries.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class FigureData : ToolData
{
	public List<FigureLineSerializable> figures;
}
