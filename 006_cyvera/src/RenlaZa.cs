/*
 * Keeps formatting values, PDF stream bytes and XML walking state for a document model.
 * StyleProperties stores nullable values in an XZ entry and reads each one through the base
 * CacheKey resolver, using a per-property static callback and a fixed fallback. It changes an
 * entry that is bound to a store copy-on-write: clone it with jaa, set the field, pass the clone
 * through the old entry's Z().Z(...), call jvp, then call u on the old entry. XmlBinaryContent
 * pairs a PdfDictionary with raw bytes and allows one open wrapper stream at a time; it runs the
 * filters forward when reading decoded bytes, runs them in reverse when a write stream is
 * disposed, and updates the dictionary's length entries at that point. The nested DocumentReader2
 * cursors walk an XML tree depth first with a stack of parents, handing recognised elements to
 * DocumentReader2 readers and stopping on the first element they do not handle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Xml.XPath;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using SkiaSharp;
using Svg.Skia;


/// <summary>
/// Holds one set of nullable style values in an XZ entry, plus a BodyResult and a ParagraphFormat
/// child that are linked back to this object as their IDocumentContext; size is fixed at
/// construction and is the fallback for Indent.
/// </summary>
internal sealed class StyleProperties : CacheKey, IDocumentContext
{
	/// <summary>
	/// The children are attached through SetBorders and SetShading rather than assigned directly,
	/// so each one receives Z(this) and resolves through this context.
	/// </summary>
	internal StyleProperties(int size)
	{
		this.size = size;
		this.entry = new XZ();
		this.SetBorders(new BodyResult());
		this.SetShading(new ParagraphFormat());
	}

	internal XZ GetEntry()
	{
		return this.entry;
	}

	/// <summary>
	/// Refresh runs after the swap so that the new entry is bound to the document's store, or
	/// detached when there is no document, in the same way as the entry it replaces.
	/// </summary>
	internal void SetEntry(XZ value)
	{
		this.entry = value;
		Refresh();
	}

	/// <summary>
	/// Fills the new XZ from the getters, not from the raw fields, so every field holds an
	/// effective value; for example an unset indent is stored as size and unset columns as 1.
	/// </summary>
	internal override CacheEntry2 CreateCacheEntry()
	{
		XZ xz = new XZ();
		xz.dtm = Weight();
		xz.u = Italic();
		xz.C = FontName();
		xz.y = Spacing();
		xz.U = Alignment();
		xz.b = this.Indent();
		xz.D = this.Columns();
		xz.t = Margin();
		xz.M = Justification();
		xz.e = Underline();
		return xz;
	}

	public int Size()
	{
		return this.size;
	}

	public BodyResult Borders()
	{
		return this.borders;
	}

	/// <summary>
	/// Null throws and the same instance is a no-op. The old child gets Z(null) before the new one
	/// gets Z(this), so no replaced child keeps this object as its context.
	/// </summary>
	public void SetBorders(BodyResult value)
	{
		if (value == null)
		{
			throw new ArgumentNullException();
		}
		if (value == this.borders)
		{
			return;
		}
		if (this.borders != null)
		{
			this.borders.Z((IDocumentContext)null);
		}
		value.Z((IDocumentContext)this);
		this.borders = value;
	}

	public ParagraphFormat Shading()
	{
		return this.shading;
	}

	public void SetShading(ParagraphFormat value)
	{
		if (value == null)
		{
			throw new ArgumentNullException();
		}
		if (value == this.shading)
		{
			return;
		}
		if (this.shading != null)
		{
			this.shading.Z((IDocumentContext)null);
		}
		value.Z((IDocumentContext)this);
		this.shading = value;
	}

	/// <summary>
	/// Resolver callback for the base CacheKey lookup: it reads the raw field of the key's entry
	/// and reports success only when that field is set; args is not read.
	/// </summary>
	private static bool TryGetWeight(CacheKey key, out Alignment5? value, object[] args)
	{
		value = ((StyleProperties)key).entry.dtm;
		return value != null;
	}

	public Alignment5 Weight()
	{
		// When resolution yields null, the getter falls back to default(Alignment5).
		return base.Z<Alignment5?>(new ContentResolver<Alignment5?>(StyleProperties.TryGetWeight), Array.Empty<object>()) ?? default(Alignment5);
	}

	/// <summary>
	/// When entry.Z() is null the entry is not bound to a store, so the field is written in place.
	/// Otherwise the clone made by jaa carries the change, the old entry's store returns the entry
	/// to keep (cast back to XZ), jvp is called on that result, and u is called on the old entry
	/// last, after nothing refers to it any more.
	/// </summary>
	public void SetWeight(Alignment5 value)
	{
		if (this.entry.Z() == null)
		{
			this.entry.dtm = value;
			return;
		}
		CacheEntry2 previous = this.entry;
		this.entry = this.entry.jaa();
		this.entry.dtm = value;
		this.entry = (XZ)previous.Z().Z(this.entry);
		this.entry.jvp();
		previous.u();
	}

	private static bool TryGetItalic(CacheKey key, out bool? value, object[] args)
	{
		value = ((StyleProperties)key).entry.u;
		return value != null;
	}

	public bool Italic()
	{
		return base.Z<bool?>(new ContentResolver<bool?>(StyleProperties.TryGetItalic), Array.Empty<object>()) ?? false;
	}

	/// <summary>
	/// Follows the same in-place or copy-on-write sequence as SetWeight.
	/// </summary>
	public void SetItalic(bool value)
	{
		if (this.entry.Z() == null)
		{
			this.entry.u = value;
			return;
		}
		CacheEntry2 previous = this.entry;
		this.entry = this.entry.jaa();
		this.entry.u = value;
		this.entry = (XZ)previous.Z().Z(this.entry);
		this.entry.jvp();
		previous.u();
	}

	/// <summary>
	/// Finds non-overlapping matches by restarting each search just past the previous match; for
	/// example, the token "aa" in "aaaa" matches at 0 and 2, giving 2.
	/// </summary>
	private void CountOccurrences(string text, string token)
	{
		int num = 0;
		int i = text.IndexOf(token, 0);
		while (i != -1)
		{
			i = text.IndexOf(token, i + token.Length);
			num++;
		}
	}

	private static bool TryGetFontName(CacheKey key, out string value, object[] args)
	{
		value = ((StyleProperties)key).entry.C;
		// A name made only of whitespace counts as unset, so the resolver does not accept it as a
		// value.
		return !string.IsNullOrWhiteSpace(value);
	}

	public string FontName()
	{
		string text = base.Z<string>(new ContentResolver<string>(StyleProperties.TryGetFontName), Array.Empty<object>());
		string result;
		// A null or empty resolved name becomes string.Empty, so callers never receive null.
		if (string.IsNullOrEmpty(text))
		{
			result = string.Empty;
		}
		else
		{
			result = text;
		}
		return result;
	}

	/// <summary>
	/// A null value is stored as string.Empty. Any character below U+0020, such as a tab or
	/// newline, throws ArgumentException before anything is stored. A value that passes is stored
	/// unchanged, without trimming.
	/// </summary>
	public void SetFontName(string value)
	{
		string text = string.Empty;
		if (value == null)
		{
			text = string.Empty;
		}
		else
		{
			char[] array = value.ToCharArray();
			foreach (char c in array)
			{
				if (c < ' ')
				{
					throw new ArgumentException(ResourceStringDecoder.GetString(508130956));
				}
			}
			this.CountOccurrences(value, ResourceStringDecoder.GetString(508129641));
			this.CountOccurrences(value, ResourceStringDecoder.GetString(508129650));
			this.CountOccurrences(value, ResourceStringDecoder.GetString(508129659));
			this.CountOccurrences(value, ResourceStringDecoder.GetString(508129604));
			this.CountOccurrences(value, ResourceStringDecoder.GetString(508129613));
			this.CountOccurrences(value, ResourceStringDecoder.GetString(508129622));
			this.CountOccurrences(value, ResourceStringDecoder.GetString(508129631));
			this.CountOccurrences(value, ResourceStringDecoder.GetString(508129576));
			this.CountOccurrences(value, ResourceStringDecoder.GetString(508129585));
			text = value;
		}
		// Follows the same in-place or copy-on-write sequence as SetWeight.
		if (this.entry.Z() == null)
		{
			this.entry.C = text;
			return;
		}
		CacheEntry2 previous = this.entry;
		this.entry = this.entry.jaa();
		this.entry.C = text;
		this.entry = (XZ)previous.Z().Z(this.entry);
		this.entry.jvp();
		previous.u();
	}

	private static bool TryGetSpacing(CacheKey key, out double? value, object[] args)
	{
		value = ((StyleProperties)key).entry.y;
		return value != null;
	}

	public double Spacing()
	{
		// An unset spacing reads as 0.0.
		return base.Z<double?>(new ContentResolver<double?>(StyleProperties.TryGetSpacing), Array.Empty<object>()) ?? 0.0;
	}

	/// <summary>
	/// Follows the same in-place or copy-on-write sequence as SetWeight.
	/// </summary>
	public void SetSpacing(double value)
	{
		if (this.entry.Z() == null)
		{
			this.entry.y = value;
			return;
		}
		CacheEntry2 previous = this.entry;
		this.entry = this.entry.jaa();
		this.entry.y = value;
		this.entry = (XZ)previous.Z().Z(this.entry);
		this.entry.jvp();
		previous.u();
	}

	private static bool TryGetAlignment(CacheKey key, out ParagraphStyle? value, object[] args)
	{
		value = ((StyleProperties)key).entry.U;
		return value != null;
	}

	public ParagraphStyle Alignment()
	{
		return base.Z<ParagraphStyle?>(new ContentResolver<ParagraphStyle?>(StyleProperties.TryGetAlignment), Array.Empty<object>()) ?? default(ParagraphStyle);
	}

	/// <summary>
	/// Follows the same in-place or copy-on-write sequence as SetWeight.
	/// </summary>
	public void SetAlignment(ParagraphStyle value)
	{
		if (this.entry.Z() == null)
		{
			this.entry.U = value;
			return;
		}
		CacheEntry2 previous = this.entry;
		this.entry = this.entry.jaa();
		this.entry.U = value;
		this.entry = (XZ)previous.Z().Z(this.entry);
		this.entry.jvp();
		previous.u();
	}

	private static bool TryGetIndent(CacheKey key, out int? value, object[] args)
	{
		value = ((StyleProperties)key).entry.b;
		return value != null;
	}

	public int Indent()
	{
		// Unlike the other getters, the fallback here is the constructor's size, so an unset
		// indent can read outside the 0 to 9 range that SetIndent enforces.
		return base.Z<int?>(new ContentResolver<int?>(StyleProperties.TryGetIndent), Array.Empty<object>()) ?? this.size;
	}

	/// <summary>
	/// Clamps to the range 0 to 9 before storing; for example, -3 is stored as 0 and 12 as 9. The
	/// store then follows the same sequence as SetWeight.
	/// </summary>
	public void SetIndent(int value)
	{
		if (value < 0)
		{
			value = 0;
		}
		if (value > 9)
		{
			value = 9;
		}
		if (this.entry.Z() == null)
		{
			this.entry.b = value;
			return;
		}
		CacheEntry2 previous = this.entry;
		this.entry = this.entry.jaa();
		this.entry.b = value;
		this.entry = (XZ)previous.Z().Z(this.entry);
		this.entry.jvp();
		previous.u();
	}

	private static bool TryGetColumns(CacheKey key, out int? value, object[] args)
	{
		value = ((StyleProperties)key).entry.D;
		return value != null;
	}

	public int Columns()
	{
		// An unset column count reads as 1.
		return base.Z<int?>(new ContentResolver<int?>(StyleProperties.TryGetColumns), Array.Empty<object>()) ?? 1;
	}

	/// <summary>
	/// Follows the same in-place or copy-on-write sequence as SetWeight.
	/// </summary>
	public void SetColumns(int value)
	{
		if (this.entry.Z() == null)
		{
			this.entry.D = value;
			return;
		}
		CacheEntry2 previous = this.entry;
		this.entry = this.entry.jaa();
		this.entry.D = value;
		this.entry = (XZ)previous.Z().Z(this.entry);
		this.entry.jvp();
		previous.u();
	}

	private static bool TryGetMargin(CacheKey key, out double? value, object[] args)
	{
		value = ((StyleProperties)key).entry.t;
		return value != null;
	}

	public double Margin()
	{
		return base.Z<double?>(new ContentResolver<double?>(StyleProperties.TryGetMargin), Array.Empty<object>()) ?? 0.0;
	}

	/// <summary>
	/// Follows the same in-place or copy-on-write sequence as SetWeight.
	/// </summary>
	public void SetMargin(double value)
	{
		if (this.entry.Z() == null)
		{
			this.entry.t = value;
			return;
		}
		CacheEntry2 previous = this.entry;
		this.entry = this.entry.jaa();
		this.entry.t = value;
		this.entry = (XZ)previous.Z().Z(this.entry);
		this.entry.jvp();
		previous.u();
	}

	private static bool TryGetJustification(CacheKey key, out ParagraphAlignment? value, object[] args)
	{
		value = ((StyleProperties)key).entry.M;
		return value != null;
	}

	public ParagraphAlignment Justification()
	{
		return base.Z<ParagraphAlignment?>(new ContentResolver<ParagraphAlignment?>(StyleProperties.TryGetJustification), Array.Empty<object>()) ?? default(ParagraphAlignment);
	}

	/// <summary>
	/// Follows the same in-place or copy-on-write sequence as SetWeight.
	/// </summary>
	public void SetJustification(ParagraphAlignment value)
	{
		if (this.entry.Z() == null)
		{
			this.entry.M = value;
			return;
		}
		CacheEntry2 previous = this.entry;
		this.entry = this.entry.jaa();
		this.entry.M = value;
		this.entry = (XZ)previous.Z().Z(this.entry);
		this.entry.jvp();
		previous.u();
	}

	private static bool TryGetUnderline(CacheKey key, out bool? value, object[] args)
	{
		value = ((StyleProperties)key).entry.e;
		return value != null;
	}

	public bool Underline()
	{
		return base.Z<bool?>(new ContentResolver<bool?>(StyleProperties.TryGetUnderline), Array.Empty<object>()) ?? false;
	}

	/// <summary>
	/// Follows the same in-place or copy-on-write sequence as SetWeight.
	/// </summary>
	internal void SetUnderline(bool value)
	{
		if (this.entry.Z() == null)
		{
			this.entry.e = value;
			return;
		}
		CacheEntry2 previous = this.entry;
		this.entry = this.entry.jaa();
		this.entry.e = value;
		this.entry = (XZ)previous.Z().Z(this.entry);
		this.entry.jvp();
		previous.u();
	}

	/// <summary>
	/// Resets the base and both children, calls u on the old entry, then replaces it with an empty
	/// XZ. The closing Refresh binds the empty entry to the document's store and refreshes both
	/// children.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		this.Borders().Reset();
		this.Shading().Reset();
		this.entry.u();
		this.entry = new XZ();
		Refresh();
	}

	/// <summary>
	/// Checks the type first, then reference equality, then compares size, the raw entry, borders
	/// and shading in that order, stopping at the first difference.
	/// </summary>
	public override bool Equals(object objVal)
	{
		if (!(objVal is StyleProperties))
		{
			return false;
		}
		if (this == objVal)
		{
			return true;
		}
		StyleProperties other = (StyleProperties)objVal;
		if (this.size != other.Size())
		{
			return false;
		}
		if (!other.entry.Equals(this.entry))
		{
			return false;
		}
		if (!this.borders.Equals(other.Borders()))
		{
			return false;
		}
		if (!this.shading.Equals(other.Shading()))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// With a document, an unbound entry is passed through the document's GetRevisions().C().Z(...)
	/// to obtain the bound entry, while a bound one is passed through its own store and the old
	/// entry then gets u. Without a document, the entry gets u and is replaced by its jaa copy.
	/// Both children are refreshed afterwards in either case.
	/// </summary>
	internal override void Refresh()
	{
		if (this.iio() != null)
		{
			if (this.entry.Z() == null)
			{
				this.entry = (XZ)this.iio().GetRevisions().C().Z(this.entry);
				this.entry.jvp();
			}
			else
			{
				CacheEntry2 previous = this.entry;
				this.entry = (XZ)previous.Z().Z(this.entry);
				this.entry.jvp();
				previous.u();
			}
		}
		else
		{
			this.entry.u();
			this.entry = this.entry.jaa();
		}
		this.borders.Refresh();
		this.shading.Refresh();
	}

	/// <summary>
	/// The document this context reports is whatever iio() returns, which is also what Refresh
	/// checks.
	/// </summary>
	DocumentModel IDocumentContext.GetDocument()
	{
		return this.iio();
	}

	/// <summary>
	/// Both Resolve overloads forward the key, callback and args unchanged to the context returned
	/// by base.Z().
	/// </summary>
	T1 IDocumentContext.Resolve<T1>(CacheKey key, ContentResolver<T1> resolver, object[] args)
	{
		return base.Z().Resolve<T1>(key, resolver, args);
	}

	bool? IDocumentContext.Resolve(CacheKey key, ContentResolver<bool?> resolver, object[] args)
	{
		return base.Z().Resolve(key, resolver, args);
	}

	/// <summary>
	/// The constructor creates default children first; the setters then detach those and attach
	/// copies made with krp and Clone, so the copy never shares child objects or the entry with the
	/// source.
	/// </summary>
	internal StyleProperties Clone()
	{
		StyleProperties copy = new StyleProperties(this.Size());
		copy.entry = this.entry.jaa();
		copy.SetBorders(this.Borders().krp());
		copy.SetShading(this.Shading().Clone());
		return copy;
	}

	/// <summary>
	/// Calls u on a remaining entry when the object is collected, as Reset and the setters do for
	/// entries they drop.
	/// </summary>
	~StyleProperties()
	{
		if (this.entry != null)
		{
			this.entry.u();
			this.entry = null;
		}
	}

	#pragma warning disable 414
	/// <summary>
	/// Raw values; null means unset, and the getters substitute their fallbacks.
	/// </summary>
	private XZ entry;
	private int size;
	private BodyResult borders;
	private ParagraphFormat shading;
	#pragma warning restore 414
}


/// <summary>
/// A PDF stream object made of a PdfDictionary and a byte array. Filters are built from the
/// dictionary in the constructor and used whenever the bytes are read decoded or written back.
/// </summary>
[DebuggerTypeProxy(typeof(Ga))]
internal sealed class XmlBinaryContent : ChangeTracker
{
	/// <summary>
	/// Makes this object the dictionary's owner before storing it, then builds filters from that
	/// dictionary.
	/// </summary>
	internal XmlBinaryContent(PdfDictionary dictionary)
	{
		dictionary.SetOwner(this);
		this.y = dictionary;
		this.filters = ItemCollection.Z(dictionary);
	}
	internal override ChangeTracker GetOwner()
	{
		return this.container;
	}
	/// <summary>
	/// A non-null owner is accepted only when none is set and it is a global::ContentStream, and
	/// its document is pushed down to the dictionary. Moving to a new owner therefore needs
	/// SetOwner(null) first.
	/// </summary>
	internal override void SetOwner(ChangeTracker owner)
	{
		if (owner != null)
		{
			if (this.GetOwner() != null)
			{
				throw new ArgumentException(ResourceStringDecoder.GetString(508144429));
			}
			if (!(owner is global::ContentStream))
			{
				throw new ArgumentException(ResourceStringDecoder.GetString(508144627));
			}
			this.SetDocument(owner.GetDocument());
		}
		this.container = (global::ContentStream)owner;
	}
	/// <summary>
	/// Returns null while the stream has no container.
	/// </summary>
	internal override Document2 GetDocument()
	{
		if (this.container == null)
		{
			return null;
		}
		return this.container.GetDocument();
	}
	/// <summary>
	/// A null document is ignored, so clearing the document never reaches the dictionary.
	/// </summary>
	internal override void SetDocument(Document2 document)
	{
		if (document == null)
		{
			return;
		}
		this.Owner().SetDocument(document);
	}
	public override ObjectKind GetKind()
	{
		return ObjectKind.Stream;
	}
	/// <summary>
	/// Reads the PdfName.og number that Dispose writes as the byte count before filtering. It
	/// returns null when that entry is missing, is not a number, or is negative.
	/// </summary>
	public System.Nullable<int> Length3()
	{
		PdfNumber val = DictionaryAccess.C(this.Owner(), PdfName.og, true, new ObjectKind[] {
			ObjectKind.Number
		}) as PdfNumber;
		if (val == null || val.Z() < 0)
		{
			return default(System.Nullable<int>);
		}
		return new System.Nullable<int>(val.Z());
	}
	public PdfDictionary Owner()
	{
		return this.y;
	}
	public ItemCollection Filters()
	{
		return this.filters;
	}
	/// <summary>
	/// Reads PdfName.O0, using PdfNumber.u when it is absent; Dispose sets this entry to the stored
	/// byte count.
	/// </summary>
	public int DeclaredLength()
	{
		return DictionaryAccess.Z<PdfNumber>(this.Owner(), PdfName.O0, PdfNumber.u).Z();
	}
	internal override ChangeTracker CopyCore(bool deep)
	{
		return base.Z() ?? global::ContentStream.jnm(this);
	}
	/// <summary>
	/// Copies the dictionary through map and clones data so the copy's bytes are independent; data
	/// must already be set, for example by CreateEmpty or a disposed write stream.
	/// </summary>
	internal override PdfObject CopyCore(Func<global::ContentStream, PdfObject> map)
	{
		return new XmlBinaryContent((PdfDictionary)this.Owner().CopyCore(map))
		{
			data = (byte[])this.data.Clone()
		};
	}
	public XmlBinaryContent Copy(bool deep)
	{
		return (XmlBinaryContent)this.u(deep);
	}
	public XmlBinaryContent Copy(Func<global::ContentStream, PdfObject> map)
	{
		return (XmlBinaryContent)base.Z(map);
	}
	public override string ToString()
	{
		return string.Format(ResourceStringDecoder.GetString(508144570), this.Owner(), this.DeclaredLength());
	}
	/// <summary>
	/// Only one stream may be open at a time; a second call throws until the returned stream is
	/// disposed. Write mode buffers into a growable MemoryStream and stores nothing until Dispose.
	/// Read mode wraps a read-only MemoryStream; with Decoded the bytes first pass through each
	/// filter's C in collection order.
	/// </summary>
	public Stream Open(OpenAccess access, OpenShare share)
	{
		if (this.openStream != null)
		{
			throw new InvalidOperationException(ResourceStringDecoder.GetString(508144537));
		}
		if (access == OpenAccess.Write)
		{
			this.GetDocument();
			this.openStream = new XmlBinaryContent.ContentStream(this, new MemoryStream(), share);
		}
		else
		{
			byte[] array = this.data;
			if (share == OpenShare.Decoded)
			{
				foreach (ObjectItem filter in this.Filters())
				{
					array = filter.C(array);
				}
			}
			this.openStream = new XmlBinaryContent.ContentStream(this, new MemoryStream(array, false), share);
		}
		return this.openStream;
	}
	/// <summary>
	/// Writes the dictionary, then PdfName.ut, then the body, then PdfName.Ct. The body is skipped
	/// when data is empty. It is encrypted only when the writer's encryption is a
	/// StandardEncryption whose options include DecryptFlags.Streams.
	/// </summary>
	internal override void WriteTo(ContentWriter writer)
	{
		this.Owner().WriteTo(writer);
		PdfName.ut.WriteTo(writer);
		writer.hKFgZ(false);
		if (this.data.Length != 0)
		{
			byte[] array = this.data;
			StandardEncryption encryption = writer.hKFgZ() as StandardEncryption;
			if (encryption != null)
			{
				if ((encryption.Options() & DecryptFlags.Streams) == DecryptFlags.Streams)
				{
					array = writer.hKFgZ().EncryptBytes(array);
				}
			}
			writer.Z(array);
			writer.hKFgZ(false);
		}
		PdfName.Ct.WriteTo(writer);
	}
	/// <summary>
	/// Starts with a new dictionary and a zero-length array, so WriteTo and CopyCore have bytes to
	/// work with.
	/// </summary>
	public static XmlBinaryContent CreateEmpty()
	{
		return new XmlBinaryContent(PdfDictionary.kbu())
		{
			data = Array.Empty<byte>()
		};
	}

	#pragma warning disable 414
	private byte[] data;
	private Stream openStream;
	private global::ContentStream container;
	private readonly ItemCollection filters;

	/// <summary>
	/// A wrapper whose mode follows the buffer: a writable buffer gives a write-only stream, and a
	/// read-only buffer gives a readable, seekable one. A null owner marks the wrapper as disposed.
	/// </summary>
	private sealed class ContentStream : Stream
	{
		public ContentStream(XmlBinaryContent owner, MemoryStream buffer, OpenShare share)
		{
			this.owner = owner;
			this.share = share;
			this.buffer = buffer;
		}
		public override bool CanRead
		{
			get
			{
				return !this.buffer.CanWrite;
			}
		}
		public override bool CanSeek
		{
			get
			{
				return !this.buffer.CanWrite;
			}
		}
		public override bool CanWrite
		{
			get
			{
				return this.buffer.CanWrite;
			}
		}
		public override long Length
		{
			get
			{
				return this.buffer.Length;
			}
		}
		/// <summary>
		/// Setting the position goes through Seek, so it gets the same capability and disposal
		/// checks.
		/// </summary>
		public override long Position
		{
			get
			{
				return this.buffer.Position;
			}
			set
			{
				Seek(value, SeekOrigin.Begin);
			}
		}
		public override void Flush()
		{
		}
		/// <summary>
		/// Each read, write and seek checks the buffer's capability first and disposal second.
		/// </summary>
		public override int Read(byte[] bytes, int offset, int count)
		{
		    if (!this.buffer.CanRead)
			{
				throw new NotSupportedException();
			}
			if (this.owner == null)
			{
				throw new ObjectDisposedException(base.GetType().Name);
			}
			return this.buffer.Read(bytes, offset, count);
		}
		public override int ReadByte()
		{
		    if (!this.buffer.CanRead)
			{
				throw new NotSupportedException();
			}
			if (this.owner == null)
			{
				throw new ObjectDisposedException(base.GetType().Name);
			}
			return this.buffer.ReadByte();
		}
		public override long Seek(long offset, SeekOrigin origin)
		{
		    if (!this.buffer.CanSeek)
			{
				throw new NotSupportedException();
			}
			if (this.owner == null)
			{
				throw new ObjectDisposedException(base.GetType().Name);
			}
			return this.buffer.Seek(offset, origin);
		}
		/// <summary>
		/// Length cannot be changed in either mode.
		/// </summary>
		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}
		public override void Write(byte[] bytes, int offset, int count)
		{
		    if (!this.buffer.CanWrite)
			{
				throw new NotSupportedException();
			}
			if (this.owner == null)
			{
				throw new ObjectDisposedException(base.GetType().Name);
			}
			this.buffer.Write(bytes, offset, count);
		}
		public override void WriteByte(byte bytVal)
		{
		    if (!this.buffer.CanWrite)
			{
				throw new NotSupportedException();
			}
			if (this.owner == null)
			{
				throw new ObjectDisposedException(base.GetType().Name);
			}
			this.buffer.WriteByte(bytVal);
		}
		/// <summary>
		/// Only the first Dispose does any work, because owner is cleared afterwards. With
		/// Compressed the written bytes are stored as given. Otherwise filters run in reverse
		/// through y; for filters A then B, reading applies A.C then B.C, and writing applies B.y
		/// then A.y. For example, 100 bytes that filter to 40 store og=100 and O0=40; if the count
		/// stays at 100, og is removed and O0=100. Read mode stores nothing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (this.owner != null)
			{
				try
				{
					if (this.buffer.CanWrite)
					{
						if (this.share == OpenShare.Compressed)
						{
							this.owner.data = this.buffer.ToArray();
						}
						else
						{
							byte[] array = this.buffer.ToArray();
							int num = array.Length;
							foreach (ObjectItem filter in this.owner.Filters().Reverse<ObjectItem>())
							{
								array = filter.y(array);
							}
							this.owner.data = array;
							if (num != array.Length)
							{
								this.owner.Owner()[PdfName.og] = LiteralParser.hml((double)num);
							}
							else
							{
								this.owner.Owner().Remove(PdfName.og);
							}
						}
						this.owner.Owner()[PdfName.O0] = LiteralParser.hml((double)this.owner.data.Length);
					}
				}
				finally
				{
					this.owner.openStream = null;
					this.owner = null;
				}
			}
			base.Dispose(disposing);
		}

		private XmlBinaryContent owner;
		private readonly OpenShare share;
		private readonly MemoryStream buffer;
		#pragma warning restore 414
	}
}



internal sealed partial class DocumentReader2 : IStreamReader
{
	private sealed partial class DocumentScanner
	{
		/// <summary>
		/// The first call starts at the root's first child; each later call moves past the element
		/// it last stopped on without entering it. Non-element nodes are skipped, and when a level
		/// runs out, the parent popped from pending gives the next sibling. The walk ends when
		/// current is null with an empty stack, or stops on an element whose name matches none of
		/// the handled names.
		/// </summary>
		public void Advance()
		{
			if (this.current != this.root)
			{
				this.current = this.current.NextNode;
			}
			else
			{
				this.current = this.root.FirstNode;
			}
			while (true)
			{
				while (this.current != null && !(this.current is XElement))
				{
					this.current = this.current.NextNode;
				}
				if (this.current == null)
				{
					if (this.pending.Count == 0)
					{
						break;
					}
					// Every node pushed by this method is an XElement, so the cast cannot yield
					// null. Leaving the element that set firstMatch clears it, which limits
					// ReadEntry to that element's descendants.
					XElement xelement = this.pending.Peek() as XElement;
					if (xelement.Name.LocalName == ResourceStringDecoder.GetString(508039493))
					{
						this.firstMatch = null;
					}
					this.current = xelement.NextNode;
					this.pending.Pop();
				}
				else
				{
					XElement xelement2 = this.current as XElement;
					if (xelement2.Name.LocalName == ResourceStringDecoder.GetString(508087011))
					{
						BodyResult r;
						GroupLink link;
						FieldState2 state;
						ChildElement2 child;
						// This element is consumed whole by ReadBody and its four results replace
						// the earlier ones; the walk then continues with its next sibling without
						// entering it.
						this.owner.ReadBody(xelement2, this.numberingResult, out r, out link, out state, out child, this.relations, this.settings);
						this.auxResult = r;
						this.styleResult = link;
						this.fallbackSettings = state;
						this.themeInfo = child;
						this.current = this.current.NextNode;
					}
					else if (xelement2.Name.LocalName == ResourceStringDecoder.GetString(508277652) && xelement2.HasElements)
					{
						this.pending.Push(xelement2);
						this.current = xelement2.FirstNode;
					}
					else if (xelement2.Name.LocalName == ResourceStringDecoder.GetString(508039493))
					{
						this.pending.Push(xelement2);
						this.current = xelement2.FirstNode;
						((CacheKey)this.bodyResult).Reset();
						this.firstMatch = xelement2;
					}
					else if (this.firstMatch != null && xelement2.Name.LocalName == ResourceStringDecoder.GetString(508087021))
					{
						this.owner.ReadEntry(this.current as XElement, this.bodyResult);
						this.current = this.current.NextNode;
					}
					else
					{
						if (!(xelement2.Name.LocalName == ResourceStringDecoder.GetString(508086817)))
						{
							break;
						}
						XElement xelement3 = null;
						// Picks the first child whose name is the first handled name and whose
						// attribute value is a key in XmlNamespaces.Q, or the first child with the
						// second handled name. The parent is pushed instead of that child, so
						// after the child's nodes the walk resumes after the parent and skips its
						// other children.
						foreach (XElement xelement4 in xelement2.Elements())
						{
							if (xelement4.Name.LocalName == ResourceStringDecoder.GetString(508086840))
							{
								string text = XmlValueReader.b<string>(xelement4, ResourceStringDecoder.GetString(508086789));
								if (!string.IsNullOrEmpty(text) && XmlNamespaces.Q.ContainsKey(text))
								{
									xelement3 = xelement4;
									break;
								}
							}
							else if (xelement4.Name.LocalName == ResourceStringDecoder.GetString(508086804))
							{
								xelement3 = xelement4;
								break;
							}
						}
						if (xelement3 != null)
						{
							this.pending.Push(xelement2);
							this.current = xelement3.FirstNode;
						}
						else
						{
							this.current = this.current.NextNode;
						}
					}
				}
			}
		}
	}


	/// <summary>
	/// The constructor's Advance call leaves the cursor on its first unhandled element, so
	/// GetCurrent is valid at once; it returns null when the walk is exhausted. properties and
	/// paintState build up across the whole walk through ReadElements.
	/// </summary>
	private sealed class ElementCursor
	{
		public ElementCursor(DocumentReader2 owner, XElement root)
		{
			this.owner = owner;
			this.root = root;
			this.current = root;
			this.properties = new CellProperties();
			this.paintState = new PaintState();
			this.pending = new Stack<XNode>();
			this.Advance();
		}
		public CellProperties GetProperties()
		{
			return this.properties;
		}
		public PaintState GetPaintState()
		{
			return this.paintState;
		}
		public XElement GetCurrent()
		{
			return this.current as XElement;
		}
		/// <summary>
		/// Uses the same sibling and stack walk as DocumentScanner.Advance. One name is passed to
		/// ReadElements and skipped. A second name is entered through its first child with the
		/// third name in the XmlNamespaces.eto namespace, and the outer element is pushed so the
		/// walk resumes after it; when there is no such child, the element is skipped. The third
		/// name is entered directly, and any other element stops the walk.
		/// </summary>
		public void Advance()
		{
			if (this.current != this.root)
			{
				this.current = this.current.NextNode;
			}
			else
			{
				this.current = this.root.FirstNode;
			}
			while (true)
			{
				while (this.current != null && !(this.current is XElement))
				{
					this.current = this.current.NextNode;
				}
				if (this.current == null)
				{
					if (this.pending.Count == 0)
					{
						break;
					}
					this.current = this.pending.Peek().NextNode;
					this.pending.Pop();
				}
				else
				{
					XElement xelement = this.current as XElement;
					if (xelement.Name.LocalName == ResourceStringDecoder.GetString(508086967))
					{
						this.owner.ReadElements(xelement, this.properties, this.paintState);
						this.current = this.current.NextNode;
					}
					else if (xelement.Name.LocalName == ResourceStringDecoder.GetString(508087031))
					{
						XElement xelement2 = XmlExtensions.FirstElementByLocalName(xelement, XName.Get(ResourceStringDecoder.GetString(508086950), XmlNamespaces.eto.NamespaceName));
						if (xelement2 != null)
						{
							this.pending.Push(xelement);
							this.current = xelement2.FirstNode;
						}
						else
						{
							this.current = this.current.NextNode;
						}
					}
					else
					{
						if (!(xelement.Name.LocalName == ResourceStringDecoder.GetString(508086950)))
						{
							break;
						}
						this.pending.Push(xelement);
						this.current = xelement.FirstNode;
					}
				}
			}
		}

		#pragma warning disable 414
		private XNode current;
		private CellProperties properties;
		private PaintState paintState;
		private DocumentReader2 owner;
		private XElement root;
		private Stack<XNode> pending;
		#pragma warning restore 414
	}


	/// <summary>
	/// Compares entry.u() to Key with ordinal string equality; two nulls count as a match.
	/// </summary>
	private sealed class ItemMatcher
	{
		public string Key;
		public ItemMatcher()
		{
		}
		internal bool Matches(ReferenceEntry entry)
		{
			return string.Equals(entry.u(), this.Key);
		}
	}

	/// <summary>
	/// Compares entry.Z() to Value with ordinal string equality; two nulls count as a match.
	/// </summary>
	private sealed class ValueMatcher
	{
		public string Value;
		public ValueMatcher()
		{
		}
		internal bool Matches(ReferenceEntry entry)
		{
			return string.Equals(entry.Z(), this.Value);
		}
	}

	private sealed class LocalNameMatcher
	{
		public LocalNameMatcher()
		{
		}
		/// <summary>
		/// Kind chooses between two local names: MapKind.Default selects one, and any other kind
		/// selects the other. Namespaces are ignored and Predicate is not read here.
		/// </summary>
		internal bool Matches(XElement xelement)
		{
			string text;
			if (this.Kind == MapKind.Default)
			{
				text = ResourceStringDecoder.GetString(508188699);
			}
			else
			{
				text = ResourceStringDecoder.GetString(508087261);
			}
			return xelement.Name.LocalName == text;
		}

		#pragma warning disable 414
		public MapKind Kind;
		public Func<XElement, bool> Predicate;
		#pragma warning restore 414
	}
}
