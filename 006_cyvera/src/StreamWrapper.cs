/*
 * Wraps a PDF dictionary whose Settings entry refers to an ExtGStateKey's dictionary. The
 * dictionary is either new or looked up through Create. The public constructor checks both
 * arguments, attaches the new dictionary's content stream to the document, sets Kind to 2 and
 * stores the key. GetContext reads Settings back as a dictionary or stream, and CreateHandler
 * reports the Stream kind.
 */
using System;

internal sealed class StreamWrapper : PageMarginsBase
{
	private StreamWrapper(PdfDictionary dictionary)
		: base(dictionary)
	{
	}

	public StreamWrapper(Document2 document, ExtGStateKey key)
		: this(PdfDictionary.CreateNew())
	{
		if (document == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508154233));
		}
		if (key == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508154180));
		}
		ContentStream.FromObject(this.Owner()).AttachTo(document);
		NodeExtensions.ToKa(this)[PdfName.Kind] = PdfNumber.FromInt(2);
		this.SetOptions(key);
	}

	public ExtGStateKey GetContext()
	{
		// When Settings holds an XmlBinaryContent, the key is rebuilt from its Owner; otherwise
		// the object is cast to PdfDictionary.
		PdfObject pdfObject = DictionaryAccess.GetTyped(NodeExtensions.ToKa(this), PdfName.Settings, new ObjectKind[]
		{
			ObjectKind.Dictionary,
			ObjectKind.Stream
		});
		XmlBinaryContent content = pdfObject as XmlBinaryContent;
		if (content != null)
		{
			return ExtGStateKey.Create(content.Owner());
		}
		return ExtGStateKey.Create((PdfDictionary)pdfObject);
	}

	public override HandlerKind CreateHandler()
	{
		return HandlerKind.Stream;
	}

	public void SetOptions(ExtGStateKey key)
	{
		if (key == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508154191));
		}
		PdfDictionary dictionary = NodeExtensions.ToKa(key);
		ChangeTracker tracker;
		// If the key's dictionary has a container, the container is stored instead. It is scoped
		// to this object's context and marked indirect.
		if (dictionary.GetContainer() != null)
		{
			tracker = dictionary.GetContainer();
		}
		else
		{
			tracker = dictionary;
		}
		ChangeTracker tracker2 = tracker;
		NodeExtensions.ToKa(this)[PdfName.Settings] = ScopeExtensions.ApplyScope(tracker2, ((OwnedObject)this).GetContext()).MarkIndirect(true);
	}

	/// <summary>
	/// Uses NodeExtensions.GetOrCreate with the private constructor as the factory. That
	/// constructor skips the argument checks and setup done by the public one.
	/// </summary>
	internal static StreamWrapper Create(PdfDictionary dictionary)
	{
		return NodeExtensions.GetOrCreate<StreamWrapper>(dictionary, () => new StreamWrapper(dictionary));
	}
}
