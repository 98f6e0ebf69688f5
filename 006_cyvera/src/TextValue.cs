/*
 * Wraps one string for use as a text item and a name. GetValue and GetLabel both return that
 * string, and equality is delegated to IntConverter.AreEqual.
 */
using System;

internal struct TextValue : IEquatable<TextValue>, ITextItem, INamed
{
	public TextValue(string value)
	{
		this.value = value;
	}

	public string GetValue()
	{
		return this.value;
	}

	public string GetLabel()
	{
		return this.value;
	}

	public bool Equals(TextValue other)
	{
		return IntConverter.AreEqual(this.GetValue(), other.GetValue());
	}

	public override bool Equals(object obj)
	{
		TextValue textValue;
		if (obj is TextValue)
		{
			textValue = (TextValue)obj;
		}
		else
		{
			return false;
		}
		TextValue textValue2 = textValue;
		return this.Equals(textValue2);
	}

	/// <summary>
	/// The hash comes from the string itself, so a default TextValue, or one built from null,
	/// throws a NullReferenceException here.
	/// </summary>
	public override int GetHashCode()
	{
		return this.value.GetHashCode();
	}

	private readonly string value;
}
