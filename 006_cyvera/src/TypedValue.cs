/*
 * Wraps a PDF dictionary as a typed value with a kind stored as a name under Subtype, required
 * text, an optional number and two boolean flags. Kind maps known names to enum values and
 * anything else to Unknown. Create builds a new dictionary, sets the text and then the kind.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed partial class TypedValue : ObjectBase
{
	private TypedValue(PdfDictionary dictionary)
	{
		this.dictionary = dictionary;
	}

	internal override ObjectOwner Owner()
	{
		return dictionary;
	}

	public ValueKind Kind()
	{
		PdfObject value = DictionaryAccess.Get(dictionary, PdfName.Subtype, true, ObjectKind.Name);
		// Equals is called on the constant, so a missing entry just fails every test and falls
		// through to Unknown.
		if (((object)PdfName.General).Equals(value))
		{
			return ValueKind.General;
		}
		if (((object)PdfName.Emphasis).Equals(value))
		{
			return ValueKind.Emphasis;
		}
		if (((object)PdfName.Text).Equals(value))
		{
			return ValueKind.Text;
		}
		if (((object)PdfName.Entry).Equals(value))
		{
			return ValueKind.Entry;
		}
		if (((object)PdfName.Tag).Equals(value))
		{
			return ValueKind.Tag;
		}
		if (((object)PdfName.Quote).Equals(value))
		{
			return ValueKind.Quote;
		}
		if (((object)PdfName.Choice).Equals(value))
		{
			return ValueKind.Choice;
		}
		if (((object)PdfName.Code).Equals(value))
		{
			return ValueKind.Code;
		}
		if (((object)PdfName.Link).Equals(value))
		{
			return ValueKind.Link;
		}
		return ValueKind.Unknown;
	}

	private void SetKind(ValueKind kind)
	{
		switch (kind)
		{
		case ValueKind.Emphasis:
			dictionary[PdfName.Subtype] = PdfName.Emphasis;
			break;
		case ValueKind.Text:
			dictionary[PdfName.Subtype] = PdfName.Text;
			break;
		case ValueKind.Entry:
			dictionary[PdfName.Subtype] = PdfName.Entry;
			break;
		case ValueKind.Tag:
			dictionary[PdfName.Subtype] = PdfName.Tag;
			break;
		case ValueKind.Quote:
			dictionary[PdfName.Subtype] = PdfName.Quote;
			break;
		case ValueKind.Choice:
			dictionary[PdfName.Subtype] = PdfName.Choice;
			break;
		case ValueKind.Code:
			dictionary[PdfName.Subtype] = PdfName.Code;
			break;
		case ValueKind.Link:
			dictionary[PdfName.Subtype] = PdfName.Link;
			break;
		default:
			// General has no case of its own, so General, Unknown and any other value are all
			// written as General.
			dictionary[PdfName.Subtype] = PdfName.General;
			break;
		}
	}

	public bool IsFlagged()
	{
		// An absent entry counts as false, so only a present non-false value sets the flag.
		return !DictionaryAccess.GetOrDefault<BooleanObject>(dictionary, PdfName.Flag, BooleanObject.False()).IsFalse();
	}

	public void SetFlagged(bool value)
	{
		// False removes the key instead of storing false, because absent and false read alike.
		if (value)
		{
			dictionary[PdfName.Flag] = BooleanObject.True();
		}
		else
		{
			dictionary.Remove(PdfName.Flag);
		}
	}

	public string Text()
	{
		PdfString text = DictionaryAccess.Get(dictionary, PdfName.Text, true, ObjectKind.String) as PdfString;
		if (text == null)
		{
			return null;
		}
		return text.ToString();
	}

	public void SetText(string value)
	{
		// Null or empty text throws, so Create fails on empty text before a kind is set.
		if (string.IsNullOrEmpty(value))
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508449563));
		}
		dictionary[PdfName.Text] = PdfString.FromText(value);
	}

	public int? Number()
	{
		PdfNumber number = DictionaryAccess.Get(dictionary, PdfName.Number, true, ObjectKind.Number) as PdfNumber;
		if (number == null)
		{
			return null;
		}
		// A stored entry that is not a number yields null through the as cast.
		return number.IntValue();
	}

	public void SetNumber(int? value)
	{
		if (value.HasValue)
		{
			dictionary[PdfName.Number] = PdfNumber.FromInt(value.Value);
		}
		else
		{
			dictionary.Remove(PdfName.Number);
		}
	}

	public bool IsHidden()
	{
		// The default here is true, the opposite of IsFlagged: an absent entry reads as hidden,
		// and only an explicit false makes the value visible.
		return !DictionaryAccess.GetOrDefault<BooleanObject>(dictionary, PdfName.Hidden, BooleanObject.True()).IsFalse();
	}

	public void SetHidden(bool value)
	{
		if (value)
		{
			// Hiding removes the entry and relies on that true default; showing writes an explicit
			// false.
			dictionary.Remove(PdfName.Hidden);
		}
		else
		{
			dictionary[PdfName.Hidden] = BooleanObject.False();
		}
	}

	public override string ToString()
	{
		return Text();
	}

	internal static TypedValue FromStore(PdfDictionary dictionary)
	{
		return NodeExtensions.GetOrCreate<TypedValue>(dictionary, () => new TypedValue(dictionary));
	}

	internal static TypedValue Create(ValueKind kind, string text)
	{
		TypedValue value = FromStore(PdfDictionary.Create());
		// Text is set before the kind, so if SetText throws, the new dictionary is left with no
		// Subtype.
		value.SetText(text);
		value.SetKind(kind);
		return value;
	}
}
