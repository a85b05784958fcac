/*
 * Strips every character outside printable ASCII, from space (32) to tilde (126), so control
 * characters such as newlines are removed too; subclasses add their own limits on top of this.
 */
using UnityEngine;

public class TextValidator : MonoBehaviour
{
	private int ASCII_min = 32;
	private int ASCII_max = 126;

	public virtual string ValidateInput(string inputText)
	{
		inputText = LimitASCII(inputText);
		return inputText;
	}
	public virtual string ValidateInput(string displayText, ref string valueText)
	{
		// Stores the filtered text in valueText and returns that same string.
		valueText = ValidateInput(displayText);
		return valueText;
	}

	string LimitASCII(string text)
	{
		for(int i = 0; i < text.Length; ++i)
		{
			int ascii = text[i];
			if(ascii < ASCII_min || ascii > ASCII_max)
			{
				// i-- makes the loop test the character that moves into the removed slot, e.g.
				// "a\tb" becomes "ab".
				text = text.Remove(i--, 1);
			}
		}
		return text;
	}
}
