using System;
using UnityEngine;

// A message in front of everything, with up to three buttons under it. A button closes the popup and answers the caller.
// Its content (a background that takes every touch, the text and the buttons, each with a SpriteText label) is hidden while no message is up.
public class Popup : MonoBehaviour
{
	public delegate void QuestionCallback(bool answer, object param);

	private const string LITE_MESSAGE = "This is GamePlan Lite.\nUnlock GamePlan to use every feature.";

	private static Popup instance;

	public GameObject content;
	public SpriteText text;
	public ObserverCollider[] buttons;
	public float buttonSpacing = 12f;

	private Action[] actions = new Action[0];

	public static Popup Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(Popup)) as Popup;
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		foreach (ObserverCollider button in buttons) {
			button.TouchUp += HandleButtonTouchUp;
		}
		content.SetActiveRecursively(false);
	}

	public void DisplayMessage(string message)
	{
		Show(message, new string[] { "OK" }, new Action[] { null });
	}

	public void DisplayState(string message)
	{
		Show(message, new string[0], new Action[0]);
	}

	public void DisplayStateCancel(string message, Action cancel)
	{
		Show(message, new string[] { "Cancel" }, new Action[] { cancel });
	}

	public void DisplayQuestion(string message, QuestionCallback callback)
	{
		Show(message, new string[] { "Yes", "No" }, new Action[] { () => callback(true, null), () => callback(false, null) });
	}

	public void DisplayLite(Action buy, Action restore)
	{
		Show(LITE_MESSAGE, new string[] { "Buy", "Restore", "Close" }, new Action[] { buy, restore, null });
	}

	// A message with no button: nothing closes it.
	public void DisplayLock(string message)
	{
		DisplayState(message);
	}

	public void Hide()
	{
		content.SetActiveRecursively(false);
	}

	void Show(string message, string[] labels, Action[] actions)
	{
		this.actions = actions;
		content.SetActiveRecursively(true);
		text.Text = message;
		for (int i = 0; i < buttons.Length; i++) {
			bool used = i < labels.Length;
			buttons[i].gameObject.SetActiveRecursively(used);
			if (used) {
				buttons[i].GetComponentInChildren<SpriteText>().Text = labels[i];
				Vector3 position = buttons[i].transform.localPosition;
				position.x = (i - (labels.Length - 1) / 2f) * buttonSpacing;
				buttons[i].transform.localPosition = position;
			}
		}
	}

	void HandleButtonTouchUp(ObserverTouch touch)
	{
		int i = Array.IndexOf(buttons, touch.TouchCollider);
		Hide();
		if (i >= 0 && i < actions.Length && actions[i] != null) {
			actions[i]();
		}
	}
}
