using System.Collections.Generic;
using UnityEngine;

// The undo and redo buttons of the tools submenu: ClearLayerButton has them restyled after a clear.
public class HistoryPanel : MonoBehaviour
{
	public Submenu toolsSubmenu;

	private static HistoryPanel instance;
	private List<HistoryButton> buttons = new List<HistoryButton>();

	public static HistoryPanel Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(HistoryPanel)) as HistoryPanel;
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public void RegisterButton(HistoryButton button)
	{
		if (!buttons.Contains(button)) {
			buttons.Add(button);
		}
	}

	public void UpdateButtons()
	{
		foreach (HistoryButton button in buttons) {
			button.UpdateButtonStyle();
		}
	}
}
