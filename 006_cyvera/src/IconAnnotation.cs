/*
 * Wraps a PDF file-attachment annotation dictionary and reads and writes its icon name and its
 * Contents entry, which may be a plain string or a rich-text dictionary. UpdateAppearance builds
 * the normal appearance from an embedded drawing chosen by icon kind. It stores the drawing's
 * content in the document's stream cache under a hex-encoded key made from the kind and the
 * colour, and recolours some of its clip regions. It wraps the drawing in a transparency group
 * when opacity is not 1.
 */
using System;
using System.IO;
using System.Linq;
using PrivovanSoft.Common;

internal sealed class IconAnnotation : AnnotationBase
{
	private IconAnnotation (PdfDictionary dictionary) : base (dictionary)
	{
		// The cache lives in the inherited appearance field, and GetAppearanceCache casts it back,
		// so this field must stay an AppearanceCache.
		this.appearance = new AppearanceCache (this);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override AnnotationSubtype GetSubtype ()
	{
		return AnnotationSubtype.FileAttachment;
	}
	public AppearanceCache GetAppearanceCache ()
	{
		return (AppearanceCache)this.appearance;
	}
	public string GetIconName ()
	{
		PdfString str = DictionaryAccess.GetValue (NodeExtensions.ToKa (this), PdfName.IconName, true, new ObjectKind[] { ObjectKind.String }) as PdfString;
		// A missing entry, or one that is not a PdfString, yields null.
		if (str == null) {
			return null;
		}
		return str.ToString ();
	}
	public void SetIconName (string name)
	{
		// Null or empty clears the entry instead of storing an empty string.
		if (string.IsNullOrEmpty (name)) {
			NodeExtensions.ToKa (this).Remove (PdfName.IconName);
			return;
		}
		NodeExtensions.ToKa (this) [PdfName.IconName] = PdfString.FromText (name);
	}
	public RichTextValue GetContentsObject ()
	{
		PdfDictionary dictionary = DictionaryAccess.GetValue (NodeExtensions.ToKa (this), PdfName.Contents, true, new ObjectKind[] { ObjectKind.Dictionary, ObjectKind.String }) as PdfDictionary;
		// A Contents entry held as a plain string also lands here, so this returns null for it.
		// GetTextContents reads both forms.
		if (dictionary == null) {
			return null;
		}
		return RichTextValue.FromDictionary (dictionary);
	}
	internal void SetContentsObject (RichTextValue value)
	{
		if (value == null) {
			throw new ArgumentNullException (ResourceStringDecoder.GetString (508155876));
		}
		NodeExtensions.ToKa (this) [PdfName.Contents] = NodeExtensions.ToKa (value).GetReference (true);
	}
	public RichTextValue CreateTextContents (string text)
	{
		RichTextValue contents = RichTextValue.Create ();
		contents.SetText (text);
		NodeExtensions.ToKa (this) [PdfName.Contents] = NodeExtensions.ToKa (contents).GetReference (true);
		// Only this setter invalidates the cached appearance. SetContentsObject and
		// SetTextContents leave it as it is.
		this.appearance.Invalidate ();
		return contents;
	}
	public string GetTextContents ()
	{
		PdfObject value = DictionaryAccess.GetValue (NodeExtensions.ToKa (this), PdfName.Contents, true, new ObjectKind[] { ObjectKind.Dictionary, ObjectKind.String });
		PdfString str = (value as PdfString);
		if (str != null) {
			return str.ToString ();
		}
		PdfDictionary dictionary = (value as PdfDictionary);
		if (dictionary != null) {
			return RichTextValue.FromDictionary (dictionary).GetText ();
		}
		return null;
	}
	public void SetTextContents (string text)
	{
		if (string.IsNullOrEmpty (text)) {
			// Unlike SetIconName, an empty string throws here as well as null.
			throw new ArgumentNullException (ResourceStringDecoder.GetString (508155887));
		}
		NodeExtensions.ToKa (this) [PdfName.Contents] = PdfString.FromText (text);
	}
	internal override void UpdateAppearance ()
	{
		ShapeAnnotation form;
		Document2 document = ((ChangeTracker)this.GetOwner ()).GetDocument ();
		double red, green, blue;
		if (!this.GetAppearanceCache ().GetColor ().GetValueOrDefault (ColorDefaults.Default).TryGetRgb (out red, out green, out blue)) {
			// When the colour cannot be read as RGB, the icon is drawn in white, with all three
			// components set to 1.
			double defaultValue = 1d;
			blue = defaultValue;
			green = defaultValue;
			red = defaultValue;
		}
		PdfString key;
		ShapeAnnotation normal, group;
		string resourceName;
		Dimensions size;
		int skipCount, takeCount;
		XmlBinaryContent content;
		Box rect = GetRectangle ();
		// Paperclip and Attachment keep these defaults, so every child of their drawing is
		// recoloured. Tag and Graph narrow the range.
		skipCount = 0;
		takeCount = int.MaxValue;
		switch (this.GetAppearanceCache ().GetIconKind ()) {
		case IconKind.Paperclip:
			// The key joins a kind-specific format with each colour component scaled to 0–255 and
			// truncated. For example, red 0.5 gives (int)127.5 = 127. Annotations of the same kind
			// and colour therefore share one cached content.
			key = PdfString.FromTextWithEncoding (string.Format (ResourceStringDecoder.GetString (508155898), (int)(red * 255d), (int)(green * 255d), (int)(blue * 255d)), ColorFactory.CreateHasher (), PdfEncoding.Hex);
			size = new Dimensions (7d, 17d);
			resourceName = ResourceStringDecoder.GetString (508155810);
			break;
		case IconKind.Attachment:
			key = PdfString.FromTextWithEncoding (string.Format (ResourceStringDecoder.GetString (508155830), (int)(red * 255d), (int)(green * 255d), (int)(blue * 255d)), ColorFactory.CreateHasher (), PdfEncoding.Hex);
			size = new Dimensions (14d, 20d);
			resourceName = ResourceStringDecoder.GetString (508155804);
			break;
		case IconKind.Tag:
			key = PdfString.FromTextWithEncoding (string.Format (ResourceStringDecoder.GetString (508155505), (int)(red * 255d), (int)(green * 255d), (int)(blue * 255d)), ColorFactory.CreateHasher (), PdfEncoding.Hex);
			size = new Dimensions (20d, 16d);
			resourceName = ResourceStringDecoder.GetString (508155475);
			skipCount = 0;
			// Tag recolours only the first two children of its drawing.
			takeCount = 2;
			break;
		case IconKind.Graph:
			key = PdfString.FromTextWithEncoding (string.Format (ResourceStringDecoder.GetString (508155425), (int)(red * 255d), (int)(green * 255d), (int)(blue * 255d)), ColorFactory.CreateHasher (), PdfEncoding.Hex);
			size = new Dimensions (20d, 20d);
			resourceName = ResourceStringDecoder.GetString (508155397);
			// Graph skips five children and recolours the next four, which are zero-based indices
			// 5 to 8.
			skipCount = 5;
			takeCount = 4;
			break;
		default:
			((AppearanceSet)this.GetAppearanceCache ()).SetAppearances (Owner.Normal, null);
			return;
		}
		// The rectangle keeps its X and Y but takes the icon's fixed size; for example, Graph
		// always becomes 20 by 20.
		this.SetRectangle (Box.Create (rect.GetX (), rect.GetY (), size));
		// On a cache hit, the stored content was already recoloured when it was first built, so
		// the copy-and-recolour branch is skipped.
		if (document.Outline ().GetStreamCache ().TryGetValue (key, out content)) {
			form = ShapeAnnotation.Create (content);
		} else {
			form = new ShapeAnnotation (document, size);
			content = NodeExtensions.ToKa (form).GetStreamContent ();
			using (Stream output = content.Open (OpenAccess.Write, OpenShare.Read)) {
				using (Stream input = ResourceUtils.GetEmbeddedStream (resourceName)) {
					input.CopyTo (output);
				}
			}
			document.Outline ().GetStreamCache () [key] = content;
			form.GetContent ().BeginEdit ();
			// Within the chosen range, only ClipRegion children get the fill colour. Other child
			// types still count toward the skip and take.
			foreach (ClipRegion region in Enumerable.OfType<ClipRegion> (Enumerable.Take<Element2> (Enumerable.Skip<Element2> (((LayoutNode2)form.GetContent ()).GetChildren ().Items (), skipCount), takeCount))) {
				region.GetStyle ().Fill ().SetColor (new ColorEntry (NumericValue.GetSingle (), red, green, blue));
			}
			form.GetContent ().EndEdit (false);
		}
		{
			PdfDictionary groupDictionary;
			// This is an exact comparison. Any opacity other than 1 nests the icon in a form whose
			// Group has S Transparency, and applies the opacity to both the fill and the stroke of
			// the layer drawing that group.
			if (this.GetAppearanceCache ().GetOpacity () == 1d) {
				normal = form;
			} else {
				group = new ShapeAnnotation (document, size);
				groupDictionary = PdfDictionary.Create ();
				groupDictionary [PdfName.S] = PdfName.Transparency;
				NodeExtensions.ToKa (group) [PdfName.Group] = groupDictionary;
				group.GetContent ().BeginEdit ();
				((LayoutNode2)group.GetContent ()).GetChildren ().Insert (form, null);
				group.GetContent ().EndEdit (false);
				normal = new ShapeAnnotation (document, size);
				normal.GetContent ().BeginEdit ();
				LayerRef layer = ((LayoutNode2)normal.GetContent ()).GetChildren ().Insert (group, null);
				layer.GetStyle ().Fill ().SetOpacity (this.GetAppearanceCache ().GetOpacity ());
				layer.GetStyle ().Stroke ().SetOpacity (this.GetAppearanceCache ().GetOpacity ());
				normal.GetContent ().EndEdit (false);
			}
			((AppearanceSet)this.GetAppearanceCache ()).SetAppearances (Owner.Normal, null);
			this.GetAppearanceCache ().SetAppearance (Owner.Normal, default (ElementKey), normal);
		}
	}
	internal static IconAnnotation Create (PdfDictionary dictionary)
	{
		return NodeExtensions.GetOrCreate<IconAnnotation> (dictionary, () => new IconAnnotation (dictionary));
	}
	internal static IconAnnotation CreateDefault ()
	{
		PdfDictionary dictionary = PdfDictionary.Create ();
		dictionary.MarkIndirect ();
		dictionary [PdfName.Subtype] = PdfName.FileAttachment;
		dictionary [PdfName.Type] = PdfName.Annot;
		return Create (dictionary);
	}
}
