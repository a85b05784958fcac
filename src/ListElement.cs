/*
 * List entry whose Name and Color read and write the text and color of its SpriteText.
 */
using UnityEngine;

public class ListElement : MonoBehaviour {
	public SpriteText nameMesh;

	public string Name
	{
		get
		{ return nameMesh.Text; }
		set
		{ nameMesh.Text = value; }
	}

	public Color Color
	{
		get
		{ return nameMesh.Color; }
		set
		{ nameMesh.Color = value; }
	}
}
