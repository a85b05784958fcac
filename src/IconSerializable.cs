using System;
using UnityEngine;

// An icon as a game state carries it: which icon, where on the map, and whether it is deleted.
[Serializable]
public class IconSerializable
{
	public int iconId;
	public Vector3 position;
	public bool isDeleted;

	public IconSerializable()
	{
	}

	public IconSerializable(EditObject icon)
	{
		iconId = icon.GetComponent<Animation2D>().CurrentEvent;
		position = icon.Position;
		isDeleted = icon.IsDeleted;
	}
}
