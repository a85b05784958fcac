/*
 * Accepts only text that parses to a port from 1 to 65535 and remembers it. Any other input
 * returns the last accepted value as text, or empty if none was accepted; for example, "70000"
 * after "8080" yields "8080".
 */
using System;

public class PortValidator : TextValidator
{
	private int lastVal = -1;
	public override string ValidateInput(string inputText)
    {
		int value;
		if(Int32.TryParse(inputText, out value))
		{
			if(value > 0 && value <= UInt16.MaxValue)
			{
				lastVal = value;
				return inputText;
			}
			else
			{
				return lastVal != -1 ? lastVal.ToString() : string.Empty;
			}
		}
		else
		{
			// Empty input always clears the field, even after a value was accepted.
			if(lastVal != -1 && !string.IsNullOrEmpty(inputText))
			{
				return lastVal.ToString();
			}
			else
			{
				return string.Empty;
			}
		}
	}
}
