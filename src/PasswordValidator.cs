/*
 * Applies the base printable-ASCII filter, then cuts the text to Config.MAX_PASSWORD_LENGTH
 * characters.
 */
using UnityEngine;

public class PasswordValidator : TextValidator
{
	public override string ValidateInput(string inputText)
	{
		inputText = base.ValidateInput(inputText);

		if(inputText.Length > Config.MAX_PASSWORD_LENGTH)
		{
			inputText = inputText.Substring(0, Config.MAX_PASSWORD_LENGTH);
		}

		return inputText;
	}
}
