/*
 * Cuts the text to Config.MAX_NICK_LENGTH, then removes any character that is not a letter, digit
 * or whitespace. The base ASCII filter is not applied, so non-ASCII letters remain.
 */
using UnityEngine;

public class RoomValidator : TextValidator
{
	public int maxDisplaySize;
    public override string ValidateInput(string inputText)
	{
		if(inputText.Length > Config.MAX_NICK_LENGTH)
		{
			inputText = inputText.Substring(0, Config.MAX_NICK_LENGTH);
		}

		for(int i = 0; i < inputText.Length; ++i)
		{
			if(!char.IsLetterOrDigit(inputText[i]) && !char.IsWhiteSpace(inputText[i]))
			{
				// The post-decrement rechecks this index, because the next character shifts into
				// it.
				inputText = inputText.Remove(i--, 1);
			}
		}
		return inputText;
	}
}
