/*
 * Applies the base printable-ASCII filter, then cuts the text to Config.MAX_MESSAGE_LENGTH
 * characters.
 */
using UnityEngine;

public class MessageValidator : TextValidator
{
	public override string ValidateInput(string inputText)
	{
		inputText = base.ValidateInput(inputText);

		if(inputText.Length > Config.MAX_MESSAGE_LENGTH)
		{
			inputText = inputText.Substring(0, Config.MAX_MESSAGE_LENGTH);
		}

		return inputText;
	}
}
