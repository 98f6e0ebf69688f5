/*
 * Wraps a page dictionary so the rest of the program can measure, draw on, flatten and copy a
 * page. Annotations live in the page's Annots array, which the HandlerSet reaches only through
 * three callbacks that read, create or remove it. Size and the rotation matrix both combine Rotate
 * with UserUnit. CreateAppearance applies pending edits, commits the builder, then stacks the
 * content streams and each annotation's appearance into one form under that matrix. WithParent
 * commits the same way, then copies page entries, annotations and any XFA form data into a target
 * document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal sealed class DestinationObject : ShapeElement2
{
	/// <summary>
	/// Annotation elements of this page; CreateAppearance draws them and WithParent copies them,
	/// both in collection order.
	/// </summary>
	private readonly AnnotationCollection2 children;

	/// <summary>
	/// Gives HandlerSet the three callbacks below rather than a fixed array, so it always works
	/// against whatever the Annots entry holds at the time of the call.
	/// </summary>
	private readonly HandlerSet storage;

	/// <summary>
	/// Cached builder, tied to the resource store it was made with; GetBuilder replaces it when
	/// that store differs, and ClearBuilderCache forces a rebuild on the next call.
	/// </summary>
	private LayerElement builder;

	/// <summary>
	/// Goes through NodeExtensions.GetOrCreate with the dictionary and a factory, unlike
	/// CreateDefault, which always constructs a fresh wrapper.
	/// </summary>
	internal static DestinationObject Create(PdfDictionary dictionary)
	{
		return NodeExtensions.GetOrCreate<DestinationObject>((ObjectOwner)dictionary, () => new DestinationObject(dictionary));
	}

	/// <summary>
	/// Builds a blank page: Type Page, an empty Resources dictionary and a MediaBox made from
	/// Document2.PageSize.
	/// </summary>
	internal static DestinationObject CreateDefault()
	{
		PdfDictionary dictionary = PdfDictionary.CreateNew();
		((ChangeTracker)dictionary).ResolveData();
		dictionary[PdfName.Type] = PdfName.Page;
		dictionary[PdfName.Resources] = PdfDictionary.CreateNew();
		dictionary[PdfName.MediaBox] = NodeExtensions.ToBa(Box.FromSize(Document2.PageSize));
		return new DestinationObject(dictionary);
	}

	private DestinationObject(PdfDictionary dictionary)
		: base(dictionary)
	{
		children = new AnnotationCollection2(this);
		storage = new HandlerSet(new Func<PdfArray>(GetStorageArray), new Func<ObjectOwner>(CreateStorageArray), new Action(RemoveStorageArray));
	}

	public AnnotationCollection2 GetChildren()
	{
		return children;
	}

	private PdfArray GetStorageArray()
	{
		return (PdfArray)DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.Annots, true, new ObjectKind[1] { ObjectKind.Array });
	}

	/// <summary>
	/// Stores a new empty array as the page's Annots entry and returns that same array.
	/// </summary>
	private ObjectOwner CreateStorageArray()
	{
		PdfArray array = PdfArray.Create();
		NodeExtensions.ToKa(this)[PdfName.Annots] = array;
		return array;
	}

	private void RemoveStorageArray()
	{
		NodeExtensions.ToKa(this).Remove(PdfName.Annots);
	}

	public HandlerSet GetStorage()
	{
		return storage;
	}

	/// <summary>
	/// Swaps width and height for every rotation other than 0 or 180, so 90, 270 and values that
	/// are not multiples of 90 all swap. Example: a 612 by 792 MediaBox with UserUnit 2 and Rotate
	/// -90 normalizes to 270 and yields 1584 by 1224.
	/// </summary>
	public Dimensions GetScaledSize()
	{
		Box mediaBox = base.GetBounds();
		double scale = GetZoomFactor();
		// C# % keeps the dividend's sign, so -90 % 360 is -90; adding 360 brings the value into
		// 0..359.
		int rotation = GetRotation() % 360;
		if (rotation < 0)
		{
			rotation += 360;
		}
		switch (rotation)
		{
		case 0:
		case 180:
			return new Dimensions(mediaBox.GetWidth() * scale, mediaBox.GetHeight() * scale);
		default:
			return new Dimensions(mediaBox.GetHeight() * scale, mediaBox.GetWidth() * scale);
		}
	}

	/// <summary>
	/// Maps page space into a box at the origin, scaled by UserUnit and turned by the page
	/// rotation. In a b c d e f order, the 90 case sends (x,y) to (s·(y−minY), s·(maxX−x)); with
	/// MediaBox 0 0 612 792 and s 1, corner (612,0) lands at (0,0) and (0,792) at (792,612),
	/// filling the 792 by 612 size GetScaledSize reports.
	/// </summary>
	public Matrix GetRotationMatrix()
	{
		Box mediaBox = base.GetBounds();
		double scale = GetZoomFactor();
		int rotation = GetRotation() % 360;
		if (rotation < 0)
		{
			rotation += 360;
		}
		switch (rotation)
		{
		case 90:
			return new Matrix(0.0, 0.0 - scale, scale, 0.0, (0.0 - mediaBox.GetMinY()) * scale, mediaBox.GetMaxX() * scale);
		case 180:
			return new Matrix(0.0 - scale, 0.0, 0.0, 0.0 - scale, mediaBox.GetMaxX() * scale, mediaBox.GetMaxY() * scale);
		case 270:
			return new Matrix(0.0, scale, 0.0 - scale, 0.0, mediaBox.GetMaxY() * scale, (0.0 - mediaBox.GetMinX()) * scale);
		// Covers 0 and any angle other than 90, 180 or 270: it only moves (minX, minY) to the
		// origin and scales, with no turn.
		default:
			return new Matrix(scale, 0.0, 0.0, scale, (0.0 - mediaBox.GetMinX()) * scale, (0.0 - mediaBox.GetMinY()) * scale);
		}
	}

	/// <summary>
	/// UserUnit of the page, or 1.0 when the entry is missing.
	/// </summary>
	public double GetZoomFactor()
	{
		return DictionaryAccess.GetValueOrDefault<LiteralParser>(NodeExtensions.ToKa(this), PdfName.UserUnit, LiteralParser.Create(1.0)).GetValue();
	}

	public void SetZoomFactor(double value)
	{
		// Zero and negative values are refused before anything is written, so a value stored here
		// is always positive.
		if (value <= 0.0)
		{
			throw ExceptionFactory.OutOfRangeWithCount(new object[3]
			{
				ResourceStringDecoder.GetString(508172735),
				value,
				0
			});
		}
		NodeExtensions.ToKa(this)[PdfName.UserUnit] = LiteralParser.Create(value);
	}

	/// <summary>
	/// Compares by reference, so the cache survives only while ResolveParentPage returns the same
	/// store instance; otherwise a new LayerElement is made over the current resources.
	/// </summary>
	public LayerElement GetBuilder()
	{
		ObjectStore resources = ResolveParentPage();
		if (builder == null || (object)builder.GetResourceStore() != (object)resources)
		{
			builder = LayerElement.Create(this, resources);
		}
		return builder;
	}

	internal void ClearBuilderCache()
	{
		builder = null;
	}

	/// <summary>
	/// Takes the first Resources dictionary found along EnumerateChain from this page, in line with
	/// PDF's rule that pages may inherit resources from ancestors; with none anywhere,
	/// ObjectStore.Shared is used.
	/// </summary>
	internal ObjectStore ResolveParentPage()
	{
		PdfDictionary resources = DictionaryAccess.EnumerateChain(NodeExtensions.ToKa(this), true)
			.Select(dictionary => DictionaryAccess.GetIndirectValue(dictionary, PdfName.Resources, true, new ObjectKind[1] { ObjectKind.Dictionary }))
			.OfType<PdfDictionary>()
			.FirstOrDefault();
		if (resources == null)
		{
			return ObjectStore.Shared;
		}
		return ObjectStore.Create(resources);
	}

	/// <summary>
	/// Flattens the page into one ShapeAnnotation form for the given document, carrying its
	/// content, resources and annotation appearances.
	/// </summary>
	public ShapeAnnotation CreateAppearance(Document2 document)
	{
		Document2 owner = ((ChangeTracker)((ObjectBase)this).Source()).EnsureWritable();
		// Pending edits whose target's GetResources() is this page are applied first, and an
		// unlocked document's builder is committed, so the copied content includes both.
		if (owner.PendingEdits() != null && (object)owner.PendingEdits().GetTarget().GetResources() == this)
		{
			owner.PendingEdits().Apply();
		}
		if (!owner.IsLocked() && owner.PageSet().Contains(this))
		{
			GetBuilder().Commit(false);
		}
		// The form is sized by the unrotated MediaBox; the matrix from GetRotationMatrix then
		// turns and scales it.
		Box mediaBox = base.GetBounds();
		ShapeAnnotation appearance = new ShapeAnnotation(document, new Dimensions(mediaBox.GetWidth(), mediaBox.GetHeight()));
		appearance.SetMatrix(GetRotationMatrix());
		PdfDictionary resources = NodeExtensions.ToKa(ResolveParentPage());
		// Resources come from the page or its nearest ancestor and are passed through ApplyScope
		// for the target document.
		NodeExtensions.ToKa(appearance)[PdfName.Resources] = ScopeExtensions.ApplyScope((ChangeTracker)resources, document);
		PdfObject contents = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.Contents, true, new ObjectKind[2]
		{
			ObjectKind.Stream,
			ObjectKind.Array
		});
		// An array of content streams is joined in array order through a memory buffer; entries
		// whose owner is not XmlBinaryContent are skipped, and each stream is rewound before
		// copying.
		if (contents is PdfArray array)
		{
			IEnumerable<XmlBinaryContent> enumerable = ((IEnumerable<PdfObject>)array).Select(entry => entry.GetOwner()).OfType<XmlBinaryContent>();
			MemoryStream memoryStream = new MemoryStream();
			foreach (XmlBinaryContent item in enumerable)
			{
				Stream stream = item.Open(OpenAccess.Read, OpenShare.None);
				try
				{
					stream.Seek(0L, SeekOrigin.Begin);
					stream.CopyTo(memoryStream);
					memoryStream.WriteByte((byte)'\n');
				}
				finally
				{
					stream?.Dispose();
				}
			}
			XmlBinaryContent target = NodeExtensions.ToKa(appearance).GetStream();
			// The appearance stream gets Flate as its only filter, replacing whatever filters it
			// had.
			target.Filters().Clear();
			target.Filters().Add(FilterLevel.Flate);
			Stream stream2 = target.Open(OpenAccess.Write, OpenShare.None);
			try
			{
				memoryStream.Seek(0L, SeekOrigin.Begin);
				memoryStream.CopyTo(stream2);
			}
			finally
			{
				stream2?.Dispose();
			}
		}
		else if (contents is XmlBinaryContent content)
		{
			// A single content stream is copied straight across without a buffer; with no Contents
			// entry at all the appearance stream is left untouched.
			XmlBinaryContent target = NodeExtensions.ToKa(appearance).GetStream();
			target.Filters().Clear();
			target.Filters().Add(FilterLevel.Flate);
			using Stream stream3 = content.Open(OpenAccess.Read, OpenShare.None);
			using Stream destination = target.Open(OpenAccess.Write, OpenShare.None);
			stream3.CopyTo(destination);
		}
		// Each annotation that has an appearance is drawn in its own group, translated to the
		// lower-left corner of its GetPoints box; annotations without one are skipped.
		if (GetChildren().Count > 0)
		{
			LayerElement contentBuilder = appearance.GetContentBuilder();
			contentBuilder.Reset();
			foreach (Element3 item2 in GetChildren())
			{
				ShapeAnnotation childAppearance = item2.GetLayer().GetAppearance();
				if (childAppearance != null)
				{
					LayoutNode2 group = ((LayoutNode2)contentBuilder).GetChildren().AddGroup((Element2)null);
					Box points = item2.GetPoints();
					group.SetTransform(new Matrix(1.0, 0.0, 0.0, 1.0, points.GetMinX(), points.GetMinY()));
					group.GetChildren().AddForm(childAppearance, (Element2)null);
				}
			}
			contentBuilder.Commit(false);
		}
		return appearance;
	}

	/// <summary>
	/// Builds a new page dictionary accepted into the target document, filled from this page's
	/// entries.
	/// </summary>
	internal override ShapeElement2 WithParent(Document2 target, bool inheritResources = true)
	{
		PdfDictionary source = NodeExtensions.ToKa(this);
		Document2 owner = ((ChangeTracker)source).EnsureWritable();
		// Commits this page's builder first when its document is unlocked and lists the page, so
		// the copied Contents include pending drawing.
		if (!owner.IsLocked() && owner.PageSet().Contains(this))
		{
			GetBuilder().Commit(false);
		}
		PdfDictionary copy = PdfDictionary.CreateNew();
		copy.ResolveData();
		((ChangeTracker)copy).GetData().Accept(target);
		copy[PdfName.Type] = PdfName.Page;
		DestinationObject page = Create(copy);
		// The page's own Resources win; otherwise, only when inheritResources is set, the first
		// Resources found along EnumerateChain(source, false) is copied.
		if (DictionaryAccess.GetIndirectValue(source, PdfName.Resources, true, new ObjectKind[1] { ObjectKind.Dictionary }) is PdfDictionary resources)
		{
			copy[PdfName.Resources] = ScopeExtensions.ApplyScope((ChangeTracker)resources, target).CopyWithFlag(false);
		}
		else if (inheritResources)
		{
			PdfDictionary inherited = DictionaryAccess.EnumerateChain(source, false)
				.Select(dictionary => (PdfDictionary)DictionaryAccess.GetIndirectValue(dictionary, PdfName.Resources, true, new ObjectKind[1] { ObjectKind.Dictionary }))
				.OfType<PdfDictionary>()
				.FirstOrDefault();
			if (inherited != null)
			{
				copy[PdfName.Resources] = ScopeExtensions.ApplyScope((ChangeTracker)inherited, target).CopyWithFlag(false);
			}
		}
		// Dictionary, array and stream values go through ApplyScope for the target and
		// CopyWithFlag(false), while numbers and names such as Rotate, Dur, StructParents, Tabs
		// and UserUnit are stored as they are.
		if (DictionaryAccess.GetIndirectValue(source, PdfName.MediaBox, true, new ObjectKind[1] { ObjectKind.Array }) is PdfArray mediaBox)
		{
			copy[PdfName.MediaBox] = ScopeExtensions.ApplyScope((ChangeTracker)mediaBox, target).CopyWithFlag(false);
		}
		if (DictionaryAccess.GetIndirectValue(source, PdfName.CropBox, true, new ObjectKind[1] { ObjectKind.Array }) is PdfArray cropBox)
		{
			copy[PdfName.CropBox] = ScopeExtensions.ApplyScope((ChangeTracker)cropBox, target).CopyWithFlag(false);
		}
		if (DictionaryAccess.GetIndirectValue(source, PdfName.BleedBox, true, new ObjectKind[1] { ObjectKind.Array }) is PdfArray bleedBox)
		{
			copy[PdfName.BleedBox] = ScopeExtensions.ApplyScope((ChangeTracker)bleedBox, target).CopyWithFlag(false);
		}
		if (DictionaryAccess.GetIndirectValue(source, PdfName.TrimBox, true, new ObjectKind[1] { ObjectKind.Array }) is PdfArray trimBox)
		{
			copy[PdfName.TrimBox] = ScopeExtensions.ApplyScope((ChangeTracker)trimBox, target).CopyWithFlag(false);
		}
		if (DictionaryAccess.GetIndirectValue(source, PdfName.ArtBox, true, new ObjectKind[1] { ObjectKind.Array }) is PdfArray artBox)
		{
			copy[PdfName.ArtBox] = ScopeExtensions.ApplyScope((ChangeTracker)artBox, target).CopyWithFlag(false);
		}
		if (DictionaryAccess.GetIndirectValue(source, PdfName.BoxColorInfo, true, new ObjectKind[1] { ObjectKind.Dictionary }) is PdfDictionary boxColorInfo)
		{
			copy[PdfName.BoxColorInfo] = ScopeExtensions.ApplyScope((ChangeTracker)boxColorInfo, target).CopyWithFlag(false);
		}
		if (DictionaryAccess.GetIndirectValue(source, PdfName.Contents, true, new ObjectKind[2]
		{
			ObjectKind.Stream,
			ObjectKind.Array
		}) is ChangeTracker contents)
		{
			copy[PdfName.Contents] = ScopeExtensions.ApplyScope(contents, target).CopyWithFlag(false);
		}
		if (DictionaryAccess.GetIndirectValue(source, PdfName.Rotate, true, new ObjectKind[1] { ObjectKind.Number }) is PdfNumber rotate)
		{
			copy[PdfName.Rotate] = rotate;
		}
		if (DictionaryAccess.GetIndirectValue(source, PdfName.Thumb, true, new ObjectKind[1] { ObjectKind.Stream }) is XmlBinaryContent thumb)
		{
			copy[PdfName.Thumb] = ScopeExtensions.ApplyScope((ChangeTracker)thumb, target).CopyWithFlag(false);
		}
		if (DictionaryAccess.GetIndirectValue(source, PdfName.Dur, true, new ObjectKind[1] { ObjectKind.Number }) is LiteralParser duration)
		{
			copy[PdfName.Dur] = duration;
		}
		if (DictionaryAccess.GetIndirectValue(source, PdfName.Trans, true, new ObjectKind[1] { ObjectKind.Dictionary }) is PdfDictionary transition)
		{
			copy[PdfName.Trans] = ScopeExtensions.ApplyScope((ChangeTracker)transition, target).CopyWithFlag(false);
		}
		if (DictionaryAccess.GetIndirectValue(source, PdfName.Metadata, true, new ObjectKind[1] { ObjectKind.Stream }) is XmlBinaryContent metadata)
		{
			copy[PdfName.Metadata] = ScopeExtensions.ApplyScope((ChangeTracker)metadata, target).CopyWithFlag(false);
		}
		if (DictionaryAccess.GetIndirectValue(source, PdfName.StructParents, true, new ObjectKind[1] { ObjectKind.Number }) is LiteralParser structParents)
		{
			copy[PdfName.StructParents] = structParents;
		}
		if (DictionaryAccess.GetIndirectValue(source, PdfName.Tabs, true, new ObjectKind[1] { ObjectKind.Name }) is PdfName tabs)
		{
			copy[PdfName.Tabs] = tabs;
		}
		if (DictionaryAccess.GetIndirectValue(source, PdfName.UserUnit, true, new ObjectKind[1] { ObjectKind.Number }) is LiteralParser userUnit)
		{
			copy[PdfName.UserUnit] = userUnit;
		}
		if (DictionaryAccess.GetIndirectValue(source, PdfName.Group, true, new ObjectKind[1] { ObjectKind.Dictionary }) is PdfDictionary group)
		{
			copy[PdfName.Group] = ScopeExtensions.ApplyScope((ChangeTracker)group, target).CopyWithFlag(false);
		}
		// Annotations are copied one by one, and CreateChild returning null drops one. A form
		// field is kept only when ResolvePath with the source field's path returns 0 on the copy,
		// and only kept fields set hasFields and hasSignatures.
		bool hasFields = false;
		bool hasSignatures = false;
		foreach (Element3 item in GetChildren())
		{
			Element3 childCopy = item.CreateChild(target);
			if (childCopy == null)
			{
				continue;
			}
			if (item is IStyleItem)
			{
				IStyleItem field = (IStyleItem)item;
				if (((IStyleItem)childCopy).ResolvePath(field.BuildPath()) != 0)
				{
					continue;
				}
				hasFields = true;
				hasSignatures |= field is ElementHost;
			}
			page.GetChildren().Add(childCopy);
		}
		if (hasFields)
		{
			// Form-level XFA data is copied only when some field was kept and the target form has
			// no XFA entry yet, so an existing one is never replaced.
			if (((ObjectBase)target.Fonts()).Source() is PdfDictionary targetForm && ((ObjectBase)owner.Fonts()).Source() is PdfDictionary sourceForm && !targetForm.ContainsKey(PdfName.XFA) && DictionaryAccess.GetIndirectValue(sourceForm, PdfName.XFA, true, new ObjectKind[2]
			{
				ObjectKind.Array,
				ObjectKind.Stream
			}) is ChangeTracker xfa)
			{
				targetForm[PdfName.XFA] = ScopeExtensions.ApplyScope(xfa, target).CopyWithFlag(false);
			}
			// Kept ElementHost fields set flag value 1 on the target's form object through
			// SetFlags.
			if (hasSignatures)
			{
				target.Fonts().SetFlags(1);
			}
		}
		return page;
	}
}
