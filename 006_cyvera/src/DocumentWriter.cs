/*
 * Renders drawing trees into a paged output document and saves it to a stream. SaveTo draws one
 * frame root onto a single page. Write lays a model out into lines, draws the selected lines each
 * onto its own page, then points each stored page reference at its drawn page. Both methods then
 * may add a signature field, build save options with optional encryption and copy built-in
 * properties from the model before saving. The settings captured at the start of each export drive
 * every step, and each PageRenderer receives this writer along with the current layer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

internal sealed partial class DocumentWriter : IDocumentExporter, IDocumentWriter
{
	/// <summary>
	/// Cache from font to its resolved format entry, filled by ResolveFormat, so later lookups of
	/// the same font skip the search.
	/// </summary>
	private readonly Dictionary<FontFile2, ColorValue> standardFonts;

	/// <summary>
	/// Pages drawn by Write, keyed by one-based page number (line index plus one); used to resolve
	/// page references after drawing.
	/// </summary>
	private readonly Dictionary<int, DestinationObject> pages;

	/// <summary>
	/// Set at the start of SaveTo and Write. ResolveFormat reads it on a cache miss, so one of
	/// those must run first.
	/// </summary>
	private RenderSettings2 settings;

	public DocumentWriter()
	{
		standardFonts = new Dictionary<FontFile2, ColorValue>();
		pages = new Dictionary<int, DestinationObject>();
		// Starts with an empty reference list so that PageRefs returns a list from construction
		// on.
		SetPageRefs(new List<(ShapeElement5, int)>());
	}

	public RenderSettings2 GetSettings()
	{
		return settings;
	}

	private void SetSettings(RenderSettings2 value)
	{
		settings = value;
	}

	/// <summary>
	/// Returns the live list, not a copy; each entry pairs a shape with a one-based target page
	/// number that Write resolves after drawing.
	/// </summary>
	public List<(ShapeElement5, int)> PageRefs()
	{
		return pageRefs;
	}

	private void SetPageRefs(List<(ShapeElement5, int)> value)
	{
		pageRefs = value;
	}

	/// <summary>
	/// Cache misses with Transparent settings and a Zoom no higher than OutputProfile.LastPlain try
	/// to match the lower-cased family name to one of four built-in faces. Any other case, or a
	/// family with no match, falls through to the resource search below. Both paths store the
	/// result in the cache.
	/// </summary>
	public ColorValue ResolveFormat(FontFile2 font)
	{
		if (!standardFonts.TryGetValue(font, out var value))
		{
			if (GetSettings().Transparent() && GetSettings().Zoom() <= OutputProfile.LastPlain)
			{
				string family = font.GetFamilyName().ToLower();
				if (family == ResourceStringDecoder.GetString(508133253))
				{
					// Bold and restricted gives BoldItalic, restricted alone gives Italic, bold
					// alone gives Bold, and neither gives Regular; for example, a bold font of the
					// first family that is not restricted maps to Face1Bold. The next two branches
					// use the same pattern.
					value = ((!font.IsBoldWeight() || !font.IsRestricted()) ? (font.IsRestricted() ? ColorValue.Face1Italic : (font.IsBoldWeight() ? ColorValue.Face1Bold : ColorValue.Face1Regular)) : ColorValue.Face1BoldItalic);
				}
				else if (family == ResourceStringDecoder.GetString(508133275))
				{
					value = ((!font.IsBoldWeight() || !font.IsRestricted()) ? (font.IsRestricted() ? ColorValue.Face2Italic : (font.IsBoldWeight() ? ColorValue.Face2Bold : ColorValue.Face2Regular)) : ColorValue.Face2BoldItalic);
				}
				else if (family == ResourceStringDecoder.GetString(508132973))
				{
					value = ((!font.IsBoldWeight() || !font.IsRestricted()) ? (font.IsRestricted() ? ColorValue.Face3Italic : (font.IsBoldWeight() ? ColorValue.Face3Bold : ColorValue.Face3Regular)) : ColorValue.Face3BoldItalic);
				}
				else if (family == ResourceStringDecoder.GetString(508132985))
				{
					value = ColorValue.Face4;
				}
				// value is still the null left by the failed TryGetValue unless a family matched
				// above.
				if (value != null)
				{
					standardFonts[font] = value;
					return value;
				}
			}
			// Reuses the first resource item whose descriptor source equals this font; otherwise
			// it wraps the font in a new descriptor.
			value = ResourceItems.All().FirstOrDefault((ColorValue item) => item.Descriptor().GetSource() == font) ?? new ColorValue(new FontDescriptor2(font));
			standardFonts[font] = value;
		}
		return value;
	}

	/// <summary>
	/// Exports one frame as a one-page document. The root's DocumentModel is both the style of the
	/// parser state and the source of the document properties written below.
	/// </summary>
	public void SaveTo(IFrameProvider frame, Stream output, ExportOptions2 options)
	{
		SetSettings((RenderSettings2)options);
		DrawingElement root = frame.GetRoot();
		DocumentModel model = ((BaseNode)root).GetLength() as DocumentModel;
		FormatFlags flags = new FormatFlags();
		// Kerning is switched on for all text drawn in this export; Write does the same for each
		// page.
		flags.Kerning(true);
		ParserState state = new ParserState
		{
			context = flags,
			style = model,
			cursor = root
		};
		using Document2 document = new Document2();
		DestinationObject page = document.Info().AddPage();
		Bounds bounds = ((BaseNode)root).GetExtent();
		// The page takes the root's extent, so the output page is exactly the size of the drawing.
		page.SetSize(bounds.Width(), bounds.Height());
		LayerElement layer = page.GetBuilder();
		layer.Begin();
		PageRenderer renderer = new PageRenderer(this, layer);
		// The transform negates y and shifts it by the page height, which turns the drawing's
		// top-down coordinates into bottom-up page coordinates. For example, with a height of 800,
		// y = 100 becomes 700 and y = 0 becomes 800.
		root.Apply(renderer, state, new AffineMatrix2(1.0, 0.0, 0.0, -1.0, 0.0, bounds.Height()));
		// The renderer is finished before the layer ends, and Write keeps the same Begin, Apply,
		// Finish, End order.
		renderer.Finish();
		layer.End(false);

		if (GetSettings().Page().HasContent())
		{
			// A signature field is added only when the page settings have content and the document
			// has no ElementHost field yet, so this path adds at most one.
			if (!document.Fonts().Fields().Any((IStyleItem item) => item is ElementHost))
			{
				ElementHost signatureField = document.Fonts().Fields().AddSignature();
				var signature = GetSettings().Page();
				// Without a description, the certificate is loaded from the stored bytes with the
				// name as its password; with a description, description and name go to the other
				// SigningCertificate constructor.
				PdfStream signer = new PdfStream(string.IsNullOrWhiteSpace(signature.GetDescription()) ? new SigningCertificate(new System.Security.Cryptography.X509Certificates.X509Certificate2(signature.GetBytes(), signature.GetName())) : new SigningCertificate(signature.GetDescription(), signature.GetName()));
				signer.SetLocation(signature.GetLocation());
				signer.SetReason(signature.GetTitle());
				signer.SetContactInfo(signature.GetAltText());
				signatureField.SignDocument(signer);
			}
		}

		DocumentOptions documentOptions = new DocumentOptions();
		documentOptions.Instance(GetSettings().Title());
		// The numeric Zoom value is cast to ObjectType, so the two enums must keep matching
		// numbers.
		documentOptions.SetVersion((ObjectType)GetSettings().Zoom());
		// The options are marked as not finalized and not compressed.
		documentOptions.Finalized(false);
		documentOptions.Compressed(false);
		// Encryption is set up when either text is non-empty. The description becomes the user
		// password and the label becomes the owner password, and each is set only when present.
		// The numeric status is cast to the permission flags, and a 40-bit key length selects
		// AES128 while any other length selects AES256.
		if (!string.IsNullOrEmpty(GetSettings().Printing().GetLabel()) || !string.IsNullOrEmpty(GetSettings().Printing().GetDescription()))
		{
			StandardEncryption encryption = documentOptions.SelectTarget();
			RecordSettings printing = GetSettings().Printing();
			if (!string.IsNullOrEmpty(printing.GetDescription()))
			{
				encryption.UserPassword(printing.GetDescription());
			}
			if (!string.IsNullOrEmpty(printing.GetLabel()))
			{
				encryption.OwnerPassword(printing.GetLabel());
			}
			encryption.Permissions((ColorSpaceFlag)printing.GetStatus());
			encryption.Method((printing.GetKind() == KeyLength.Bits40) ? CipherSpec.AES128 : CipherSpec.AES256);
		}
		// When the current model name does not map to Licensed, a notice built from resource text
		// and this assembly's name is added. Its last argument is true only when Zoom lies between
		// the first and last archive profiles, inclusive.
		if (FormatDetector.MapCodeToStatus(DocumentModel.currentName) != LicenseState.Licensed)
		{
			string notice = ResourceStringDecoder.GetString(508132934) + typeof(DocumentModel).Assembly.GetName().Name + ResourceStringDecoder.GetString(508132907);
			document.AddNotice(notice, ResourceStringDecoder.GetString(508132871), GetSettings().Zoom() >= OutputProfile.FirstArchive && GetSettings().Zoom() <= OutputProfile.LastArchive);
		}
		// Each built-in property is copied to the document context only when non-empty; an empty
		// property leaves the context value as it was.
		if (!string.IsNullOrEmpty(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Title]))
		{
			document.Context().SetTitle(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Title]);
		}
		if (!string.IsNullOrEmpty(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Subject]))
		{
			document.Context().SetSubject(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Subject]);
		}
		if (!string.IsNullOrEmpty(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Author]))
		{
			document.Context().SetAuthor(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Author]);
		}
		if (!string.IsNullOrEmpty(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Producer]))
		{
			document.Context().SetProducer(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Producer]);
		}
		if (!string.IsNullOrEmpty(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Creator]))
		{
			document.Context().SetCreator(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Creator]);
		}
		if (!string.IsNullOrEmpty(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Keywords]))
		{
			document.Context().SetKeywords(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Keywords]);
		}
		// Dates are parsed with a new DateTimeFormatInfo, which uses invariant formatting, and are
		// converted to UTC. Text that does not parse leaves the date unset.
		if (DateTime.TryParse(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.DateContentCreated], new DateTimeFormatInfo(), DateTimeStyles.AdjustToUniversal, out var result))
		{
			document.Context().SetCreated(result);
		}
		if (DateTime.TryParse(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.DateLastSaved], new DateTimeFormatInfo(), DateTimeStyles.AdjustToUniversal, out var result2))
		{
			document.Context().SetModified(result2);
		}
		// Saving happens inside the using scope, before the document is disposed at the end of the
		// method.
		document.Save(output, documentOptions);
	}

	/// <summary>
	/// Exports the chosen lines of a laid-out model, one page per line, into a single document.
	/// </summary>
	public void Write(DocumentModel model, Stream output, ExportOptions2 options)
	{
		SetSettings((RenderSettings2)options);
		int firstIndex;
		int endIndex;
		// Sizes lists zero-based line indices. When it is empty, the start is Margin and the
		// layout gets Margin + Resolution as its end. Otherwise the start is the smallest listed
		// index and the end is the largest plus one; for example, Sizes {2, 5} gives start 2 and
		// end 6.
		if (GetSettings().Sizes().Length == 0)
		{
			firstIndex = GetSettings().Margin();
			endIndex = GetSettings().Margin() + GetSettings().Resolution();
		}
		else
		{
			firstIndex = GetSettings().Sizes().Min();
			endIndex = GetSettings().Sizes().Max() + 1;
		}
		// Clearing both collections drops state from an earlier export on this writer, so only
		// references added from here on are resolved against this run's pages.
		pages.Clear();
		PageRefs().Clear();
		using Document2 document = new Document2();
		PageLayout layout = new PageLayout(model, GetSettings().Layout(), endIndex);
		int index = firstIndex;
		// The loop is bounded by the layout's line count, not by endIndex. With no Sizes, every
		// line from the start onward is drawn; otherwise only listed indices are drawn, each found
		// by a linear search of Sizes.
		while (index < layout.Lines().Count)
		{
			if (GetSettings().Sizes().Length == 0 || GetSettings().Sizes().Any((int pageIndex) => pageIndex == index))
			{
				DrawingElement root = layout.Lines()[index].Element();
				FormatFlags flags = new FormatFlags();
				flags.Kerning(true);
				ParserState state = new ParserState
				{
					context = flags,
					style = ((BaseNode)root).GetLength() as DocumentModel,
					cursor = root
				};
				DestinationObject page = document.Info().AddPage();
				Bounds bounds = ((BaseNode)root).GetExtent();
				page.SetSize(bounds.Width(), bounds.Height());
				// Line index 0 becomes page 1; stored page references use this one-based number.
				pages[index + 1] = page;
				LayerElement layer = page.GetBuilder();
				layer.Begin();
				PageRenderer renderer = new PageRenderer(this, layer);
				root.Apply(renderer, state, new AffineMatrix2(1.0, 0.0, 0.0, -1.0, 0.0, bounds.Height()));
				renderer.Finish();
				layer.End(false);
			}
			index++;
		}
		// Each reference whose target page was drawn is set to fit that page. References to pages
		// outside the exported set are skipped with no error.
		foreach (var item in PageRefs())
		{
			if (!pages.TryGetValue(item.Item2, out var value))
			{
				continue;
			}
			item.Item1.Configure(value, FitType.FitPage, Array.Empty<double?>());
		}

		// The signing, save options, encryption and property steps match SaveTo, except that Write
		// adds no license notice.
		if (GetSettings().Page().HasContent())
		{
			if (!document.Fonts().Fields().Any((IStyleItem field) => field is ElementHost))
			{
				ElementHost signatureField = document.Fonts().Fields().AddSignature();
				var signature = GetSettings().Page();
				PdfStream signer = new PdfStream(string.IsNullOrWhiteSpace(signature.GetDescription()) ? new SigningCertificate(new System.Security.Cryptography.X509Certificates.X509Certificate2(signature.GetBytes(), signature.GetName())) : new SigningCertificate(signature.GetDescription(), signature.GetName()));
				signer.SetLocation(signature.GetLocation());
				signer.SetReason(signature.GetTitle());
				signer.SetContactInfo(signature.GetAltText());
				signatureField.SignDocument(signer);
			}
		}

		DocumentOptions documentOptions = new DocumentOptions();
		documentOptions.Instance(GetSettings().Title());
		documentOptions.SetVersion((ObjectType)GetSettings().Zoom());
		documentOptions.Finalized(false);
		documentOptions.Compressed(false);
		if (!string.IsNullOrEmpty(GetSettings().Printing().GetLabel()) || !string.IsNullOrEmpty(GetSettings().Printing().GetDescription()))
		{
			StandardEncryption encryption = documentOptions.SelectTarget();
			RecordSettings printing = GetSettings().Printing();
			if (!string.IsNullOrEmpty(printing.GetDescription()))
			{
				encryption.UserPassword(printing.GetDescription());
			}
			if (!string.IsNullOrEmpty(printing.GetLabel()))
			{
				encryption.OwnerPassword(printing.GetLabel());
			}
			encryption.Permissions((ColorSpaceFlag)printing.GetStatus());
			encryption.Method((printing.GetKind() == KeyLength.Bits40) ? CipherSpec.AES128 : CipherSpec.AES256);
		}
		if (!string.IsNullOrEmpty(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Title]))
		{
			document.Context().SetTitle(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Title]);
		}
		if (!string.IsNullOrEmpty(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Subject]))
		{
			document.Context().SetSubject(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Subject]);
		}
		if (!string.IsNullOrEmpty(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Author]))
		{
			document.Context().SetAuthor(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Author]);
		}
		if (!string.IsNullOrEmpty(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Producer]))
		{
			document.Context().SetProducer(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Producer]);
		}
		if (!string.IsNullOrEmpty(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Creator]))
		{
			document.Context().SetCreator(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Creator]);
		}
		if (!string.IsNullOrEmpty(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Keywords]))
		{
			document.Context().SetKeywords(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.Keywords]);
		}
		if (DateTime.TryParse(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.DateContentCreated], new DateTimeFormatInfo(), DateTimeStyles.AdjustToUniversal, out var result))
		{
			document.Context().SetCreated(result);
		}
		if (DateTime.TryParse(model.GetDocumentProperties().BuiltIn()[PrivovanSoft.Document.BuiltInDocumentProperty.DateLastSaved], new DateTimeFormatInfo(), DateTimeStyles.AdjustToUniversal, out var result2))
		{
			document.Context().SetModified(result2);
		}
		document.Save(output, documentOptions);
	}
}
