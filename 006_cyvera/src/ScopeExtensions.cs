/*
 * Rebinds PDF objects to a target document. Objects that are not trackers pass through unchanged.
 * A tracker with no document is claimed in place, while one owned by another document is
 * transformed with a ScopeResolver and the result is claimed. Per content stream, the resolver
 * keeps a map from document to copy, so each stream is copied at most once per document.
 */
using System.Collections.Generic;

internal static class ScopeExtensions
{
	internal static PdfObject ApplyScope(this PdfObject value, Document2 document)
	{
		ChangeTracker tracker = value as ChangeTracker;
		if (tracker == null)
		{
			return value;
		}
		return tracker.ApplyScope(document);
	}

	internal static ChangeTracker ApplyScope(this ChangeTracker tracker, Document2 document)
	{
		// A tracker already owned by the same document is returned unchanged.
		Document2 current = tracker.Document();
		if (current == null)
		{
			tracker.SetDocument(document);
		}
		else if (current != document)
		{
			ScopeResolver resolver = new ScopeResolver(document);
			tracker = tracker.Transform(resolver.Resolve);
			tracker.SetDocument(document);
		}
		return tracker;
	}

	internal static ColorEntry ApplyScope(this ColorEntry entry, Document2 document)
	{
		// Values and margins are rescoped only when they are backed by an owner object; otherwise
		// the existing ones are reused.
		NumericValue values = ((ObjectBase)entry.Values()).Owner() != null ? NumericValue.FromNode((PdfArray)(object)((ChangeTracker)((ObjectBase)entry.Values()).Owner()).ApplyScope(document)) : entry.Values();
		PageMarginsBase margins = entry.Margins() != null && ((ObjectBase)entry.Margins()).Owner() != null ? PageMarginsBase.Create((PdfDictionary)(object)((ChangeTracker)((ObjectBase)entry.Margins()).Owner()).ApplyScope(document)) : entry.Margins();
		return new ColorEntry(values, margins, entry.Label());
	}

	private readonly struct ScopeResolver
	{
		private readonly Document2 document;

		public ScopeResolver(Document2 document)
		{
			this.document = document;
		}

		public PdfObject Resolve(ContentStream stream)
		{
			ContentStream value;
			if (stream.Versions() != null)
			{
				if (stream.Versions().TryGetValue(document, out value))
				{
					return value;
				}
			}
			else
			{
				stream.SetVersions(new Dictionary<Document2, ContentStream>());
			}
			value = ContentStream.Create();
			// The copy is registered before its content is transformed, so a stream reached again
			// during the transform returns this copy instead of recursing without end.
			stream.Versions()[document] = value;
			ContentStream target = value;
			ChangeTracker tracker = stream.Content() as ChangeTracker;
			target.SetContent((tracker == null) ? stream.Content() : tracker.TransformObject(Resolve));
			return value;
		}
	}
}
