/*
 * Exposes the document's interactive form fields as one flat, editable list and creates new fields
 * on pages. Enumeration starts at the Fields array of the dictionary obtained from
 * document.Fonts() and descends through Kids, yielding only leaf widget nodes. Each Add method
 * puts the widget on its page, registers it at top level through AttachItem, then gives it a
 * numbered name. AttachItem and DetachItem bump a shared version counter, so an enumeration
 * already under way fails instead of reading a changed tree. When the Fields array becomes empty,
 * the AcroForm entry is dropped from the document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[System.Runtime.InteropServices.ComVisible(false)]
internal sealed class ShapeCollection : ListBase<IStyleItem>, IList, ICollection, IEnumerable
{
	private readonly Document2 document;

	/// <summary>
	/// Requested field name, read only by AddDimension; null or whitespace there means a generated
	/// name is used.
	/// </summary>
	private string filterText;

	/// <summary>
	/// Incremented by every attach and detach; EnumerateChildren compares it on each step to detect
	/// changes made during an enumeration.
	/// </summary>
	private int version;

	internal ShapeCollection(Document2 document)
	{
		this.document = document;
	}

	internal override ObjectOwner NodeSource() => throw new NotSupportedException();

	/// <summary>
	/// Walks the whole field tree on every call, so the cost grows with the number of fields.
	/// </summary>
	private protected override int Count() => EnumerateChildren().Count();

	private protected override bool IsReadOnly() => false;

	internal PdfArray? GetChildList()
	{
		// Null when there is no form dictionary, and EnumerateItems treats a null array as having
		// no fields.
		PdfDictionary? form = NodeExtensions.ToKa(document.Fonts());
		return (PdfArray?)(form != null ? DictionaryAccess.GetIndirectValue(form, PdfName.Fields, true, new[] { ObjectKind.Array }) : null);
	}

	/// <summary>
	/// Compares the name with each item's BuildPath result using ordinal equality, and returns the
	/// first match or null.
	/// </summary>
	public IStyleItem? this[string name] => this.FirstOrDefault(item => string.Equals(name, item.BuildPath()));

	public string GetFilterText() => filterText;

	public void SetFilterText(string text) => filterText = text;

	private static IEnumerable<IStyleItem> EnumerateItems(PdfArray array)
	{
		// A null Fields array yields nothing.
		if (array == null)
		{
			yield break;
		}
		for (int index = 0; index < array.Count; index++)
		{
			PdfDictionary node = (PdfDictionary)ArrayAccess.GetItem(array, index, new[] { ObjectKind.Dictionary });
			// A node with Kids is an intermediate field and is only descended into; a node without
			// Kids is yielded only when its Subtype is Widget, and other leaves are skipped.
			if (DictionaryAccess.GetIndirectValue(node, PdfName.Kids, true, new[] { ObjectKind.Array }) is PdfArray kids)
			{
				foreach (IStyleItem child in EnumerateItems(kids))
				{
					yield return child;
				}
			}
			else if (DictionaryAccess.GetValueOrDefault(node, PdfName.Subtype, PdfName.Empty).Equals(PdfName.Widget))
			{
				yield return IStyleItem.CreateFrom(node);
			}
		}
	}

	internal static IEnumerable<IStyleItem> EnumerateItems(PdfDictionary? node)
	{
		// Starts from the node's own Kids rather than from the form; a null node or one without
		// Kids gives an empty sequence.
		if (!((node != null ? DictionaryAccess.GetIndirectValue(node, PdfName.Kids, true, new[] { ObjectKind.Array }) : null) is PdfArray kids))
		{
			return Array.Empty<IStyleItem>();
		}
		return EnumerateItems(kids);
	}

	private protected override IEnumerable<IStyleItem> EnumerateChildren()
	{
		// Captured once, but because the iterator is lazy the check runs each time the caller
		// advances: a DetachItem inside a foreach over this collection makes the next step throw.
		int expectedVersion = version;
		foreach (IStyleItem item in EnumerateItems(GetChildList()))
		{
			if (expectedVersion != version)
			{
				throw ExceptionFactory.InvalidOperation();
			}
			yield return item;
		}
	}

	private protected override void InsertItem(int index, IStyleItem item)
	{
		throw new NotSupportedException();
	}

	private protected override void RemoveAt(int index)
	{
		// Removal is first tried through the collection returned by GetResources; only when that
		// is null or its Remove returns false does InitializeFromChildren run. Signature fields
		// then reset the signature flags to 0.
		IStyleItem item = this[index];
		if ((item.GetResources()?.GetChildren().Remove(item) == true))
		{
			return;
		}
		item.InitializeFromChildren();
		if (item is ElementHost)
		{
			document.Fonts().SetSignatureFlags(0);
		}
	}

	internal void DetachItem(PdfDictionary field)
	{
		// Bumped before any change, so live enumerations fail rather than see a half-detached
		// tree.
		version++;
		// Climbs the parent chain. The field is unlinked from its parent's Kids, and if the parent
		// still lists widgets the walk stops. Otherwise the now-empty parent is detached in turn.
		// Example: a widget that is the only child of a top-level parent removes both, and the
		// parent is then taken out of Fields.
		while ((DictionaryAccess.GetIndirectValue(field, PdfName.Parent, true, new[] { ObjectKind.Dictionary }) is PdfDictionary parent))
		{
			field.Remove(PdfName.Parent);
			if (DictionaryAccess.GetIndirectValue(parent, PdfName.Kids, true, new[] { ObjectKind.Array }) is PdfArray kids)
			{
				kids.Remove(field.GetData());
				if (EnumerateItems(kids).Any())
				{
					return;
				}
			}
			field = parent;
		}
		// Reached only when the chain was emptied up to a top-level node, which is then removed
		// from Fields.
		PdfArray? fields = GetChildList();
		fields?.Remove(field.GetData());
		// An empty Fields array removes the whole AcroForm entry from the document; a missing
		// array leaves it in place.
		if (fields?.Count == 0)
		{
			document.Properties().Remove(PdfName.AcroForm);
		}
	}

	internal void AttachItem(PdfDictionary field, PdfDictionary parent)
	{
		version++;
		// With a parent, the field joins the parent's Kids (created on demand, with no duplicates)
		// and gets a Parent back-reference. Without a parent it is added once to the top-level
		// Fields, and NeedAppearances is set.
		if (parent != null)
		{
			if (!(DictionaryAccess.GetIndirectValue(parent, PdfName.Kids, true, new[] { ObjectKind.Array }) is PdfArray kids))
			{
				kids = PdfArray.Create();
				parent[PdfName.Kids] = kids;
			}
			if (!kids.Contains(field.GetData()))
			{
				kids.Add(field.GetData());
			}
			field[PdfName.Parent] = parent.GetData();
		}
		else
		{
			document.Fonts().SetNeedAppearances(true);
			if (!GetChildList().Contains(field.GetData()))
			{
				GetChildList().Add(field.GetData());
			}
		}
	}

	private PdfString CreateUniqueName(string baseName)
	{
		// Numbering starts at 1 and rises until no listed field has that path. Example: with Form
		// Text-1 and Form Text-2 present, baseName Form Text yields Form Text-3.
		int num = 0;
		string candidate;
		do
		{
			candidate = $"{baseName}-{++num}";
		}
		while (EnumerateChildren().Any(item => string.Equals(item.BuildPath(), candidate)));
		return PdfString.FromText(candidate);
	}

	public StampAnnotation AddLabel(DestinationObject page, double x, double y, double width, double height)
	{
		if (page == null)
		{
			throw new ArgumentNullException("page");
		}
		Box frame = Box.FromOriginSize(x, y, new Dimensions(width, height));
		StampAnnotation field = StampAnnotation.CreateDefault();
		page.GetChildren().Add(field);
		// Attaching happens before naming, so the new widget, which has no T yet, is already part
		// of the scan in CreateUniqueName.
		AttachItem(NodeExtensions.ToKa(field), null);
		NodeExtensions.ToKa(field)[PdfName.T] = CreateUniqueName("Form Text");
		field.SetPoints(frame);
		field.SetHidden2(true);
		field.GetLayer().SetBorderColor(new ColorEntry(NumericValue.GetContext(), 0.75));
		field.GetLayer().SetTextColor(ColorValue.TextDefault);
		field.GetLayer().SetFontSize(12.0);
		field.GetLayer().Release();
		return field;
	}

	public MarkerElement AddMarker(DestinationObject page, double x, double y, double width, double height)
	{
		if (page == null)
		{
			throw new ArgumentNullException("page");
		}
		Box frame = Box.FromOriginSize(x, y, new Dimensions(width, height));
		MarkerElement field = MarkerElement.CreateDefault();
		page.GetChildren().Add(field);
		AttachItem(NodeExtensions.ToKa(field), null);
		NodeExtensions.ToKa(field)[PdfName.T] = CreateUniqueName("Form Textbox");
		field.SetPoints(frame);
		field.SetHidden2(true);
		field.GetLayer().SetBackgroundColor(ColorDefaults.Background);
		field.GetLayer().SetBorderColor(ColorDefaults.Border);
		((AppearanceSet)field.GetLayer()).SetFieldName(ElementKey.Default);
		field.GetLayer().Release();
		return field;
	}

	public CalloutElement AddCallout(DestinationObject page, double x, double y, double width, double height)
	{
		if (page == null)
		{
			throw new ArgumentNullException("page");
		}
		Box frame = Box.FromOriginSize(x, y, new Dimensions(width, height));
		CalloutElement field = CalloutElement.CreateDefault();
		page.GetChildren().Add(field);
		AttachItem(NodeExtensions.ToKa(field), null);
		NodeExtensions.ToKa(field)[PdfName.T] = CreateUniqueName("Form Button");
		field.SetPoints(frame);
		field.SetHidden2(true);
		field.GetLayer().SetTextColor(ColorValue.ControlDefault);
		field.GetLayer().SetFontSize(12.0);
		((AppearanceSet)field.GetLayer()).Release();
		return field;
	}

	public ItemGroup2 AddSymbol(DestinationObject page, double x, double y, double width, double height)
	{
		if (page == null)
		{
			throw new ArgumentNullException("page");
		}
		Box frame = Box.FromOriginSize(x, y, new Dimensions(width, height));
		ItemGroup2 field = ItemGroup2.CreateDefault();
		page.GetChildren().Add(field);
		AttachItem(NodeExtensions.ToKa(field), null);
		NodeExtensions.ToKa(field)[PdfName.T] = CreateUniqueName("Form Checkbox");
		field.SetPoints(frame);
		field.SetHidden2(true);
		field.GetLayer().SetTextColor(ColorValue.ControlDefault);
		field.GetLayer().SetFontSize(12.0);
		((AppearanceSet)field.GetLayer()).Release();
		return field;
	}

	public DimensionElement AddDimension(DestinationObject page, double x, double y, double width, double height)
	{
		if (page == null)
		{
			throw new ArgumentNullException("page");
		}
		Box frame = Box.FromOriginSize(x, y, new Dimensions(width, height));
		DimensionElement field = DimensionElement.CreateDefault();
		page.GetChildren().Add(field);
		AttachItem(NodeExtensions.ToKa(field), null);
		// The filter text acts as the requested name. Every existing field whose path equals it is
		// collected; none are collected when it is blank.
		IStyleItem[] array = (!string.IsNullOrWhiteSpace(GetFilterText()) ? EnumerateChildren().Where(item => string.Equals(item.BuildPath(), GetFilterText())).ToArray() : Array.Empty<IStyleItem>());
		bool hasOtherKind = array.Any(item => !(item is DimensionElement));
		string name;
		// If all matches are DimensionElement, the new field takes the same name and joins them.
		// If the name is blank or used by another kind, a fresh Form Signature-n is generated;
		// otherwise the unused filter text is taken as is. Example: filter X with two
		// DimensionElement fields named X gives X; with one checkbox named X it gives Form
		// Signature-1 if that name is free.
		if (array.Length != 0 && !hasOtherKind)
		{
			new ElementKey(array.Length.ToString());
			name = GetFilterText();
		}
		else
		{
			new ElementKey(PdfName.FromString(ResourceStringDecoder.GetString(508198427)));
			if (string.IsNullOrWhiteSpace(GetFilterText()) | hasOtherKind)
			{
				int num = 0;
				do
				{
					name = $"Form Signature-{++num}";
				}
				while (EnumerateChildren().Any(item => string.Equals(item.BuildPath(), name)));
			}
			else
			{
				name = GetFilterText();
			}
		}
		field.SetPoints(frame);
		((AppearanceSet)field.GetLayer()).SetFieldName(ElementKey.Default);
		field.SetHidden2(true);
		// The chosen name goes through ValidateName instead of being written to T directly as the
		// other Add methods do.
		field.ValidateName(name);
		field.GetLayer().Release();
		return field;
	}

	public ElementHost AddLayerNode()
	{
		// Unlike AddPad this needs no page. The field goes on the first entry of document.Info(),
		// and First throws InvalidOperationException when that sequence is empty. The field gets a
		// zero-size rectangle.
		ElementHost pdf_01 = ElementHost.CreateSignatureField();
		document.Info().First().GetChildren()
			.Add(pdf_01);
		AttachItem(NodeExtensions.ToKa(pdf_01), null);
		// Methods that create a signature field set the signature flags to 1, while RemoveAt of a
		// signature field and RefreshLinks set them to 0.
		document.Fonts().SetSignatureFlags(1);
		NodeExtensions.ToKa(pdf_01)[PdfName.T] = CreateUniqueName("Unfilterable");
		pdf_01.SetRect(0.0, 0.0, 0.0, 0.0);
		((AppearanceSet)pdf_01.GetLayer()).Release();
		return pdf_01;
	}

	public ElementHost AddPad(DestinationObject page, double x, double y, double width, double height)
	{
		if (page == null)
		{
			throw new ArgumentNullException("page");
		}
		Box frame = Box.FromOriginSize(x, y, new Dimensions(width, height));
		ElementHost field = ElementHost.CreateSignatureField();
		page.GetChildren().Add(field);
		AttachItem(NodeExtensions.ToKa(field), null);
		document.Fonts().SetSignatureFlags(1);
		NodeExtensions.ToKa(field)[PdfName.T] = CreateUniqueName("Unfilterable");
		field.SetPoints(frame);
		field.SetHidden2(true);
		((AppearanceSet)field.GetLayer()).Release();
		return field;
	}

	public SurfaceElement AddSurface(DestinationObject page, double x, double y, double width, double height)
	{
		if (page == null)
		{
			throw new ArgumentNullException("page");
		}
		Box frame = Box.FromOriginSize(x, y, new Dimensions(width, height));
		SurfaceElement field = SurfaceElement.CreateDefault();
		page.GetChildren().Add(field);
		AttachItem(NodeExtensions.ToKa(field), null);
		NodeExtensions.ToKa(field)[PdfName.T] = CreateUniqueName("Form List Box");
		field.SetPoints(frame);
		field.SetHidden2(true);
		field.GetLayer().SetTextColor(ColorValue.ControlDefault);
		field.GetLayer().SetFontSize(12.0);
		((AppearanceSet)field.GetLayer()).Release();
		return field;
	}

	public void RefreshLinks()
	{
		foreach (DestinationObject item in document.Info())
		{
			foreach (Element3 item2 in item.GetChildren())
			{
				// Points each annotation's P entry at the page that holds it.
				NodeExtensions.ToKa(item2)[PdfName.P] = NodeExtensions.ToKa(item).CopyWithFlag(true);
				if (item2 is IStyleItem field)
				{
					// For form widgets, the topmost ancestor in the chain (Last of EnumerateChain)
					// is re-attached to Fields. AttachItem skips one already present, so repeated
					// calls add no duplicates.
					AttachItem(DictionaryAccess.EnumerateChain(NodeExtensions.ToKa(field), true).Last(), null);
				}
			}
		}
		document.Fonts().SetSignatureFlags(0);
	}
}
