/*
 * Serializable ToolData that carries a list of TextSerializable texts.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TextData : ToolData
{
	public List<TextSerializable> texts;
}
