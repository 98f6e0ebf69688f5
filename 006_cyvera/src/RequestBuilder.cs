/*
 * Collects form values into one FormFieldMap, addressed by a path taken from each FormSpec, and
 * writes the whole map out as text. Each write walks the parts that FormPart.Z yields from
 * spec.jik(). It feeds every part the node returned by the part before it, starting at the root
 * map.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class RequestBuilder : IStreamWritable, IWriter
{
	private readonly FormFieldMap fields;

	public RequestBuilder()
	{
		fields = new FormFieldMap();
	}

	public void WriteText(FormSpec spec, string text)
	{
		FormValue value = CreateValue(spec.u(), text);
		IEnumerable<FormPart> enumerable = FormPart.Z(spec.jik());
		FormField2 current = fields;
		foreach (FormPart item in enumerable)
		{
			current = item.Z(current, value, false);
		}
	}

	public void WriteElement(FormSpec spec, string name, string type, AttachmentSource source)
	{
		FormField2 current = fields;
		byte[] array = null;
		// A missing source, stream or u gives an empty stream, so the stored content becomes an
		// empty base64 string rather than a failure.
		Stream stream = (((source != null) ? ((Attachment)source).oPFgZ() : null) == null || ((Attachment)source).u == null) ? Stream.Null : ((Attachment)source).oPFgZ();
		MemoryStream memoryStream = new MemoryStream();
		stream.CopyTo(memoryStream);
		array = memoryStream.ToArray();
		IEnumerable<FormPart> enumerable = FormPart.Z(spec.jik());
		FormFieldMap obj = new FormFieldMap
		{
			[CharsetKeywords.x] = new FormValue(type),
			[CharsetKeywords.Z] = new FormValue(name),
			[CharsetKeywords.oh] = new FormValue(Convert.ToBase64String(array))
		};
		foreach (FormPart item in enumerable)
		{
			current = item.Z(current, obj, true);
		}
	}

	public void WriteTo(StreamWriter writer)
	{
		string value = fields.ToString();
		writer.Write(value);
	}

	private static FormValue CreateValue(string kind, string text)
	{
		// Text becomes a converted value when kind matches either ValueKinds entry; otherwise it
		// is stored exactly as given.
		if (IntConverter.Z(kind, ValueKinds.x))
		{
			return new FormValue(IntConverter.Z(text, Defaults3.u));
		}
		if (IntConverter.Z(kind, ValueKinds.O))
		{
			return new FormValue(IntConverter.Z(text, 0.0));
		}
		return new FormValue(text);
	}
}
