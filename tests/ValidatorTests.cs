/*
 * Checks the text validators through the strings that ValidateInput returns. They keep printable
 * ASCII only, cut text at Config's length limits and keep letters, digits and spaces in room
 * names. A port that is not accepted gives back the last good one.
 */
using UnityEngine;
using Xunit;

// The engine stand-in is one shared scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ValidatorTests
{
	static T Make<T>() where T : TextValidator
	{
		return new GameObject("validator").AddComponent<T>();
	}

	[Fact]
	public void TextValidatorDropsCharactersOutsidePrintableAscii()
	{
		TextValidator v = Make<TextValidator>();
		Assert.Equal("abc", v.ValidateInput("ab\u00e9c"));
		Assert.Equal("a b~", v.ValidateInput("a b~"));
		string value = null;
		// The ref overload also writes the filtered text into value; the tab is dropped like any
		// other non-printable character.
		Assert.Equal("xy", v.ValidateInput("x\ty", ref value));
		Assert.Equal("xy", value);
	}

	[Fact]
	public void LengthValidatorsCutAtTheirLimits()
	{
		string longText = new string('a', 200);
		Assert.Equal(Config.MAX_NICK_LENGTH, Make<NickValidator>().ValidateInput(longText).Length);
		Assert.Equal(Config.MAX_PASSWORD_LENGTH, Make<PasswordValidator>().ValidateInput(longText).Length);
		Assert.Equal(Config.MAX_MESSAGE_LENGTH, Make<MessageValidator>().ValidateInput(longText).Length);
		Assert.Equal("nick", Make<NickValidator>().ValidateInput("ni\u00e7ck"));
	}

	[Fact]
	public void RoomValidatorKeepsLettersDigitsAndSpaces()
	{
		RoomValidator v = Make<RoomValidator>();
		Assert.Equal("my room 1", v.ValidateInput("my room! 1"));
		Assert.Equal(Config.MAX_NICK_LENGTH, v.ValidateInput(new string('r', 40)).Length);
	}

	[Fact]
	public void PortValidatorKeepsTheLastGoodPort()
	{
		PortValidator v = Make<PortValidator>();
		// With no good port yet, bad input gives empty. After 5055, an out-of-range or non-numeric
		// input returns 5055 again, while empty input stays empty.
		Assert.Equal("", v.ValidateInput("x"));
		Assert.Equal("5055", v.ValidateInput("5055"));
		Assert.Equal("5055", v.ValidateInput("70000"));
		Assert.Equal("5055", v.ValidateInput("50a"));
		Assert.Equal("", v.ValidateInput(""));
		Assert.Equal("1", v.ValidateInput("1"));
	}
}
