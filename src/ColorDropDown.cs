/*
 * Offers three fixed colours in a drop-down. It restores the index saved in PlayerPrefs under the
 * enum name of prefName, then saves each new pick and raises StateChanged with the chosen colour.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ColorDropDown : MonoBehaviour {

	public PrefNamesInt prefName;
	public DropDown dropDown;
	
	public Color currentColor;
	
	private Color[] colors = {new Color(1, 1, 1, 1), new Color(0.75f, 0.78f, 0.2f, 1), new Color(0f, 0f, 0f, 1)};
	private string[] names = {"White", "Green", "Black"};
	
	private List<SpriteText> children = new List<SpriteText>();

	void Start () {

		foreach (SpriteText text in GetComponentsInChildren<SpriteText>()) {
			children.Add(text);
		}
		
		// Needs at least three SpriteText children, taken in hierarchy order. The i-th child gets
		// the i-th name, so colors and names must keep the same length and order.
		for (int i = 0; i < colors.Length; i++) {
			children[i].Text = names[i];
			dropDown.AddElement(children[i].gameObject);
		}
		
		// A missing key reads as 0, which gives White. A stored index above 2 would throw here.
		currentColor = colors[PlayerPrefs.GetInt(prefName.ToString())];
		dropDown.ChangeSelected(PlayerPrefs.GetInt(prefName.ToString()));		
		
		dropDown.SelectionChanged += HandleDropDownSelectionChanged;
	}
	
	void HandleDropDownSelectionChanged (int selected) {

		if (!String.IsNullOrEmpty(prefName.ToString())) {
			PlayerPrefs.SetInt(prefName.ToString(), selected);
			currentColor = colors[selected];
			OnStateChanged(currentColor);
		}
	}	

	public event Action<Color> StateChanged;
	
	public void OnStateChanged (Color state) {
		if (StateChanged != null) {
			StateChanged(state);
		}	
	}	
}
