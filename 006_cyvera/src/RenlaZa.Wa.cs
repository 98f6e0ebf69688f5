/*
 * Models a PDF document as a trailer dictionary whose Root entry is the catalog, and most
 * accessors read or write one catalog key (PageLayout, PageMode, Version, ViewerPreferences,
 * Perms, OutputIntents, Outlines). A document is either built empty by the constructor or produced
 * by OpenStream/OpenFile through PdfDocumentLoader, in which case an engine holding the entry
 * table and base stream is attached. Write updates the engine's own stream incrementally, while
 * Save hands the document to the handler carried by the SaveOptions. Both first call ResetState
 * and, unless the process-wide documentFormat is Licensed, draw a text stamp with a link onto
 * every page whose resources are writable. SetLicenseKey is the only shown caller that changes
 * documentFormat, so one call affects all instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

internal sealed class Document2 : ObjectBase, IDisposable
{
	internal static readonly Dimensions PageSize = new Dimensions(595.32, 841.92);

	/// <summary>
	/// Static, so it is shared by every instance. It starts as Unlicensed, and Write and Save add
	/// page stamps whenever it is anything other than Licensed.
	/// </summary>
	private static FormatDetector.DocumentFormat documentFormat = FormatDetector.DocumentFormat.Unlicensed;

	/// <summary>
	/// Null for a document made by the constructor or by Clone, and set to null again by Close.
	/// Write throws while it is null, and OpenFile expects it to be set once OpenStream returns.
	/// </summary>
	private DocumentInfo engine;

	/// <summary>
	/// One-shot: Write uses it once after the incremental write and then clears it in a finally
	/// block, even if the call throws.
	/// </summary>
	private PdfSigner writer;

	private readonly ObjectCache metadata;

	/// <summary>
	/// Cleared by ResetState before every Write, Save and Clone.
	/// </summary>
	private bool isLocked;

	/// <summary>
	/// Pages tracked here get their pending flag reset and the set is emptied by ResetState.
	/// </summary>
	private readonly HashSet<DestinationObject> pageSet;

	/// <summary>
	/// Discarded and set to null by ResetState, so any edits still held here never outlive a save.
	/// </summary>
	private AppearanceSet pendingEdits;

	private readonly OutlineCollection outline;

	private readonly Context context;

	private readonly FontSet fonts;

	private DocumentOptions options;

	private readonly BookmarkSet bookmarks;

	private readonly FormSet forms;

	public Document2()
	{
		// Builds the smallest usable structure: the trailer's Root points to an indirect catalog
		// of Type Catalog, and that catalog's Pages entry holds a reference to a fresh page tree
		// rather than the tree object itself.
		this.trailer = PdfDictionary.Create(10);
		((ObjectOwner)this.trailer).SetOwner(this);
		PdfDictionary catalog = PdfDictionary.Create();
		catalog[PdfName.Type] = PdfName.Catalog;
		this.trailer[PdfName.Root] = ContentStream.MakeIndirect(catalog);
		ColorSpace pages = ColorSpace.Create(true);
		catalog[PdfName.Pages] = ((ChangeTracker)NodeExtensions.ToKa(pages)).GetReference();
		this.context = new Context(this);
		this.Context().SetProducer(Document2.AssemblyLabel());
		this.fonts = new FontSet(this);
		this.forms = new FormSet(this);
		// The three delegates let HandlerSet find, lazily create and delete the catalog's
		// OutputIntents array without holding it, so it always works on whatever Root currently
		// resolves to.
		this.resources = new HandlerSet(new Func<PdfArray>(this.GetResourceArray), new Func<ObjectOwner>(this.CreateResourceArray), new Action(this.RemoveResourceArray));
		this.outline = new OutlineCollection(this);
		this.annotations = new AnnotationSet(this);
		// Same pattern for the catalog's Outlines dictionary, which backs the Images list.
		this.images = new NodeList(new Func<ImageSet>(this.GetImageSet), new Func<ImageSet>(this.CreateImageSet), new Action(this.RemoveImageSet));
		this.bookmarks = new BookmarkSet(this);
		this.metadata = new ObjectCache();
		this.pageSet = new HashSet<DestinationObject>();
		this.options = new DocumentOptions();
		this.lazyProperties = new LazyProperties(new Func<PdfDictionary>(this.ResolveCatalog));
	}

	internal static FormatDetector.DocumentFormat GetDocumentFormat()
	{
		return Document2.documentFormat;
	}

	internal static void SetDocumentFormat(FormatDetector.DocumentFormat format)
	{
		Document2.documentFormat = format;
	}

	/// <summary>
	/// The owner of a document is its trailer, so objects attached under it resolve back through
	/// this dictionary.
	/// </summary>
	internal override ObjectOwner Owner
	{
		get
		{
			return this.trailer;
		}
	}

	/// <summary>
	/// Every catalog accessor goes through this lookup of trailer Root as a dictionary, so each one
	/// sees the current catalog, including the one Clone installs.
	/// </summary>
	internal PdfDictionary Properties()
	{
		return (PdfDictionary)DictionaryAccess.Get(NodeExtensions.ToKa(this), PdfName.Root, new ObjectKind[]
		{
			ObjectKind.Dictionary
		});
	}

	internal DocumentInfo Engine()
	{
		return this.engine;
	}

	internal void SetEngine(DocumentInfo value)
	{
		this.engine = value;
	}

	internal PdfSigner Writer()
	{
		return this.writer;
	}

	internal void SetWriter(PdfSigner value)
	{
		this.writer = value;
	}

	internal ObjectCache Metadata()
	{
		return this.metadata;
	}

	internal bool IsLocked()
	{
		return this.isLocked;
	}

	internal void SetLocked(bool value)
	{
		this.isLocked = value;
	}

	internal HashSet<DestinationObject> PageSet()
	{
		return this.pageSet;
	}

	internal AppearanceSet PendingEdits()
	{
		return this.pendingEdits;
	}

	internal void SetPendingEdits(AppearanceSet value)
	{
		this.pendingEdits = value;
	}

	public HandlerSet Resources()
	{
		return this.resources;
	}

	public PdfSignature Encryption()
	{
		// Reads /Perms and then its /DocMDP entry. The result is null unless both exist as
		// dictionaries.
		PdfDictionary permissions = DictionaryAccess.Find(this.Properties(), PdfName.Perms, true, new ObjectKind[]
		{
			ObjectKind.Dictionary
		}) as PdfDictionary;
		PdfDictionary signature;
		if (permissions != null && (signature = (DictionaryAccess.Get(permissions, PdfName.DocMDP, true, new ObjectKind[]
		{
			ObjectKind.Dictionary
		}) as PdfDictionary)) != null)
		{
			return PdfSignature.FromDictionary(signature);
		}
		return null;
	}

	public void SetEncryption(PdfSignature signature)
	{
		// Only null is accepted. It removes the whole /Perms dictionary, not just its /DocMDP
		// entry, and any non-null signature throws.
		if (signature != null)
		{
			throw new InvalidOperationException(ResourceStringDecoder.GetString(508450184));
		}
		this.Properties().Remove(PdfName.Perms);
	}

	public OutlineCollection Outline()
	{
		return this.outline;
	}

	public AnnotationSet Annotations()
	{
		return this.annotations;
	}

	public DocumentIdentifier Parent()
	{
		// Wraps the trailer's ID array, or returns null when the trailer has none. SetId relies on
		// this null to know whether an ID may be set.
		PdfArray identifiers = DictionaryAccess.Find(NodeExtensions.ToKa(this), PdfName.Id, true, new ObjectKind[]
		{
			ObjectKind.Array
		}) as PdfArray;
		if (identifiers == null)
		{
			return null;
		}
		return DocumentIdentifier.Create(identifiers);
	}

	public Context Context()
	{
		return this.context;
	}

	public ObjectType? MinimumVersion()
	{
		PdfName name = DictionaryAccess.Find(this.Properties(), PdfName.Version, true, new ObjectKind[]
		{
			ObjectKind.Name
		}) as PdfName;
		ObjectType version;
		// The catalog's Version name only counts if typeByCode knows it. When an engine is
		// present, the larger of the two enum values wins, so a catalog entry can raise the header
		// version but never lower it. With no usable name the result is the engine's version, or
		// Pdf17 for a document that was never loaded.
		if (name != null && PdfDocumentLoader.typeByCode.TryGetValue(name.GetText(), out version))
		{
			if (this.Engine() != null)
			{
				return new ObjectType?((ObjectType)Math.Max((int)this.Engine().GetVersion(), (int)version));
			}
			return new ObjectType?(version);
		}
		else
		{
			ObjectType? result;
			if (this.Engine() != null)
			{
				result = new ObjectType?(this.Engine().GetVersion());
			}
			else
			{
				result = new ObjectType?(ObjectType.Pdf17);
			}
			return result;
		}
	}

	public void SetMinimumVersion(ObjectType? version)
	{
		if (version == null)
		{
			this.Properties().Remove(PdfName.Version);
			return;
		}
		// The check relies on the ObjectType ordering: every value from PdfA1a through PdfA4f is a
		// conformance level, not a plain version, and is rejected.
		if (version.Value >= ObjectType.PdfA1a && version.Value <= ObjectType.PdfA4f)
		{
			throw new NotSupportedException();
		}
		// Any other value is written as a catalog name taken from standardLabels. Passing null
		// instead removes the key, and MinimumVersion then falls back to the engine or Pdf17.
		this.Properties()[PdfName.Version] = PdfName.Create(PdfWriter2.standardLabels[version.Value]);
	}

	public FontSet Fonts()
	{
		return this.fonts;
	}

	public override LazyProperties PropertyBag
	{
		get
		{
			// The constructor always sets this field, so the lazy path only runs if it has been
			// cleared. Both resolvers return the catalog.
			if (this.lazyProperties == null)
			{
				this.lazyProperties = new LazyProperties(new Func<PdfDictionary>(this.ResolveProperties));
			}
			return this.lazyProperties;
		}
	}

	public NodeList Images()
	{
		return this.images;
	}

	public ColorSpace Info()
	{
		// Reads the catalog's Pages tree. Save refuses to run when it has no items, and AddStamps
		// walks its items to stamp each page.
		return ColorSpace.FromDictionary((PdfDictionary)DictionaryAccess.Get(this.Properties(), PdfName.Pages, new ObjectKind[]
		{
			ObjectKind.Dictionary
		}));
	}

	public PageLayoutMode PageLayout()
	{
		PdfName name = (PdfName)DictionaryAccess.Find(this.Properties(), PdfName.PageLayout, true, new ObjectKind[]
		{
			ObjectKind.Name
		});
		// A missing key yields a null name, which matches none of the comparisons. So an absent,
		// unknown or SinglePage value all read back as SinglePage.
		if (PdfName.OneColumn.Equals(name))
		{
			return PageLayoutMode.OneColumn;
		}
		if (PdfName.TwoColumnLeft.Equals(name))
		{
			return PageLayoutMode.TwoColumnLeft;
		}
		if (PdfName.TwoColumnRight.Equals(name))
		{
			return PageLayoutMode.TwoColumnRight;
		}
		if (PdfName.TwoPageLeft.Equals(name))
		{
			return PageLayoutMode.TwoPageLeft;
		}
		if (PdfName.TwoPageRight.Equals(name))
		{
			return PageLayoutMode.TwoPageRight;
		}
		return PageLayoutMode.SinglePage;
	}

	public void SetPageLayout(PageLayoutMode layout)
	{
		switch (layout)
		{
		case PageLayoutMode.OneColumn:
			this.Properties()[PdfName.PageLayout] = PdfName.OneColumn;
			return;
		case PageLayoutMode.TwoColumnLeft:
			this.Properties()[PdfName.PageLayout] = PdfName.TwoColumnLeft;
			return;
		case PageLayoutMode.TwoColumnRight:
			this.Properties()[PdfName.PageLayout] = PdfName.TwoColumnRight;
			return;
		case PageLayoutMode.TwoPageLeft:
			this.Properties()[PdfName.PageLayout] = PdfName.TwoPageLeft;
			return;
		case PageLayoutMode.TwoPageRight:
			this.Properties()[PdfName.PageLayout] = PdfName.TwoPageRight;
			return;
		// SinglePage and any unlisted value remove the key rather than writing it. A round trip of
		// SinglePage therefore leaves no /PageLayout entry.
		default:
			this.Properties().Remove(PdfName.PageLayout);
			return;
		}
	}

	public PageModeType PageMode()
	{
		PdfName name = (PdfName)DictionaryAccess.Find(this.Properties(), PdfName.PageMode, true, new ObjectKind[]
		{
			ObjectKind.Name
		});
		// Same mapping scheme as PageLayout, with UseNone as the result for absent or unrecognised
		// names.
		if (PdfName.UseOutlines.Equals(name))
		{
			return PageModeType.UseOutlines;
		}
		if (PdfName.UseThumbs.Equals(name))
		{
			return PageModeType.UseThumbs;
		}
		if (PdfName.FullScreen.Equals(name))
		{
			return PageModeType.FullScreen;
		}
		if (PdfName.UseOptionalContent.Equals(name))
		{
			return PageModeType.UseOptionalContent;
		}
		if (PdfName.UseAttachments.Equals(name))
		{
			return PageModeType.UseAttachments;
		}
		return PageModeType.UseNone;
	}

	public void SetPageMode(PageModeType mode)
	{
		switch (mode)
		{
		case PageModeType.UseOutlines:
			this.Properties()[PdfName.PageMode] = PdfName.UseOutlines;
			return;
		case PageModeType.UseThumbs:
			this.Properties()[PdfName.PageMode] = PdfName.UseThumbs;
			return;
		case PageModeType.FullScreen:
			this.Properties()[PdfName.PageMode] = PdfName.FullScreen;
			return;
		case PageModeType.UseOptionalContent:
			this.Properties()[PdfName.PageMode] = PdfName.UseOptionalContent;
			return;
		case PageModeType.UseAttachments:
			this.Properties()[PdfName.PageMode] = PdfName.UseAttachments;
			return;
		// UseNone and unlisted values remove /PageMode.
		default:
			this.Properties().Remove(PdfName.PageMode);
			return;
		}
	}

	public ViewerPreferences Viewer()
	{
		// Returns null when the catalog has no ViewerPreferences dictionary. CreateViewer is the
		// way to add one.
		PdfDictionary preferences = DictionaryAccess.Find(this.Properties(), PdfName.ViewerPreferences, true, new ObjectKind[]
		{
			ObjectKind.Dictionary
		}) as PdfDictionary;
		if (preferences == null)
		{
			return null;
		}
		return ViewerPreferences.FromDictionary(preferences);
	}

	public DocumentOptions Options()
	{
		return this.options;
	}

	public void SetOptions(DocumentOptions value)
	{
		// Options must never be null, because SaveAsImage falls back to it as the SaveOptions for
		// unrecognised extensions.
		if (value == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508449915));
		}
		this.options = value;
	}

	public BookmarkSet Bookmarks()
	{
		return this.bookmarks;
	}

	public FormSet Forms()
	{
		return this.forms;
	}

	[MethodImpl(MethodImplOptions.NoOptimization)]
	public void ReleaseUnused()
	{
		if (this.Engine() == null)
		{
			return;
		}
		// Entry 0 is skipped. Only streams that have not been modified are unloaded, so pending
		// changes are kept. The count is re-read on every pass.
		for (int i = 1; i < this.Engine().Entries().Count(); i++)
		{
			EntryTable2.TableEntry entry = this.Engine().Entries()[i];
			if (entry != null)
			{
				ContentStream stream = entry.Payload as ContentStream;
				if (stream != null && !stream.IsModified())
				{
					stream.Unload();
				}
			}
		}
	}

	public void Collect()
	{
		if (this.Engine() == null || this.Engine().Entries() == null)
		{
			return;
		}
		// Unlike ReleaseUnused, this walks up to and including the last occupied index and
		// releases the cache of every stream, modified or not, before forcing a collection.
		int last = this.Engine().Entries().LastOccupiedIndex();
		for (int i = 1; i <= last; i++)
		{
			EntryTable2.TableEntry entry = this.Engine().Entries()[i];
			if (entry != null)
			{
				ContentStream stream = entry.Payload as ContentStream;
				if (stream != null)
				{
					stream.ReleaseCache();
				}
			}
		}
		GC.Collect();
	}

	public void Close()
	{
		if (this.Engine() == null)
		{
			return;
		}
		try
		{
			// The finally block clears the engine even if Dispose throws, so a second Close, or a
			// Dispose after it, returns at once.
			this.Engine().Dispose();
		}
		finally
		{
			this.SetEngine(null);
		}
	}

	public void Dispose()
	{
		this.Close();
		GC.SuppressFinalize(this);
	}

	public Document2 Clone()
	{
		// Clears this document's transient page, lock and edit state before copying.
		this.ResetState();
		Document2 document = new Document2();
		PdfDictionary trailer = document.trailer;
		// Drops the trailer and catalog the constructor just built, so the copy's Root, Info and
		// ID come only from this document. The copy has no engine, so it cannot use Write until
		// one is attached.
		trailer.Clear();
		trailer[PdfName.Root] = this.Properties().Clone(false).AsIndirect(true);
		PdfDictionary info = DictionaryAccess.Find(NodeExtensions.ToKa(this), PdfName.Info, true, new ObjectKind[]
		{
			ObjectKind.Dictionary
		}) as PdfDictionary;
		if (info != null)
		{
			trailer[PdfName.Info] = info.Clone(false).AsIndirect(true);
		}
		PdfArray identifiers = DictionaryAccess.Find(NodeExtensions.ToKa(this), PdfName.Id, true, new ObjectKind[]
		{
			ObjectKind.Array
		}) as PdfArray;
		if (identifiers != null)
		{
			trailer[PdfName.Id] = identifiers.Clone(false);
		}
		return document;
	}

	public override string ToString()
	{
		// Returns the source URI when the document came from a file, or an empty string otherwise.
		// Save clears that URI and SaveToFile replaces it.
		if (this.Engine() != null && this.Engine().SourceUri() != null)
		{
			return this.Engine().SourceUri().ToString();
		}
		return string.Empty;
	}

	public DocumentIdentifier SetId(Guid id)
	{
		// An ID may only be set when none exists yet, and the empty Guid is rejected.
		if (this.Parent() != null)
		{
			throw new InvalidOperationException(ResourceStringDecoder.GetString(508449862));
		}
		if (id.Equals(Guid.Empty))
		{
			throw ExceptionFactory.InvalidArgumentFormatted(new object[]
			{
				ResourceStringDecoder.GetString(508172735)
			});
		}
		// Both elements of the ID array get the same 16 bytes of the Guid, and the freshly created
		// identifier is then read back through Parent.
		PdfString value = PdfString.FromBytes(id.ToByteArray(), PdfEncoding.Binary);
		this.trailer[PdfName.Id] = PdfArray.FromItems<PdfString>(new PdfString[]
		{
			value,
			value
		});
		return this.Parent();
	}

	public ViewerPreferences CreateViewer()
	{
		this.Annotations().Clear();
		ViewerPreferences preferences = ViewerPreferences.Create();
		this.Properties()[PdfName.ViewerPreferences] = ((ChangeTracker)NodeExtensions.ToKa(preferences)).GetReference();
		return preferences;
	}

	internal static string AssemblyLabel()
	{
		AssemblyName name = typeof(Document2).Assembly.GetName();
		// Combines the assembly's name and version through a resource format string. The
		// constructor stores the result as the producer.
		return string.Format(ResourceStringDecoder.GetString(508450018), name.Name, name.Version);
	}

	internal static string AssemblyName()
	{
		return typeof(Document2).Assembly.GetName().Name;
	}

	internal static string AssemblyVersion()
	{
		return typeof(Document2).Assembly.GetName().Version?.ToString();
	}

	public static Document2 OpenStream(Stream stream, DocumentState state)
	{
		// Checks run in this order, stream, then state, then readability, before any parsing
		// starts.
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508450036));
		}
		if (state == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508450047));
		}
		if (!stream.CanRead)
		{
			throw new ArgumentException(ResourceStringDecoder.GetString(508121525));
		}
		return new PdfDocumentLoader(stream, state).OpenDocument();
	}

	public static Document2 OpenStream(Stream stream)
	{
		return Document2.OpenStream(stream, DocumentState.Create());
	}

	public static Document2 OpenFile(string path, DocumentState state)
	{
		path = Path.GetFullPath(path);
		// When state.IsEnabled() the file is opened read-only and shared for reading. Otherwise it
		// is opened read-write and not shared, which Write needs for a writable base stream.
		FileStream fileStream = new FileStream(path, FileMode.Open, state.IsEnabled() ? FileAccess.Read : FileAccess.ReadWrite, state.IsEnabled() ? FileShare.Read : FileShare.None);
		// On success the stream is not disposed here and stays with the returned document. Any
		// failure, including a missing engine, disposes it and rethrows.
		try
		{
			Document2 document = Document2.OpenStream(fileStream, state);
			document.Engine().SetSourceUri(new Uri(path));
			return document;
		}
		catch
		{
			fileStream.Dispose();
			throw;
		}
	}

	public static Document2 OpenFile(string path)
	{
		return Document2.OpenFile(path, DocumentState.Create());
	}

	private void ResetState()
	{
		// Iterates over a copy of the page set, clearing each page's pending flag before emptying
		// the set.
		foreach (DestinationObject page in this.PageSet().ToArray<DestinationObject>())
		{
			page.GetState().SetPending(false);
		}
		this.PageSet().Clear();
		this.SetLocked(false);
		AppearanceSet edits = this.PendingEdits();
		if (edits != null)
		{
			edits.Discard();
		}
		this.SetPendingEdits(null);
	}

	private ShapeAnnotation CreateStamp(string text, bool embedFont)
	{
		TextShaper shaper = new TextShaper();
		ShapeAnnotation result;
		try
		{
			// With embedFont the stamp uses a font loaded from an embedded resource stream;
			// otherwise it uses the default font. Both use a size of 10, drawn at a normalised
			// scale of 0.4.
			shaper.SetFontSpec(embedFont ? new StrokeStyle(new ColorValue(new FontDescriptor2(FontFile2.Load(PrivovanSoft.Common.ResourceUtils.GetStreamFactory(ResourceStringDecoder.GetString(508151094)), null, false))), 10.0) : new StrokeStyle(ColorValue.Default, 10.0));
			shaper.SetNormalizedScale(0.4);
			shaper.SetFontFace(ColorDefaults.Primary);
			shaper.AppendTextLine(text);
			// The stamp's width is the widest line advance and its height the total advance, so it
			// fits exactly the one line appended above.
			ShapeAnnotation stamp = new ShapeAnnotation(this, new Dimensions(shaper.GetMaxAdvance(), shaper.GetTotalAdvance()));
			stamp.GetCanvas().Clear();
			stamp.GetCanvas().DrawText(shaper, default(Mode));
			stamp.GetCanvas().Finish(false);
			result = stamp;
		}
		finally
		{
			((IDisposable)shaper).Dispose();
		}
		return result;
	}

	private static void ApplyStamp(DestinationObject page, ShapeAnnotation stamp, string link)
	{
		ObjectStore store = page.GetResources();
		// Pages with no resources, or with read-only resources, are left unstamped.
		if (store == null)
		{
			return;
		}
		if (NodeExtensions.ToKa(store).IsReadOnly)
		{
			return;
		}
		Matrix transform = page.GetTransform();
		transform.Reset();
		double offsetX = 5.0;
		Dimensions size = page.GetSize();
		// Places the stamp 5 units from the left and 5 units below the top edge, since y grows
		// upward. For example, a page height of 841.92 and a stamp height of 20 give offsetY =
		// 816.92.
		double offsetY = size.GetHeight() - stamp.GetSize().GetHeight() - 5.0;
		transform.Translate(offsetX, offsetY);
		double left = 0.0;
		double top = 0.0;
		size = stamp.GetSize();
		double width = size.GetWidth();
		size = stamp.GetSize();
		QuadBounds bounds = QuadBounds.FromCoordinates(left, top, width, size.GetHeight());
		// The stamp's own box is mapped through the same transform, so the link rectangle lines up
		// with the drawn text.
		bounds = transform.Transform(bounds);
		page.GetAnnotations().AddLink(bounds.MinX(), bounds.MinY(), bounds.Width(), bounds.Height()).GetAction().SetUri(link);
		PdfArray contents;
		PdfObject existing = DictionaryAccess.Find(NodeExtensions.ToKa(page), PdfName.Contents, true, new ObjectKind[]
		{
			ObjectKind.Stream,
			ObjectKind.Array
		});
		// Normalises /Contents to an indirect array. An existing single stream becomes its first
		// element, and a missing entry becomes an empty array.
		if ((contents = (existing as PdfArray)) == null)
		{
			contents = PdfArray.Create();
			XmlBinaryContent existingStream;
			if ((existingStream = (existing as XmlBinaryContent)) != null)
			{
				contents.Add(existingStream.AsIndirect(true));
			}
			NodeExtensions.ToKa(page)[PdfName.Contents] = contents.AsIndirect(true);
		}
		int index = 0;
		PdfName name;
		// Tries names built from index 0 upward and keeps the first one not already in the page's
		// texture cache, so existing resources are never overwritten.
		do
		{
			name = PdfName.Create(string.Format(ResourceStringDecoder.GetString(508159128), index++));
		} while (store.GetTextureCache().Contains(name));
		store.GetTextureCache().Add(name, stamp);
		XmlBinaryContent saveState = XmlBinaryContent.CreateEmpty();
		saveState.Filters().Add(FilterLevel.Flate);
		using (Stream stream = saveState.Open(OpenAccess.Write, OpenShare.None))
		{
			byte[] array = ObjectResolver.Encode(ColorFactory.GetDefault(), ResourceStringDecoder.GetString(508449994));
			stream.Write(array, 0, array.Length);
		}
		XmlBinaryContent drawStamp = XmlBinaryContent.CreateEmpty();
		drawStamp.Filters().Add(FilterLevel.Flate);
		using (Stream stream2 = drawStamp.Open(OpenAccess.Write, OpenShare.None))
		{
			ContentWriter contentWriter = new ContentWriter(stream2);
			contentWriter.Write(ResourceStringDecoder.GetString(508450003));
			// Writes the six matrix values so the stamp is drawn at the translated position. The
			// named resource is then referenced by the string formatted with that name.
			contentWriter.Write(new double[]
			{
				transform.GetM11(),
				transform.GetM12(),
				transform.GetM21(),
				transform.GetM22(),
				transform.GetOffsetX(),
				transform.GetOffsetY()
			});
			contentWriter.Write(string.Format(ResourceStringDecoder.GetString(508450014), name));
		}
		// The first stream goes before all existing content and the drawing stream after it.
		// Existing page content therefore runs between the two, and the stamp is drawn last, on
		// top.
		contents.Insert(0, saveState.AsIndirect(true));
		contents.Add(drawStamp.AsIndirect(true));
		page.MarkChanged();
	}

	public void Write()
	{
		// Requires a loaded document whose base stream can be written to, because the update is
		// appended to that same stream.
		if (this.Engine() == null || !this.Engine().BaseStream().CanWrite)
		{
			throw ExceptionFactory.InvalidOperationEmpty();
		}
		this.ResetState();
		if (Document2.GetDocumentFormat() != FormatDetector.DocumentFormat.Licensed)
		{
			this.AddStamps(null, null, false);
		}
		new PdfWriter2(this, this.Engine(), this.Options()).WriteIncremental();
		// The engine is marked saved only after the incremental write succeeds, and only then does
		// the one-shot writer run.
		this.Engine().MarkSaved();
		if (this.Writer() != null)
		{
			try
			{
				this.Writer().Write(this.Engine());
			}
			finally
			{
				this.SetWriter(null);
			}
		}
	}

	public void Save(Stream stream, SaveOptions saveOptions)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508449969));
		}
		if (saveOptions == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508449980));
		}
		// A SaveOptions without a handler cannot save anything, and a document with an empty page
		// tree is refused before any state is reset.
		if (saveOptions.GetSaveHandler() == null)
		{
			throw new NotSupportedException();
		}
		if (this.Info().Count == 0)
		{
			throw new InvalidOperationException(ResourceStringDecoder.GetString(508449927));
		}
		if (!stream.CanWrite)
		{
			throw new IOException(ResourceStringDecoder.GetString(508121193));
		}
		this.ResetState();
		if (Document2.GetDocumentFormat() != FormatDetector.DocumentFormat.Licensed)
		{
			// Stamps are added only for DocumentOptions saves, so image formats are not stamped
			// here. A null version compares false, so embedFont is true only for a version in the
			// PdfA1a..PdfA4f range.
			if (saveOptions is DocumentOptions)
			{
				// Null text and link make AddStamps fall back to its defaults.
				string text = null;
				string link = null;
				DocumentOptions documentOptions = saveOptions as DocumentOptions;
				bool embedFont = false;
				if (documentOptions != null)
				{
					ObjectType? version = documentOptions.GetVersion();
					embedFont = version >= ObjectType.PdfA1a && version <= ObjectType.PdfA4f;
				}
				this.AddStamps(text, link, embedFont);
			}
		}
		saveOptions.GetSaveHandler().Invoke(this, stream, saveOptions);
		// After a DocumentOptions save the old source URI is cleared. SaveToFile then sets it to
		// the new path.
		if (this.Engine() != null)
		{
			if (saveOptions is DocumentOptions)
			{
				this.Engine().SetSourceUri(null);
			}
		}
	}

	internal void AddStamps(string text, string link, bool embedFont)
	{
		// Empty or null text and link are replaced by defaults built from resource strings and,
		// for the text, the assembly name.
		if (string.IsNullOrEmpty(text))
		{
			text = ResourceStringDecoder.GetString(508132934) + Document2.AssemblyName() + ResourceStringDecoder.GetString(508132907);
		}
		if (string.IsNullOrEmpty(link))
		{
			link = ResourceStringDecoder.GetString(508121139);
		}
		// A single stamp is built once and shared by all pages, each of which gets its own
		// placement and link.
		ShapeAnnotation stamp = this.CreateStamp(text, embedFont);
		IEnumerator<DestinationObject> enumerator = this.Info().GetItems().GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				DestinationObject page = enumerator.Current;
				Document2.ApplyStamp(page, stamp, link);
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
	}

	public void SaveToStream(Stream stream)
	{
		this.Save(stream, DocumentOptions.Create());
	}

	public void SaveToFile(string path, SaveOptions saveOptions)
	{
		// FileMode.Create truncates an existing file. The file is opened read-write.
		FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
		try
		{
			this.Save(fileStream, saveOptions);
			if (this.Engine() != null)
			{
				if (saveOptions is DocumentOptions)
				{
					this.Engine().SetSourceUri(new Uri(Path.GetFullPath(path)));
				}
			}
		}
		catch
		{
			fileStream.Dispose();
			fileStream = null;
			throw;
		}
		finally
		{
			// Only non-DocumentOptions saves dispose the stream here. For a DocumentOptions save
			// it is left open and the source URI now names this path.
			if (!(saveOptions is DocumentOptions))
			{
				if (fileStream != null)
				{
					fileStream.Dispose();
				}
			}
		}
	}

	public void SaveAsImage(string path)
	{
		SaveOptions saveOptions;
		// The lowercased extension picks the format. Two extensions each map to JPEG and to TIFF,
		// one each to PNG, BMP and GIF, and the first match uses SaveOptions.CreateDefault.
		string extension = Path.GetExtension(path).ToLower();
		if (extension == ResourceStringDecoder.GetString(508129845))
		{
			saveOptions = SaveOptions.CreateDefault();
		}
		else if (extension == ResourceStringDecoder.GetString(508262198))
		{
			ImageSaveOptions pngOptions = new ImageSaveOptions();
			pngOptions.SetFormat(ImageFormat2.Png);
			saveOptions = pngOptions;
		}
		else if (extension == ResourceStringDecoder.GetString(508256118))
		{
			ImageSaveOptions bmpOptions = new ImageSaveOptions();
			bmpOptions.SetFormat(ImageFormat2.Bmp);
			saveOptions = bmpOptions;
		}
		else if (extension == ResourceStringDecoder.GetString(508249172))
		{
			ImageSaveOptions gifOptions = new ImageSaveOptions();
			gifOptions.SetFormat(ImageFormat2.Gif);
			saveOptions = gifOptions;
		}
		else if (extension == ResourceStringDecoder.GetString(508248841) || extension == ResourceStringDecoder.GetString(508248893))
		{
			ImageSaveOptions jpegOptions = new ImageSaveOptions();
			jpegOptions.SetFormat(ImageFormat2.Jpeg);
			saveOptions = jpegOptions;
		}
		else if (extension == ResourceStringDecoder.GetString(508262468) || extension == ResourceStringDecoder.GetString(508262432))
		{
			ImageSaveOptions tiffOptions = new ImageSaveOptions();
			tiffOptions.SetFormat(ImageFormat2.Tiff);
			saveOptions = tiffOptions;
		}
		else
		{
			// Any other extension saves with the document's own Options, which is a
			// DocumentOptions and so takes the stamping and source-URI path.
			saveOptions = this.Options();
		}
		this.SaveToFile(path, saveOptions);
	}

	public static bool SetLicenseKey(string key)
	{
		// Stores the key, then recomputes the static format from it. The return value is true for
		// Licensed or Limited, yet only Licensed skips stamping in Write and Save.
		DocumentModel.currentName = key;
		Document2.SetDocumentFormat(FormatDetector.Detect(key));
		return Document2.GetDocumentFormat() == FormatDetector.DocumentFormat.Licensed || Document2.GetDocumentFormat() == FormatDetector.DocumentFormat.Limited;
	}

	private PdfDictionary ResolveProperties()
	{
		return this.Properties();
	}

	private PdfArray GetResourceArray()
	{
		// Backs the resources HandlerSet with the catalog's OutputIntents array.
		return (PdfArray)DictionaryAccess.Find(this.Properties(), PdfName.OutputIntents, true, new ObjectKind[]
		{
			ObjectKind.Array
		});
	}

	private ObjectOwner CreateResourceArray()
	{
		// The new array is stored directly in the catalog, not as an indirect object.
		PdfArray array = PdfArray.Create();
		this.Properties()[PdfName.OutputIntents] = array;
		return array;
	}

	private void RemoveResourceArray()
	{
		this.Properties().Remove(PdfName.OutputIntents);
	}

	private ImageSet GetImageSet()
	{
		// Returns null when the catalog has no Outlines dictionary, so NodeList can call
		// CreateImageSet on demand.
		PdfDictionary dictionary = DictionaryAccess.Find(this.Properties(), PdfName.Outlines, true, new ObjectKind[]
		{
			ObjectKind.Dictionary
		}) as PdfDictionary;
		if (dictionary != null)
		{
			ImageSet imageSet = ImageSet.FromDictionary(dictionary);
			imageSet.Attach(this.Images());
			return imageSet;
		}
		return null;
	}

	private ImageSet CreateImageSet()
	{
		PdfDictionary dictionary = PdfDictionary.Create();
		// Unlike OutputIntents, this dictionary is stored as an indirect object and then attached
		// to the Images list.
		this.Properties()[PdfName.Outlines] = dictionary.AsIndirect(true);
		ImageSet imageSet = ImageSet.FromDictionary(dictionary);
		imageSet.Attach(this.Images());
		return imageSet;
	}

	private void RemoveImageSet()
	{
		this.Properties().Remove(PdfName.Outlines);
	}

	private PdfDictionary ResolveCatalog()
	{
		return this.Properties();
	}

	private readonly HandlerSet resources;

	private readonly AnnotationSet annotations;

	private readonly NodeList images;
}
