using System;
using UnityEngine;

// A text as a game state carries it: its words, where on the map, and whether it is deleted.
[Serializable]
public class TextSerializable
{
	public string text;
	public Vector3 position;
	public bool isDeleted;

	public TextSerializable()
	{
	}

	public TextSerializable(EditObject textObject)
	{
		text = textObject.GetComponentsInChildren<SpriteText>(true)[0].Text;
		position = textObject.Position;
		isDeleted = textObject.IsDeleted;
	}
}
