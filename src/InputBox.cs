/*
 * A text field button that, on touch-up, lets the user edit the text and then stores the result.
 * If the isEnabled delegate returns a message, that message is shown in a popup instead. In the
 * editor, a test string is validated and applied at once. On a device, the shared touch keyboard
 * opens, and a coroutine keeps the keyboard text validated until it closes. Confirmed text is
 * written to the text mesh, saved to PlayerPrefs under prefName unless that is empty, and raised
 * through TextChanged.
 */
using System.Collections;
using UnityEngine;

public class InputBox : Button
{
	/// <summary>
	/// A null return means the box may be used; any other string is the message shown to the user
	/// instead.
	/// </summary>
	public delegate string IsEnabled();
	public delegate void TextChangedHandler(string text);
	public Bubble bubble;
	public MeshRenderer boundsRenderer;
	public bool secure;
	public bool multiline;
	public PrefNames prefName;
	public IsEnabled isEnabled;
	public TouchScreenKeyboardType type;
	/// <summary>
	/// Static, so every InputBox shares one keyboard handle.
	/// </summary>
	public static TouchScreenKeyboard keyboard;
	public TextValidator validator;
	public SpriteText textMesh;
	public string textPlaceholder;
	public bool registerInManager = true;

	public ObserverCollider Collider
	{
		get
		{
			return collider;
		}
	}
	public string Text
	{
		get
		{
			return textMesh.text;
		}
	}

	public Bounds Bound
	{
		get
		{
			// Chooses the explicit renderer first, then a box of the bubble's size, then a
			// zero-size box at the position.
			if(boundsRenderer != null)
			{
				return boundsRenderer.bounds;
			}
			else if(bubble != null)
			{
				return new Bounds(transform.position, bubble.BorderedSize);
			}
			return new Bounds(transform.position, Vector3.zero);
		}
	}

    public event TextChangedHandler TextChanged;

	protected override void Awake()
    {
		base.Awake();
		if(textMesh == null)
		{
			textMesh = GetComponentInChildren<SpriteText>();
		}
		textMesh.password = secure;

		if(validator == null)
		{
			validator = GetComponent<TextValidator>();
		}
		UpdateValue();

		// may not Have a bubble
		if(bubble != null)
		{
			bubble.SetVisibility(true);
			bubble.transform.localPosition = Vector3.zero;
			bubble.BorderedSize = collider.ColliderSize;
		}

		if(registerInManager)
		{
			InputBoxManager.Instance.RegisterBox(this);
		}
	}

	public void Init()
	{
		// Runs the full Awake sequence again, including registration with the manager when
		// registerInManager is set.
		Awake();
	}

	public void ResetText()
	{
		textMesh.Text = string.Empty;
	}

	public void UpdateValue()
	{
		// GetString gives an empty string when the key is missing, so a saved value overwrites the
		// text only for a named pref.
		string prefValue = PlayerPrefs.GetString(prefName.ToString());
		if(prefName != PrefNames.empty)
		{
			textMesh.Text = prefValue;
		}
	}
    public void ResetValue()
    {
        textMesh.Text = string.Empty;
    }
    protected override void ColliderTouchUpHandler(ObserverTouch touch)
	{
        if(isEnabled != null && isEnabled() != null)
        {
			Popup.Instance.DisplayMessage(isEnabled());
			return;
        }

		base.ColliderTouchUpHandler(touch);

		if(Util.IsInEditor())
		{
			string inputTest = TestGUIStuff.inputTxt != null ? TestGUIStuff.inputTxt : "abcde";
			string tmpValidatedText;
			if(validator != null)
			{
				tmpValidatedText = validator.ValidateInput(inputTest);
			}
			else
			{
				tmpValidatedText = inputTest; 
			}
			textMesh.Text = tmpValidatedText;
			SavePref(textMesh.Text);
			OnTextChanged(textMesh.Text);
		}
		else
		{
			keyboard = TouchScreenKeyboard.Open(textMesh.Text, type, false, multiline, secure, false, textPlaceholder);
			StartCoroutine("HandleKeyboard");
		}
	}
	void SavePref(string value)
	{
		if(prefName != PrefNames.empty)
		{
			PlayerPrefs.SetString(prefName.ToString(), value);
		}
	}
	IEnumerator HandleKeyboard()
	{
		DragObserver.Instance.enabled = false;
		keyboard.text = Text;
		
		// Waits until the keyboard actually appears, because the edit loop below ends as soon as
		// the keyboard is not visible.
		while(keyboard.active && !TouchScreenKeyboard.visible)
		{
			yield return null;
		}
		string validatorBuffer = string.Empty;
		while(keyboard.active && TouchScreenKeyboard.visible)
		{
			if(validator != null)
			{
				validatorBuffer = validator.ValidateInput(keyboard.text);
				// The keyboard text is reassigned only when validation changed it.
				if(!validatorBuffer.Equals(keyboard.text))
				{
					keyboard.text = validatorBuffer;
				}
			}
			yield return null;
		}
		// Text is applied only when the user confirmed; on cancel the previous text stays.
		if(keyboard.done)
		{
			textMesh.Text = keyboard.text;
			SavePref(keyboard.text);
			OnTextChanged(keyboard.text);
		}
		keyboard.active = false;
		// Dragging stays disabled for the whole edit and is turned back on here.
		DragObserver.Instance.enabled = true;
	}

	void OnTextChanged(string txt)
	{
		if(TextChanged != null)
			TextChanged(txt);
	}
}
