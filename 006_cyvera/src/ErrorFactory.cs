/*
 * Builds the error raised for a bad entry in a PDF dictionary, keeping the dictionary and the key
 * alongside the offending value and the object kinds that were expected. The static factories
 * differ only in which resource message they pick, and CreateDefault, having no value, stores an
 * empty object instead.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

internal sealed class ErrorFactory : Expression, ISerializable
{
	private readonly PdfDictionary source;

	private readonly PdfName key;

	/// <summary>
	/// Private, so instances come only from the static factories below.
	/// </summary>
	private ErrorFactory(string message, PdfObject value, IEnumerable<ObjectKind> kinds, PdfDictionary source, PdfName key)
		: base(message, value, kinds)
	{
		this.source = source;
		this.key = key;
	}

	public PdfDictionary GetSource()
	{
		return source;
	}

	public PdfName GetKey()
	{
		return key;
	}

	/// <summary>
	/// Callers pick the factory that matches the failure; each factory passes the value and the
	/// expected kinds to the base unchanged.
	/// </summary>
	internal static ErrorFactory CreateWithValues(PdfDictionary source, PdfName key, PdfObject value, ObjectKind[] kinds)
	{
		return new ErrorFactory(ResourceStringDecoder.GetString(508141422), value, kinds, source, key);
	}

	internal static ErrorFactory CreateDefault(PdfDictionary source, PdfName key, ObjectKind[] kinds)
	{
		return new ErrorFactory(ResourceStringDecoder.GetString(508141402), PdfObject.CreateEmpty(), kinds, source, key);
	}

	internal static ErrorFactory CreateWithTags(PdfDictionary source, PdfName key, PdfObject value, ObjectKind[] kinds)
	{
		return new ErrorFactory(ResourceStringDecoder.GetString(508141373), value, kinds, source, key);
	}

	internal static ErrorFactory CreateWithRange(PdfDictionary source, PdfName key, PdfObject value, ObjectKind[] kinds)
	{
		return new ErrorFactory(ResourceStringDecoder.GetString(508141558), value, kinds, source, key);
	}

	internal static ErrorFactory CreateWithName(PdfDictionary source, PdfName key, PdfObject value, ObjectKind[] kinds)
	{
		return new ErrorFactory(ResourceStringDecoder.GetString(508141475), value, kinds, source, key);
	}
}
