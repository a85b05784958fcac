using System.Collections.Generic;
using UnityEngine;

// Keeps the tool buttons so that turning one on turns the others off.
public class ToolButtonManager : MonoBehaviour
{
	private static ToolButtonManager instance;
	private List<ToolButton> buttons = new List<ToolButton>();

	public static ToolButtonManager Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(ToolButtonManager)) as ToolButtonManager;
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public void RegisterClient(ToolButton button)
	{
		if (!buttons.Contains(button)) {
			buttons.Add(button);
		}
	}

	public void RemoveClient(ToolButton button)
	{
		buttons.Remove(button);
	}

	// Resets every button but the given one (all of them for null).
	public void ResetOtherButtons(ToolButton button)
	{
		foreach (ToolButton other in buttons.ToArray()) {
			if (other != button && other != null) {
				other.Reset();
			}
		}
	}
}
