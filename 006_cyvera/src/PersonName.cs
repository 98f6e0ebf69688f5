/*
 * Wraps a PDF dictionary as an object with given and family name entries, both stored as PDF
 * names. Instances come from FromDictionary, which hands a factory to NodeExtensions.GetOrCreate.
 * CreateDefault first builds a new dictionary and types it as a person.
 */
using System;

internal sealed partial class PersonName : ObjectBase
{
	private PersonName(PdfDictionary dictionary)
	{
		this.dictionary = dictionary;
	}

	internal override ObjectOwner Owner()
	{
		return dictionary;
	}

	public string GivenName()
	{
		// Yields null when the entry is missing or is not a name.
		PdfName name = DictionaryAccess.Get(dictionary, PdfName.Subtype, true, ObjectKind.Name) as PdfName;
		if (name == null)
		{
			return null;
		}
		return name.GetText();
	}

	public void SetGivenName(string value)
	{
		// The given name is required, so null or empty throws. An empty family name instead
		// removes its entry.
		if (string.IsNullOrEmpty(value))
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508451310));
		}
		dictionary[PdfName.Subtype] = PdfName.FromText(value);
	}

	public string FamilyName()
	{
		PdfName name = DictionaryAccess.Get(dictionary, PdfName.Family, true, ObjectKind.Name) as PdfName;
		if (name == null)
		{
			return null;
		}
		return name.GetText();
	}

	public void SetFamilyName(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			dictionary.Remove(PdfName.Family);
		}
		else
		{
			dictionary[PdfName.Family] = PdfName.FromText(value);
		}
	}

	public override string ToString()
	{
		// A missing part is a null string, and C# concatenation treats it as empty.
		return GivenName() + ResourceStringDecoder.GetString(508186923) + FamilyName();
	}

	internal static PersonName FromDictionary(PdfDictionary dictionary)
	{
		return NodeExtensions.GetOrCreate<PersonName>(dictionary, () => new PersonName(dictionary));
	}

	internal static PersonName CreateDefault()
	{
		PdfDictionary dictionary = PdfDictionary.Create();
		dictionary[PdfName.Type] = PdfName.Person;
		return FromDictionary(dictionary);
	}
}
