/*
 * Wraps a metadata dictionary whose Vx entry holds text either as a PDF string or as a stream.
 * Reading accepts both forms and returns null when the entry is neither. Writing always goes into
 * a stream, and a new stream with maximum filtering is created while the entry still holds a
 * string. Instances come only through Load, and CreateDefault starts a new dictionary with a
 * string entry.
 */
using System;
using System.IO;

internal sealed class TextResource : FieldProvider
{
	private TextResource(PdfDictionary dictionary) : base(dictionary)
	{
	}

	public override ElementKind3 Kind
	{
		get
		{
			return ElementKind3.Metadata;
		}
	}

	public string GetText()
	{
		PdfObject value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), Na.Vx, true, new ObjectKind[] { ObjectKind.String, ObjectKind.Stream });
		PdfString text = value as PdfString;
		if (text != null)
		{
			return text.ToString();
		}

		XmlBinaryContent content = value as XmlBinaryContent;
		if (content == null)
		{
			return null;
		}

		// The whole stream is read into a buffer sized to its length before decoding.
		using (Stream stream = content.Open(OpenAccess.Read, OpenShare.None))
		{
			byte[] data = new byte[stream.Length];
			int total = 0;
			int read;
			while (total < data.Length && (read = stream.Read(data, total, data.Length - total)) > 0)
			{
				total += read;
			}
			return PdfString.DecodeBytes(data);
		}
	}

	public void SetText(string value)
	{
		// Null text and empty text are both rejected with the same exception.
		if (string.IsNullOrEmpty(value))
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508155046));
		}

		PdfObject existing = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), Na.Vx, true, new ObjectKind[] { ObjectKind.String, ObjectKind.Stream });
		XmlBinaryContent content = existing as XmlBinaryContent;
		// A string entry or a missing entry is replaced by a new stream the first time text is
		// written.
		if (content == null)
		{
			content = XmlBinaryContent.CreateEmpty();
			content.Filters().Z(FilterLevel.Maximum);
			NodeExtensions.ToKa(this)[Na.Vx] = content.CopyWithFlag(true);
		}

		using (Stream stream = content.Open(OpenAccess.Write, OpenShare.None))
		{
			byte[] bytes = ObjectResolver.Z((IHasher)ColorFactory.t(), value);
			stream.Write(bytes, 0, bytes.Length);
		}
	}

	internal static TextResource Load(PdfDictionary dictionary)
	{
		return NodeExtensions.GetOrCreate<TextResource>(dictionary, () => new TextResource(dictionary));
	}

	internal static TextResource CreateDefault()
	{
		// A resource built here starts with a string-typed Vx, so its first SetText switches the
		// entry to a stream.
		PdfDictionary dictionary = PdfDictionary.kbu();
		dictionary[Na.GS] = Na.sx;
		dictionary[Na.Vx] = PdfString.EmptyString;
		return TextResource.Load(dictionary);
	}
}
