using UnityEngine;

// A category or a game of the map lists: the name shown and its colour.
public class Category
{
	public string name;
	public Color color;

	public Category(string name, Color color)
	{
		this.name = name;
		this.color = color;
	}
}
