/*
 * Renders a DocumentModel as paged HTML in two phases. CollectPages walks each body section
 * through WriteBlocks, which turns paragraphs, list items and tables into markup appended to
 * styleBuffer. CurrentPage keeps styleBuffer bound to the newest PageChunk and opens a new chunk
 * when a section, heading, page break or column break is enabled in the settings' uZ mask.
 * Paragraph classes and list counter rules go once into bodyBuffer and are reused by key. Write
 * then emits the chunks as one document, as per-chunk files plus an index, or as split files.
 * tableDepth and splitEnabled stop chunk splits inside tables, nested containers, header/footer
 * parts and index entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using SkiaSharp;

/// <summary>
/// Write is the only public entry point. The private helpers share the fields below and the
/// base-class buffers, so output depends on the order in which Write calls them.
/// </summary>
internal sealed class HtmlPagedWriter : HtmlExportBase, IDocumentWriter
{
	/// <summary>
	/// One output unit. It holds the section whose header and footer surround it, the element and
	/// uZ flags that opened it, and its own TextBuffer with the rendered body markup.
	/// </summary>
	private sealed class PageChunk
	{
		/// <summary>
		/// Section whose header and footer parts WritePage looks up when it emits this chunk.
		/// </summary>
		public Section2 Page;

		/// <summary>
		/// Element that triggered the split: the section, a heading paragraph or a break element.
		/// WriteWithIndex reads it to build heading links.
		/// </summary>
		public ChildElement Element;

		/// <summary>
		/// Split reasons as uZ bits. CollectPages assigns Section; the break and heading paths OR
		/// in their bit.
		/// </summary>
		public uZ Flags;

		/// <summary>
		/// Heading level stored by WriteParagraph when a heading opens the chunk.
		/// </summary>
		public int Index;

		public TextBuffer Writer = new TextBuffer();
	}

	/// <summary>
	/// Maps a ComputeParagraphKey hash to its generated class name. Count + 1 numbers each new
	/// name, so names are 1-based and unique within one instance.
	/// </summary>
	private Dictionary<int, string> paragraphClasses;

	/// <summary>
	/// Bumped by every AddListCounterStyle call, so each ordered list that uses a counter gets its
	/// own class and counter names.
	/// </summary>
	private int listStyleCounter;

	/// <summary>
	/// Set by Write. The first OpenList outside Inline mode clears it by emitting the shared list
	/// rules once.
	/// </summary>
	private bool listStylesPending;

	/// <summary>
	/// Section being walked by CollectPages. Each chunk created by CurrentPage records it.
	/// </summary>
	private Section2 currentSection;

	/// <summary>
	/// When false, headings and page or column breaks do not start new chunks. It is cleared for
	/// nested containers, header/footer parts and index entries.
	/// </summary>
	private bool splitEnabled;

	/// <summary>
	/// Nesting depth of WriteTable calls. Any nonzero value blocks chunk splits inside cells.
	/// </summary>
	private int tableDepth;

	private List<PageChunk> pages;

	public HtmlPagedWriter()
	{
		paragraphClasses = new Dictionary<int, string>();
		pages = new List<PageChunk>();
		tableDepth = 0;
		splitEnabled = true;
	}

	/// <summary>
	/// options is assigned in Write, so this cast is only meaningful after Write has started.
	/// </summary>
	private SectionSettings GetSettings()
	{
		return (SectionSettings)options;
	}

	/// <summary>
	/// Returns the chunk to write into. The last chunk is reused while its buffer is still empty,
	/// so back-to-back triggers such as a section start followed by a heading share one chunk.
	/// Example: last chunk holds 0 chars, so it is returned; if it holds 120 chars, a new chunk
	/// stamped with currentSection is appended.
	/// </summary>
	private PageChunk CurrentPage()
	{
		PageChunk page;
		if (pages.Count == 0)
		{
			page = new PageChunk
			{
				Page = currentSection
			};
			pages.Add(page);
		}
		else
		{
			page = pages[pages.Count - 1];
			if (page.Writer.Z() > 0)
			{
				page = new PageChunk
				{
					Page = currentSection
				};
				pages.Add(page);
			}
		}
		// Every writer appends to styleBuffer, so rebinding it here sends all later output into
		// the returned chunk.
		styleBuffer = page.Writer;
		return page;
	}

	/// <summary>
	/// Hashes 18 members of style into one key. Equal keys let WriteInlines merge adjacent runs
	/// into a single span. The font argument does not contribute.
	/// </summary>
	protected override int ComputeStyleKey(ShapeOptions style, FontSettings font)
	{
		return HashCombiner.Z(new int[] { style.u.Value.GetHashCode(), style.fgx.Value.GetHashCode(), style.U.Value.GetHashCode(), style.y.Value.GetHashCode(), style.b.Value.GetHashCode(), style.D.Value.GetHashCode(), style.t.GetHashCode(), style.O.Value.GetHashCode(), style.I.Value.GetHashCode(), style.N.Value.GetHashCode(), style.A.Value.GetHashCode(), style.X.Value.GetHashCode(), style.P.Value.GetHashCode(), style.c.Value.GetHashCode(), style.G.Value.GetHashCode(), style.g.Value.GetHashCode(), style.K.Value.GetHashCode(), style.T.Value.GetHashCode() });
	}

	/// <summary>
	/// Appends declarations for one text style. Values from options override the style's A length,
	/// t string and D color. Colors for which kub() or kuc() is true are skipped, as is a D color
	/// equal to ArgbColor.gmz.
	/// </summary>
	protected override void WriteStyleDefinition(TextBuffer writer, ShapeOptions style, FontSettings font)
	{
		string text = null;
		string text2 = null;
		// An options length, when set, replaces style.A for every style.
		if (options.hxz().HasValue)
		{
			writer.Z(ResourceStringDecoder.GetString(508117107) + FormatLength(options.hxz().Value) + ResourceStringDecoder.GetString(508117119));
		}
		else
		{
			writer.Z(ResourceStringDecoder.GetString(508117107) + FormatLength(style.A.Value) + ResourceStringDecoder.GetString(508117119));
		}
		// A non-empty options string replaces style.t.
		if (!string.IsNullOrEmpty(options.Z()))
		{
			writer.Z(options.Z() + ResourceStringDecoder.GetString(508123608));
		}
		else
		{
			writer.Z(style.t + ResourceStringDecoder.GetString(508123608));
		}
		// Entered when D is a usable color or an options color exists. The options color wins;
		// otherwise D is written unless it equals gmz.
		if ((!style.D.Value.kub() && !style.D.Value.kuc()) || options.hya().HasValue)
		{
			if (options.hya().HasValue)
			{
				text = ResourceStringDecoder.GetString(508123553) + FormatColorWithMode(options.hya().Value, options.hyf()) + ResourceStringDecoder.GetString(508184680);
				writer.Z(text);
			}
			else if (style.D.Value != ArgbColor.gmz)
			{
				text = ResourceStringDecoder.GetString(508123553) + FormatColorWithMode(style.D.Value, options.hyf()) + ResourceStringDecoder.GetString(508184680);
				writer.Z(text);
			}
		}
		// A P value of exactly zero writes nothing.
		if (style.P.Value != 0.0)
		{
			writer.Z(ResourceStringDecoder.GetString(508117064) + FormatLength(style.P.Value) + ResourceStringDecoder.GetString(508184680));
		}
		if (style.y.Value)
		{
			writer.Z(ResourceStringDecoder.GetString(508123567));
		}
		if (style.I.Value)
		{
			writer.Z(ResourceStringDecoder.GetString(508123528));
		}
		// u and X are exclusive here: when both are set, only the u declaration is written.
		if (style.u.Value)
		{
			writer.Z(ResourceStringDecoder.GetString(508117087));
		}
		else if (style.X.Value)
		{
			writer.Z(ResourceStringDecoder.GetString(508116993));
		}
		// One declaration collects up to two values and is closed by a single ';'. Example: g = 2,
		// G false, b true writes the prefix, the g part, the G/b part, then ';'.
		if (style.g.Value != 0 || style.G.Value || style.b.Value)
		{
			writer.Z(ResourceStringDecoder.GetString(508117219));
			if (style.g.Value != 0)
			{
				writer.Z(ResourceStringDecoder.GetString(508117243));
			}
			if (style.G.Value || style.b.Value)
			{
				writer.Z(ResourceStringDecoder.GetString(508117196));
			}
			writer.Z(';');
		}
		// fgx is preferred. O is written only when fgx is kub or kuc and O is neither.
		if ((!style.fgx.Value.kub() && !style.fgx.Value.kuc()) || (!style.O.Value.kub() && !style.O.Value.kuc()))
		{
			if (!style.fgx.Value.kub() && !style.fgx.Value.kuc())
			{
				text2 = ResourceStringDecoder.GetString(508117152) + FormatColorWithMode(style.fgx.Value, options.hyf()) + ResourceStringDecoder.GetString(508184680);
				writer.Z(text2);
			}
			else if (!style.O.Value.kub() && !style.O.Value.kuc())
			{
				text2 = ResourceStringDecoder.GetString(508117152) + FormatColorWithMode(style.O.Value, options.hyf()) + ResourceStringDecoder.GetString(508184680);
				writer.Z(text2);
			}
		}
		if (style.N.Value != 0.0)
		{
			writer.Z(ResourceStringDecoder.GetString(508117171) + FormatLength(style.N.Value) + ResourceStringDecoder.GetString(508184680));
		}
		// A border is written only for kinds other than None and Inherit. WriteBorder supplies the
		// size, style and color.
		if (style.U.Value.GetKind() != LineJoin2.None && style.U.Value.GetKind() != LineJoin2.Inherit)
		{
			writer.Z(ResourceStringDecoder.GetString(508117138));
			WriteBorder(writer, style.U.Value);
			writer.Z(';');
		}
	}

	/// <summary>
	/// Hashes the eight FormatState values that WriteParagraphStyle emits, so equal formats share
	/// one generated class.
	/// </summary>
	private int ComputeParagraphKey(FormatState format)
	{
		return HashCombiner.Z(new int[] { format.Alignment.Value.GetHashCode(), format.FontSize.Value.GetHashCode(), format.LeftIndent.Value.GetHashCode(), format.Decoration.Value.GetHashCode(), format.RightIndent.Value.GetHashCode(), format.SpaceBefore.Value.GetHashCode(), format.FirstLineIndent.Value.GetHashCode(), format.SpaceAfter.Value.GetHashCode() });
	}

	/// <summary>
	/// On the first sight of a key, builds a name from a prefix plus Count + 1 (the third distinct
	/// format gets suffix 3), records it, and appends its rule to bodyBuffer. Later calls with the
	/// same key only return the cached name.
	/// </summary>
	private string GetParagraphClass(FormatState format)
	{
		int num = ComputeParagraphKey(format);
		if (paragraphClasses.TryGetValue(num, out var value))
		{
			return value;
		}
		value = ResourceStringDecoder.GetString(508117858) + (paragraphClasses.Count + 1).ToString();
		paragraphClasses.Add(num, value);
		bodyBuffer.Z(ResourceStringDecoder.GetString(508184800) + value);
		bodyBuffer.Z(ResourceStringDecoder.GetString(508055062));
		WriteParagraphStyle(bodyBuffer, format);
		bodyBuffer.Z(ResourceStringDecoder.GetString(508123199));
		return value;
	}

	/// <summary>
	/// Each call writes two rules to bodyBuffer: one for class text and one referencing counter
	/// text2, both suffixed with the new counter value. It returns the class name for OpenList to
	/// attach.
	/// </summary>
	private string AddListCounterStyle(int start, string format)
	{
		listStyleCounter++;
		string text = ResourceStringDecoder.GetString(508117867) + listStyleCounter;
		bodyBuffer.Z(ResourceStringDecoder.GetString(508117877) + text);
		bodyBuffer.Z(ResourceStringDecoder.GetString(508055062));
		string text2 = ResourceStringDecoder.GetString(508117887) + listStyleCounter;
		bodyBuffer.Z(ResourceStringDecoder.GetString(508117841) + text2);
		// The value written is start - 1, e.g. start 5 writes 4. Nothing is written for start 1.
		if (start != 1)
		{
			bodyBuffer.Z(' ');
			bodyBuffer.Z((start - 1).ToString());
		}
		bodyBuffer.Z(ResourceStringDecoder.GetString(508123199));
		bodyBuffer.Z(ResourceStringDecoder.GetString(508117877) + text);
		bodyBuffer.Z(ResourceStringDecoder.GetString(508117819));
		// The counter's format pattern goes through WriteEscapedText before the counter name is
		// appended twice.
		WriteEscapedText(bodyBuffer, format);
		bodyBuffer.Z(ResourceStringDecoder.GetString(508117783) + text2 + ResourceStringDecoder.GetString(508117992) + text2);
		bodyBuffer.Z(ResourceStringDecoder.GetString(508123199));
		return text;
	}

	/// <summary>
	/// Writes a border value as size, a style keyword chosen by kind, and an optional color.
	/// Inherit kind or a zero size writes one fixed fallback string instead. Kinds not listed fall
	/// to the default keyword.
	/// </summary>
	private void WriteBorder(TextBuffer writer, Dimension border)
	{
		if (border.GetKind() != LineJoin2.Inherit && border.GetSize() != 0.0)
		{
			writer.Z(FormatLength(border.GetSize()));
			writer.Z(' ');
			switch (border.GetKind())
			{
			case LineJoin2.Single:
				writer.Z(ResourceStringDecoder.GetString(508184472));
				break;
			case LineJoin2.Double:
				writer.Z(ResourceStringDecoder.GetString(508184165));
				break;
			case LineJoin2.Dotted:
				writer.Z(ResourceStringDecoder.GetString(508184459));
				break;
			case LineJoin2.Outset:
				writer.Z(ResourceStringDecoder.GetString(508189472));
				break;
			case LineJoin2.Inset:
				writer.Z(ResourceStringDecoder.GetString(508189484));
				break;
			case LineJoin2.Dashed:
				writer.Z(ResourceStringDecoder.GetString(508189497));
				break;
			case LineJoin2.DotDash:
				writer.Z(ResourceStringDecoder.GetString(508189445));
				break;
			default:
				writer.Z(ResourceStringDecoder.GetString(508184511));
				break;
			}
			// A kub() color writes a fixed string, a kuc() color writes no color, and any other
			// color is formatted with the options color mode.
			if (border.GetUnit().kub())
			{
				writer.Z(' ');
				writer.Z(ResourceStringDecoder.GetString(508173614));
			}
			else if (!border.GetUnit().kuc())
			{
				writer.Z(' ');
				writer.Z(FormatColorWithMode((!border.GetUnit().kuc()) ? border.GetUnit() : ArgbColor.gmz, options.hyf()));
			}
		}
		else
		{
			writer.Z(ResourceStringDecoder.GetString(508189127));
		}
	}

	/// <summary>
	/// Picks the shortest of four forms for four values, emitted in the order SpaceBefore,
	/// RightIndent, FirstLineIndent, FontSize. Example: SpaceBefore 6, RightIndent 0,
	/// FirstLineIndent 6, FontSize 0 matches the second test and writes only 6 and 0.
	/// </summary>
	private void WriteParagraphStyle(TextBuffer writer, FormatState format)
	{
		// One value when all four are equal.
		if (format.FontSize.Value == format.SpaceBefore.Value && format.SpaceBefore.Value == format.RightIndent.Value && format.RightIndent.Value == format.FirstLineIndent.Value)
		{
			writer.Z(ResourceStringDecoder.GetString(508117959) + FormatLength(format.SpaceBefore.Value) + ResourceStringDecoder.GetString(508184680));
		}
		else if (format.FontSize.Value == format.RightIndent.Value && format.SpaceBefore.Value == format.FirstLineIndent.Value)
		{
			writer.Z(ResourceStringDecoder.GetString(508117959) + FormatLength(format.SpaceBefore.Value) + ResourceStringDecoder.GetString(508186923) + FormatLength(format.RightIndent.Value) + ResourceStringDecoder.GetString(508184680));
		}
		else if (format.FontSize.Value == format.RightIndent.Value && format.SpaceBefore.Value != format.FirstLineIndent.Value)
		{
			writer.Z(ResourceStringDecoder.GetString(508117959) + FormatLength(format.SpaceBefore.Value) + ResourceStringDecoder.GetString(508186923) + FormatLength(format.RightIndent.Value) + ResourceStringDecoder.GetString(508186923) + FormatLength(format.FirstLineIndent.Value) + ResourceStringDecoder.GetString(508184680));
		}
		else
		{
			writer.Z(ResourceStringDecoder.GetString(508117959) + FormatLength(format.SpaceBefore.Value) + ResourceStringDecoder.GetString(508186923) + FormatLength(format.RightIndent.Value) + ResourceStringDecoder.GetString(508186923) + FormatLength(format.FirstLineIndent.Value) + ResourceStringDecoder.GetString(508186923) + FormatLength(format.FontSize.Value) + ResourceStringDecoder.GetString(508184680));
		}
		// A SpaceAfter of zero is omitted.
		if (format.SpaceAfter.Value != 0.0)
		{
			writer.Z(ResourceStringDecoder.GetString(508117973) + FormatLength(format.SpaceAfter.Value) + ResourceStringDecoder.GetString(508184680));
		}
		// Left alignment writes nothing. Center, Justify and Right each add a keyword between the
		// prefix and ';'.
		if (format.Alignment.Value != Alignment5.Left)
		{
			writer.Z(ResourceStringDecoder.GetString(508117929));
			switch (format.Alignment.Value)
			{
			case Alignment5.Center:
				writer.Z(ResourceStringDecoder.GetString(508184326));
				break;
			case Alignment5.Justify:
				writer.Z(ResourceStringDecoder.GetString(508184563));
				break;
			case Alignment5.Right:
				writer.Z(ResourceStringDecoder.GetString(508188687));
				break;
			}
			writer.Z(';');
		}
		// Exactly writes LeftIndent as a length. Multiple writes LeftIndent × 100 as an integer
		// with the same suffix used for percentage widths, e.g. 1.5 gives 150, and writes nothing
		// when the value is exactly 1.0. Every other Decoration writes a fixed string.
		switch (format.Decoration.Value)
		{
		case BorderType.Exactly:
			writer.Z(ResourceStringDecoder.GetString(508117948) + FormatLength(format.LeftIndent.Value) + ResourceStringDecoder.GetString(508184680));
			break;
		case BorderType.Multiple:
			if (format.LeftIndent != 1.0)
			{
				int num = (int)(format.LeftIndent.Value * 100.0);
				writer.Z(ResourceStringDecoder.GetString(508117948) + num + ResourceStringDecoder.GetString(508117904));
			}
			break;
		default:
			writer.Z(ResourceStringDecoder.GetString(508117913));
			break;
		}
	}

	/// <summary>
	/// Writes a picture, shape or text box as an image, wrapped in an optional hyperlink, an
	/// optional jyx() link and, for floating items, a positioned wrapper. The wrappers close in
	/// reverse order at the end.
	/// </summary>
	private void WriteImage(IResourceItem item)
	{
		PictureElement picture = item as PictureElement;
		// A picture whose format value is 0 produces no output at all.
		if (picture != null && picture.GetPicture().Z() == 0)
		{
			return;
		}
		// SVG pictures are converted to PNG at quality 100 and stored back on the element, so the
		// source document is changed.
		if (picture != null && picture.GetPicture().Z() == PrivovanSoft.Document.Drawing.PictureFormat.Svg)
		{
			picture.SetPicture(PictureConversion.ConvertFormat(picture.GetPicture(), PrivovanSoft.Document.Drawing.PictureFormat.Png, 100));
		}
		int num = 0;
		int num2 = 0;
		bool flag = false;
		// The first Hyperlink descendant becomes an enclosing link. Its target and optional C()
		// attribute are HTML-encoded.
		BlockMarker link = item.Z(true, new ElementKind2[] { ElementKind2.Hyperlink }).FirstOrDefault() as BlockMarker;
		if (link != null)
		{
			styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123686), WebUtility.HtmlEncode(link.Z())));
			if (!string.IsNullOrWhiteSpace(link.C()))
			{
				styleBuffer.Z(ResourceStringDecoder.GetString(508123706) + WebUtility.HtmlEncode(link.C()) + ResourceStringDecoder.GetString(508212304));
			}
			styleBuffer.Z('>');
		}
		if (item.jyx() != null)
		{
			if (item.jyx().IsAbsoluteUri)
			{
				styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123686), item.jyx().AbsoluteUri));
			}
			else
			{
				styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123686), item.jyx().AbsolutePath));
			}
			styleBuffer.Z('>');
		}
		// num and num2 are the larger of two opposite layout margins each, converted from points
		// to pixels, and are passed into the image tag.
		if (item.jza() is RenderState)
		{
			RenderState state = (RenderState)item.jza();
			Margins margins = state.GetLayoutB();
			num = (int)UnitConverter.Z(Math.Max(margins.Z(), margins.u()), LengthUnit.Point, LengthUnit.Pixel);
			num2 = (int)UnitConverter.Z(Math.Max(margins.C(), margins.y()), LengthUnit.Point, LengthUnit.Pixel);
			switch (state.Target())
			{
			// Floating items get a wrapper with a stacking value of 99999 in front of text or 0
			// behind it, positioned from Source() and Owner(). flag records that this wrapper must
			// be closed.
			case PathOp.BehindText:
			case PathOp.InFrontOfText:
				flag = true;
				styleBuffer.Z(ResourceStringDecoder.GetString(508117620));
				styleBuffer.Z(((state.Target() == PathOp.InFrontOfText) ? 99999 : 0).ToString());
				styleBuffer.Z(ResourceStringDecoder.GetString(508117563));
				styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508117730), FormatLength(state.Source().GetValue()), FormatLength(state.Owner().ldp())));
				break;
			default:
				// Non-floating items write one string for Inline fill. Otherwise they write a
				// shared prefix followed by a Right-specific or default variant.
				switch (state.Source().GetUnit())
				{
				case FillKind.Inline:
					styleBuffer.Z(ResourceStringDecoder.GetString(508117704));
					break;
				default:
					styleBuffer.Z(ResourceStringDecoder.GetString(508117650));
					switch (state.Source().GetUnit())
					{
					case FillKind.Right:
						styleBuffer.Z(ResourceStringDecoder.GetString(508120427));
						break;
					default:
						styleBuffer.Z(ResourceStringDecoder.GetString(508120440));
						break;
					}
					break;
				}
				break;
			}
		}
		else
		{
			styleBuffer.Z(ResourceStringDecoder.GetString(508120388));
		}
		Stream stream = null;
		try
		{
			int num3;
			int num4;
			PrivovanSoft.Document.Drawing.PictureFormat picFormat;
			// The stored picture bytes are reused only when the item is unrotated (angle a
			// multiple of 360), iyz().Z().tkFgZ() holds and jzc() is 0. The size then comes from
			// the layout context converted from points to pixels.
			if (picture != null && item.jzb() % 360.0 == 0.0 && picture.iyz().Z().tkFgZ() && item.jzc() == 0)
			{
				picFormat = picture.GetPicture().Z();
				stream = picture.GetPicture().hmt();
				num3 = (int)UnitConverter.Z(item.jza().Context().u(), LengthUnit.Point, LengthUnit.Pixel);
				num4 = (int)UnitConverter.Z(item.jza().Context().Z(), LengthUnit.Point, LengthUnit.Pixel);
			}
			else
			{
				// Otherwise the item is rendered to a PNG bitmap at 200 dpi, or at the larger of
				// the picture's two stored values. Pixel size is bitmap size divided by resolution
				// in inches, e.g. 400 px at 200 gives 2 inches before conversion.
				picFormat = PrivovanSoft.Document.Drawing.PictureFormat.Png;
				stream = new MemoryStream();
				int resolution = 200;
				if (picture != null && picture.GetPicture().u().HasValue)
				{
					ColorRange range = picture.GetPicture().u().Value;
					resolution = (int)Math.Max(range.u(), range.Z());
				}
				using (SKBitmap bitmap = styleState.Z(item, resolution, ArgbColor.c))
				{
					e8.u(bitmap, stream, 100);
					num3 = (int)UnitConverter.Z((double)bitmap.Width / resolution, LengthUnit.Inch, LengthUnit.Pixel);
					num4 = (int)UnitConverter.Z((double)bitmap.Height / resolution, LengthUnit.Inch, LengthUnit.Pixel);
				}
			}
			styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508120399), num3.ToString(), num4.ToString(), num.ToString(), num2.ToString()));
			// hyk() embeds the image bytes in the markup. Otherwise SaveImage stores them and
			// returns the reference text written here.
			if (options.hyk())
			{
				WriteImageData(stream, picFormat);
			}
			else
			{
				string text = SaveImage(stream, item, picFormat);
				styleBuffer.Z(text);
			}
			styleBuffer.Z(ResourceStringDecoder.GetString(508120346));
		}
		finally
		{
			// Disposes whichever stream was used, including the one returned by hmt().
			stream?.Dispose();
		}
		// Optional jze() text is HTML-encoded into an extra attribute before the tag is closed.
		if (item.jze() != null)
		{
			styleBuffer.Z(ResourceStringDecoder.GetString(508120547) + WebUtility.HtmlEncode(item.jze()) + ResourceStringDecoder.GetString(508120346));
		}
		styleBuffer.Z(ResourceStringDecoder.GetString(508120559));
		if (flag)
		{
			styleBuffer.Z(ResourceStringDecoder.GetString(508124005));
		}
		if (item.jyx() != null)
		{
			styleBuffer.Z(ResourceStringDecoder.GetString(508123658));
		}
		if (link != null)
		{
			styleBuffer.Z(ResourceStringDecoder.GetString(508123658));
		}
	}

	/// <summary>
	/// Opens an inline element for style. Outside Inline mode it refers to a shared class from
	/// GetOrAddStyle; in Inline mode it writes the full declarations into the element itself.
	/// </summary>
	private void OpenSpan(ShapeOptions style)
	{
		styleBuffer.Z(ResourceStringDecoder.GetString(508123145));
		if (options.hye() != ImageStorageMode.Inline)
		{
			styleBuffer.Z(ResourceStringDecoder.GetString(508120568) + GetOrAddStyle(style, null) + ResourceStringDecoder.GetString(508212304));
		}
		else
		{
			styleBuffer.Z(ResourceStringDecoder.GetString(508120518));
			WriteStyleDefinition(styleBuffer, style, null);
			styleBuffer.Z('"');
		}
		styleBuffer.Z('>');
	}

	/// <summary>
	/// Writes pending text as spans in style, then clears the buffer. It returns without output or
	/// clearing when the buffer is empty or style is null. K takes precedence over T for the extra
	/// wrapper written around each span.
	/// </summary>
	private void FlushText(TextBuffer text, ShapeOptions style)
	{
		if (text.Z() == 0 || style == null)
		{
			return;
		}
		char[] array = text.hpo();
		bool flag = false;
		for (int i = 0; i < text.Z(); i++)
		{
			char c = array[i];
			// A run of two or more spaces closes any open span and goes into its own span as one
			// non-breaking space per space. A single space stays plain. Example: "a  b" gives a
			// span "a", a span with two non-breaking spaces, then a span "b".
			if (c == ' ' && i < text.Z() - 1 && array[i + 1] == ' ')
			{
				if (flag)
				{
					if (style.K.Value)
					{
						styleBuffer.Z(ResourceStringDecoder.GetString(508120492));
					}
					else if (style.T.Value)
					{
						styleBuffer.Z(ResourceStringDecoder.GetString(508120505));
					}
					styleBuffer.Z(ResourceStringDecoder.GetString(508124005));
				}
				if (style.K.Value)
				{
					styleBuffer.Z(ResourceStringDecoder.GetString(508120532));
				}
				else if (style.T.Value)
				{
					styleBuffer.Z(ResourceStringDecoder.GetString(508120480));
				}
				OpenSpan(style);
				WriteEscapedChar(styleBuffer, '\u00A0');
				// Skips the second space, which the loop below writes. The loop then takes further
				// spaces until a non-space, which it steps back from so the outer loop handles it.
				i++;
				while (true)
				{
					WriteEscapedChar(styleBuffer, '\u00A0');
					if (i >= text.Z() - 1)
					{
						break;
					}
					i++;
					if (array[i] != ' ')
					{
						i--;
						break;
					}
				}
				if (style.K.Value)
				{
					styleBuffer.Z(ResourceStringDecoder.GetString(508120492));
				}
				else if (style.T.Value)
				{
					styleBuffer.Z(ResourceStringDecoder.GetString(508120505));
				}
				styleBuffer.Z(ResourceStringDecoder.GetString(508124005));
				// Resetting flag makes the next ordinary character open a fresh span.
				flag = false;
				continue;
			}
			if (!flag)
			{
				if (style.K.Value)
				{
					styleBuffer.Z(ResourceStringDecoder.GetString(508120532));
				}
				else if (style.T.Value)
				{
					styleBuffer.Z(ResourceStringDecoder.GetString(508120480));
				}
				OpenSpan(style);
				flag = true;
			}
			// A high/low surrogate pair is written together so one character is never split.
			if (char.IsHighSurrogate(c) && i < text.Z() - 1 && char.IsLowSurrogate(array[i + 1]))
			{
				WriteChars(styleBuffer, new char[] { c, array[i + 1] });
				i++;
			}
			else
			{
				WriteEscapedChar(styleBuffer, c);
			}
		}
		if (flag)
		{
			if (style.K.Value)
			{
				styleBuffer.Z(ResourceStringDecoder.GetString(508120492));
			}
			else if (style.T.Value)
			{
				styleBuffer.Z(ResourceStringDecoder.GetString(508120505));
			}
			styleBuffer.Z(ResourceStringDecoder.GetString(508124005));
		}
		text.hpp();
	}

	/// <summary>
	/// Walks inline nodes, batching consecutive text runs with the same style key into pending so
	/// they share one span. pending is flushed whenever the key changes or a non-text node needs to
	/// write directly. paragraphFormat and level are the enclosing paragraph's, and null/0 for
	/// nested content, which disables splitting there.
	/// </summary>
	private void WriteInlines(NodeList2 inlines, FormatState paragraphFormat, int level)
	{
		TextBuffer pending = new TextBuffer();
		ShapeOptions currentStyle = null;
		int currentKey = 0;
		foreach (BlockElement item in inlines)
		{
			if (item is TextElement2)
			{
				TextElement2 run = (TextElement2)item;
				ShapeOptions runStyle = (ShapeOptions)((CacheKey)run.iij()).Q8FgZ();
				int runKey = ComputeStyleKey(runStyle, null);
				if (currentStyle == null || currentKey != runKey)
				{
					FlushText(pending, currentStyle);
					currentStyle = runStyle;
					currentKey = runKey;
				}
				pending.Z(run.iik());
			}
			else if (item is BreakElement)
			{
				BreakElement breakElement = (BreakElement)item;
				ShapeOptions breakStyle = (ShapeOptions)((CacheKey)breakElement.icy()).Q8FgZ();
				int breakKey = ComputeStyleKey(breakStyle, null);
				// A line break also flushes when text is pending, so that text lands before the
				// break markup even if the style is unchanged.
				if (currentStyle == null || currentKey != breakKey || (breakElement.Z() == BreakKind.Line && pending.Z() > 0))
				{
					FlushText(pending, currentStyle);
					currentStyle = breakStyle;
					currentKey = breakKey;
				}
				if (breakElement.Z() == BreakKind.Column)
				{
					// A column break splits only when its uZ bit is enabled, at top level (a
					// paragraph format is present, no table, splitting on). The paragraph is
					// closed, a new chunk is tagged with the flag and the break element, and the
					// paragraph reopens there with SpaceAfter set to 0 on the shared format
					// object.
					if ((GetSettings().GetAlignment() & uZ.ColumnBreak) == uZ.ColumnBreak && paragraphFormat != null && tableDepth == 0 && splitEnabled)
					{
						FlushText(pending, currentStyle);
						CloseParagraph(level);
						PageChunk page = CurrentPage();
						page.Flags |= uZ.ColumnBreak;
						page.Element = breakElement;
						paragraphFormat.SpaceAfter = 0.0;
						OpenParagraph(level, paragraphFormat);
					}
				}
				else if (breakElement.Z() == BreakKind.Page)
				{
					if ((GetSettings().GetAlignment() & uZ.PageBreak) == uZ.PageBreak && paragraphFormat != null && tableDepth == 0 && splitEnabled)
					{
						FlushText(pending, currentStyle);
						CloseParagraph(level);
						PageChunk page2 = CurrentPage();
						page2.Flags |= uZ.PageBreak;
						page2.Element = breakElement;
						paragraphFormat.SpaceAfter = 0.0;
						OpenParagraph(level, paragraphFormat);
					}
				}
				else if (breakElement.Z() == BreakKind.Line)
				{
					styleBuffer.Z(ResourceStringDecoder.GetString(508120454));
				}
				else if (breakElement.Z() == BreakKind.Tab || breakElement.Z() == BreakKind.PositionalTab)
				{
					// Tabs are buffered as '\t' text and styled like the surrounding run.
					pending.Z('\t');
				}
			}
			else if (item is FieldElement)
			{
				// Only a field's trailing inlines are rendered, recursively, with the same
				// paragraph context.
				FlushText(pending, currentStyle);
				WriteInlines(((FieldElement)item).GetTrailing(), paragraphFormat, level);
			}
			else if (item is ParsedElement)
			{
				FlushText(pending, currentStyle);
				WriteInlines(((ParsedElement)item).Z(), paragraphFormat, level);
			}
			else if (item is BookmarkStart)
			{
				FlushText(pending, currentStyle);
				BookmarkStart bookmark = (BookmarkStart)item;
				styleBuffer.Z(ResourceStringDecoder.GetString(508120467) + WebUtility.HtmlEncode(bookmark.Z()) + ResourceStringDecoder.GetString(508120163) + WebUtility.HtmlEncode(bookmark.Z()) + ResourceStringDecoder.GetString(508123292));
			}
			else if (item is BookmarkReference)
			{
				FlushText(pending, currentStyle);
				styleBuffer.Z(ResourceStringDecoder.GetString(508123658));
			}
			else if (item is BlockMarker)
			{
				// Markers with lfe() set use one element form. Others become a link with an
				// optional encoded C() attribute. Both recurse with null format so no splits occur
				// inside them.
				FlushText(pending, currentStyle);
				BlockMarker marker = (BlockMarker)item;
				if (marker.lfe())
				{
					styleBuffer.Z(ResourceStringDecoder.GetString(508120176) + WebUtility.HtmlEncode(marker.Z()) + ResourceStringDecoder.GetString(508123292));
					WriteInlines(marker.lfd(), null, 0);
					styleBuffer.Z(ResourceStringDecoder.GetString(508123658));
				}
				else
				{
					styleBuffer.Z(ResourceStringDecoder.GetString(508120129) + WebUtility.HtmlEncode(marker.Z()) + ResourceStringDecoder.GetString(508212304));
					if (!string.IsNullOrWhiteSpace(marker.C()))
					{
						styleBuffer.Z(ResourceStringDecoder.GetString(508123706) + WebUtility.HtmlEncode(marker.C()) + ResourceStringDecoder.GetString(508212304));
					}
					styleBuffer.Z('>');
					WriteInlines(marker.lfd(), null, 0);
					styleBuffer.Z(ResourceStringDecoder.GetString(508123658));
				}
			}
			else if (item is IResourceItem)
			{
				IResourceItem resource = (IResourceItem)item;
				// Floating items are skipped here because WriteParagraph writes them before the
				// paragraph's inline content.
				if (!(resource.jza() is RenderState) || (((RenderState)resource.jza()).Target() != PathOp.BehindText && ((RenderState)resource.jza()).Target() != PathOp.InFrontOfText))
				{
					FlushText(pending, currentStyle);
					WriteImage(resource);
				}
			}
		}
		FlushText(pending, currentStyle);
	}

	/// <summary>
	/// Gives an empty paragraph a span in its hxi() style holding fixed content instead of leaving
	/// the element empty.
	/// </summary>
	private void WriteEmptyParagraph(BlockCollection paragraph)
	{
		ShapeOptions style = (ShapeOptions)((CacheKey)paragraph.hxi()).Q8FgZ();
		OpenSpan(style);
		styleBuffer.Z(ResourceStringDecoder.GetString(508120145));
		styleBuffer.Z(ResourceStringDecoder.GetString(508124005));
	}

	/// <summary>
	/// Levels 1 to 7 use an element name built from the level, and every other level uses a generic
	/// one. CloseParagraph must get the same level so the closing markup matches.
	/// </summary>
	private void OpenParagraph(int level, FormatState format)
	{
		if (level > 0 && level < 8)
		{
			styleBuffer.Z(ResourceStringDecoder.GetString(508120156) + level);
		}
		else
		{
			styleBuffer.Z(ResourceStringDecoder.GetString(508120105));
		}
		if (options.hye() != ImageStorageMode.Inline)
		{
			styleBuffer.Z(ResourceStringDecoder.GetString(508120118) + GetParagraphClass(format));
		}
		else
		{
			styleBuffer.Z(ResourceStringDecoder.GetString(508123992));
			WriteParagraphStyle(styleBuffer, format);
		}
		styleBuffer.Z(ResourceStringDecoder.GetString(508120069));
	}

	private void CloseParagraph(int level)
	{
		if (level > 0 && level < 8)
		{
			styleBuffer.Z(ResourceStringDecoder.GetString(508120083) + level + ResourceStringDecoder.GetString(508186941));
		}
		else
		{
			styleBuffer.Z(ResourceStringDecoder.GetString(508120289));
		}
	}

	/// <summary>
	/// Writes one non-list paragraph. The margins from WriteBlocks overwrite the format's
	/// SpaceBefore and FirstLineIndent before the class key is computed.
	/// </summary>
	private void WriteParagraph(BlockCollection paragraph, Margins margins)
	{
		FormatState format = (FormatState)((CacheKey)paragraph.hxh()).Q8FgZ();
		format.SpaceBefore = margins.C();
		format.FirstLineIndent = margins.y();
		int num = ((paragraph.hxh().iom() != null) ? paragraph.hxh().iom().ljx() : 0);
		// A paragraph at heading level 1 up to GetLevel() starts a new chunk when heading splits
		// are on and it sits at top level. Example: GetLevel 2 with a level-3 paragraph does not
		// split.
		if ((GetSettings().GetAlignment() & uZ.Heading) == uZ.Heading && num > 0 && num <= GetSettings().GetLevel() && tableDepth == 0 && splitEnabled)
		{
			PageChunk page = CurrentPage();
			page.Element = paragraph;
			page.Flags |= uZ.Heading;
			page.Index = num;
		}
		OpenParagraph(num, format);
		// Floating pictures, shapes and text boxes are written ahead of the text.
		foreach (IResourceItem item in paragraph.Z(true, new ElementKind2[] { ElementKind2.Picture, ElementKind2.Shape, ElementKind2.TextBox }))
		{
			if (item.jyz() && item.jza() is RenderState && (((RenderState)item.jza()).Target() == PathOp.BehindText || ((RenderState)item.jza()).Target() == PathOp.InFrontOfText))
			{
				WriteImage(item);
			}
		}
		// Numbering inlines, when present, are written before the body with no paragraph context.
		HZ numbering = paragraph.hxk();
		if (numbering != null)
		{
			WriteInlines(numbering.Z(), null, 0);
		}
		if (paragraph.Z().Count > 0)
		{
			WriteInlines(paragraph.Z(), format, num);
		}
		else
		{
			WriteEmptyParagraph(paragraph);
		}
		CloseParagraph(num);
	}

	/// <summary>
	/// Opens one list item and writes its content but leaves it open. WriteBlocks and CloseLists
	/// write the string that ends it. It is called only when the paragraph has numbering, so hxk()
	/// is non-null here.
	/// </summary>
	private void WriteListItem(BlockCollection paragraph, Margins margins)
	{
		styleBuffer.Z(ResourceStringDecoder.GetString(508120304));
		FormatState format = (FormatState)((CacheKey)paragraph.hxh()).Q8FgZ();
		// Subtracts margins.Z() (the enclosing list's indent from WriteBlocks) from FontSize, so
		// the item's value is relative to its list.
		format.FontSize = format.FontSize.Value - margins.Z();
		format.SpaceBefore = margins.C();
		format.FirstLineIndent = margins.y();
		if (options.hye() != ImageStorageMode.Inline)
		{
			styleBuffer.Z(ResourceStringDecoder.GetString(508120118) + GetParagraphClass(format) + ResourceStringDecoder.GetString(508212304));
		}
		styleBuffer.Z(ResourceStringDecoder.GetString(508123992));
		if (options.hye() == ImageStorageMode.Inline)
		{
			WriteParagraphStyle(styleBuffer, format);
		}
		// The style of the first numbering element is appended to the item's attribute, so the
		// marker picks up that run's text formatting.
		BlockElement first = paragraph.hxk().Z().FirstOrDefault();
		if (first is TextElement2)
		{
			WriteStyleDefinition(styleBuffer, (ShapeOptions)((CacheKey)((TextElement2)first).iij()).Q8FgZ(), null);
		}
		else if (first is BreakElement)
		{
			WriteStyleDefinition(styleBuffer, (ShapeOptions)((CacheKey)((BreakElement)first).icy()).Q8FgZ(), null);
		}
		else if (first is IResourceItem)
		{
			WriteStyleDefinition(styleBuffer, (ShapeOptions)((CacheKey)((IResourceItem)first).Z()).Q8FgZ(), null);
		}
		styleBuffer.Z('"');
		styleBuffer.Z('>');
		if (paragraph.Z().Count > 0)
		{
			WriteInlines(paragraph.Z(), null, 0);
		}
		else
		{
			WriteEmptyParagraph(paragraph);
		}
	}

	/// <summary>
	/// Writes a table. tableDepth stays raised for the whole call, so blocks inside cells never
	/// start a new chunk.
	/// </summary>
	private void WriteTable(TableElement table, double spaceBefore)
	{
		tableDepth++;
		OptionalStyle tableStyle = (OptionalStyle)((CacheKey)table.jsn()).Q8FgZ();
		if (table.jsn().kig() == 0.0)
		{
			styleBuffer.Z(ResourceStringDecoder.GetString(508120319));
		}
		else
		{
			styleBuffer.Z(ResourceStringDecoder.GetString(508120241));
		}
		// Four equal sides write a single combined border from the Left side. Otherwise each of
		// the four sides is written in array order.
		if (table.jsn().kia().Z())
		{
			Dimension[] borders = table.jsn().kia().kti();
			if (borders[0] == borders[1] && borders[1] == borders[2] && borders[2] == borders[3])
			{
				styleBuffer.Z(ResourceStringDecoder.GetString(508120202));
				WriteBorder(styleBuffer, table.jsn().kia()[PrivovanSoft.Document.SingleBorderType.Left]);
				styleBuffer.Z(';');
			}
			else
			{
				styleBuffer.Z(ResourceStringDecoder.GetString(508120217));
				WriteBorder(styleBuffer, borders[0]);
				styleBuffer.Z(';');
				styleBuffer.Z(ResourceStringDecoder.GetString(508120941));
				WriteBorder(styleBuffer, borders[1]);
				styleBuffer.Z(';');
				styleBuffer.Z(ResourceStringDecoder.GetString(508120896));
				WriteBorder(styleBuffer, borders[2]);
				styleBuffer.Z(';');
				styleBuffer.Z(ResourceStringDecoder.GetString(508120917));
				WriteBorder(styleBuffer, borders[3]);
				styleBuffer.Z(';');
			}
		}
		if (tableStyle.Offset.Value != 0.0)
		{
			styleBuffer.Z(ResourceStringDecoder.GetString(508120875) + FormatLength(tableStyle.Offset.Value) + ResourceStringDecoder.GetString(508184680));
		}
		// spaceBefore is the pending space WriteBlocks carried from the blocks before the table.
		if (spaceBefore != 0.0)
		{
			styleBuffer.Z(ResourceStringDecoder.GetString(508120894) + FormatLength(spaceBefore) + ResourceStringDecoder.GetString(508184680));
		}
		switch (tableStyle.Anchor.Value)
		{
		case Alignment5.Center:
			styleBuffer.Z(ResourceStringDecoder.GetString(508120848));
			break;
		case Alignment5.Right:
			styleBuffer.Z(ResourceStringDecoder.GetString(508121060));
			break;
		}
		if (!tableStyle.LineCap.Value.kub() && !tableStyle.LineCap.Value.kuc())
		{
			styleBuffer.Z(ResourceStringDecoder.GetString(508121079) + FormatHexColor(tableStyle.LineCap.Value) + ResourceStringDecoder.GetString(508184680));
		}
		WeightedHandle tableWidth = tableStyle.FillRule.Value;
		switch (tableWidth.Handle())
		{
		case MeasureUnit.Point:
			styleBuffer.Z(ResourceStringDecoder.GetString(508121030) + FormatLength(tableWidth.Magnitude()) + ResourceStringDecoder.GetString(508184680));
			break;
		case MeasureUnit.Percent:
			styleBuffer.Z(ResourceStringDecoder.GetString(508121030) + Math.Round(tableWidth.Magnitude(), 2).ToString(twoDigitFormat) + ResourceStringDecoder.GetString(508117904));
			break;
		}
		styleBuffer.Z(ResourceStringDecoder.GetString(508123292));
		// The column count is the largest over all rows of itz() + iub() plus the column spans of
		// the row's cells.
		int columnCount = 0;
		foreach (ArrayNode row in table.jsm())
		{
			int num3 = row.him().itz() + row.him().iub();
			foreach (ElementItem cell in row.Z())
			{
				num3 += cell.hzq();
			}
			columnCount = Math.Max(columnCount, num3);
		}
		// array[col] holds the first row index at which a column is no longer covered by a row
		// span from above.
		int[] array = new int[columnCount];
		for (int i = 0; i < table.jsm().Count; i++)
		{
			ArrayNode row = table.jsm()[i];
			styleBuffer.Z(ResourceStringDecoder.GetString(508121043));
			row.him().ity();
			int num4 = row.him().itz();
			foreach (ElementItem cell in row.Z())
			{
				// A cell whose start column is still covered is skipped, and only its span is
				// advanced. Example: a cell in row 0, column 1 with u() = 2 sets array[1] = 2, so
				// the row-1 cell at column 1 is not written.
				if (array[num4] > i)
				{
					num4 += cell.hzq();
					continue;
				}
				array[num4] = i + cell.u();
				zc cellStyle = (zc)((CacheKey)cell.hzp()).Q8FgZ();
				styleBuffer.Z(ResourceStringDecoder.GetString(508120995));
				if (cell.u() > 1)
				{
					styleBuffer.Z(ResourceStringDecoder.GetString(508121011) + cell.u().ToString(twoDigitFormat) + ResourceStringDecoder.GetString(508212304));
				}
				if (cell.hzq() > 1)
				{
					styleBuffer.Z(ResourceStringDecoder.GetString(508120964) + cell.hzq().ToString(twoDigitFormat) + ResourceStringDecoder.GetString(508212304));
				}
				styleBuffer.Z(ResourceStringDecoder.GetString(508123992));
				switch (cellStyle.b.Value)
				{
				case Direction2.Top:
					styleBuffer.Z(ResourceStringDecoder.GetString(508120981));
					break;
				case Direction2.Center:
					styleBuffer.Z(ResourceStringDecoder.GetString(508120687));
					break;
				case Direction2.Bottom:
					styleBuffer.Z(ResourceStringDecoder.GetString(508120652));
					break;
				}
				// Cell padding uses the same shortest-form rule as paragraph values, in the order
				// C, u, y, Z.
				Margins padding = cellStyle.C.Value;
				if (padding.Z() == padding.C() && padding.C() == padding.u() && padding.u() == padding.y())
				{
					styleBuffer.Z(ResourceStringDecoder.GetString(508120617) + FormatLength(padding.C()) + ResourceStringDecoder.GetString(508184680));
				}
				else if (padding.Z() == padding.u() && padding.C() == padding.y())
				{
					styleBuffer.Z(ResourceStringDecoder.GetString(508120617) + FormatLength(padding.C()) + ResourceStringDecoder.GetString(508186923) + FormatLength(padding.u()) + ResourceStringDecoder.GetString(508184680));
				}
				else if (padding.Z() == padding.u() && padding.C() != padding.y())
				{
					styleBuffer.Z(ResourceStringDecoder.GetString(508120617) + FormatLength(padding.C()) + ResourceStringDecoder.GetString(508186923) + FormatLength(padding.u()) + ResourceStringDecoder.GetString(508186923) + FormatLength(padding.y()) + ResourceStringDecoder.GetString(508184680));
				}
				else
				{
					styleBuffer.Z(ResourceStringDecoder.GetString(508120617) + FormatLength(padding.C()) + ResourceStringDecoder.GetString(508186923) + FormatLength(padding.u()) + ResourceStringDecoder.GetString(508186923) + FormatLength(padding.y()) + ResourceStringDecoder.GetString(508186923) + FormatLength(padding.Z()) + ResourceStringDecoder.GetString(508184680));
				}
				if (!cellStyle.hek.Value.kub() && !cellStyle.hek.Value.kuc())
				{
					string text2 = ResourceStringDecoder.GetString(508120632) + FormatColorWithMode(cellStyle.hek.Value, options.hyf()) + ResourceStringDecoder.GetString(508184680);
					styleBuffer.Z(text2);
				}
				// Width is the sum of the grid column widths the cell spans, limited to the
				// defined columns. When that sum is 0, the cell's own point or percent width is
				// used, and other units write nothing.
				double num5 = 0.0;
				for (int j = num4; j < num4 + cell.hzq() && j < table.Z().Count; j++)
				{
					num5 += table.Z()[j].Z();
				}
				if (num5 > 0.0)
				{
					styleBuffer.Z(ResourceStringDecoder.GetString(508121030) + FormatLength(num5) + ResourceStringDecoder.GetString(508184680));
				}
				else
				{
					WeightedHandle cellWidth = cellStyle.y.Value;
					switch (cellWidth.Handle())
					{
					case MeasureUnit.Point:
						styleBuffer.Z(ResourceStringDecoder.GetString(508121030) + FormatLength(cellWidth.Magnitude()) + ResourceStringDecoder.GetString(508184680));
						break;
					case MeasureUnit.Percent:
						styleBuffer.Z(ResourceStringDecoder.GetString(508121030) + Math.Round(cellWidth.Magnitude(), 2).ToString(twoDigitFormat) + ResourceStringDecoder.GetString(508117904));
						break;
					}
				}
				Dimension[] cellBorders = cell.hzp().jfb().kti();
				// Equal sides write one combined border, but only when its size is nonzero.
				// Unequal sides each write only when the kind is not None or Inherit.
				if (cellBorders[0] == cellBorders[1] && cellBorders[1] == cellBorders[2] && cellBorders[2] == cellBorders[3])
				{
					if (cellBorders[0].GetSize() != 0.0)
					{
						styleBuffer.Z(ResourceStringDecoder.GetString(508120202));
						WriteBorder(styleBuffer, cell.hzp().jfb()[PrivovanSoft.Document.SingleBorderType.Left]);
						styleBuffer.Z(';');
					}
				}
				else
				{
					if (cellBorders[0].GetKind() != LineJoin2.None && cellBorders[0].GetKind() != LineJoin2.Inherit)
					{
						styleBuffer.Z(ResourceStringDecoder.GetString(508120217));
						WriteBorder(styleBuffer, cellBorders[0]);
						styleBuffer.Z(';');
					}
					if (cellBorders[1].GetKind() != LineJoin2.None && cellBorders[1].GetKind() != LineJoin2.Inherit)
					{
						styleBuffer.Z(ResourceStringDecoder.GetString(508120941));
						WriteBorder(styleBuffer, cellBorders[1]);
						styleBuffer.Z(';');
					}
					if (cellBorders[2].GetKind() != LineJoin2.None && cellBorders[2].GetKind() != LineJoin2.Inherit)
					{
						styleBuffer.Z(ResourceStringDecoder.GetString(508120896));
						WriteBorder(styleBuffer, cellBorders[2]);
						styleBuffer.Z(';');
					}
					if (cellBorders[3].GetKind() != LineJoin2.None && cellBorders[3].GetKind() != LineJoin2.Inherit)
					{
						styleBuffer.Z(ResourceStringDecoder.GetString(508120917));
						WriteBorder(styleBuffer, cellBorders[3]);
						styleBuffer.Z(';');
					}
				}
				styleBuffer.Z(ResourceStringDecoder.GetString(508123292));
				// The parameter is reused as the cell's pending-space accumulator, starting at 0
				// for each cell.
				spaceBefore = 0.0;
				WriteBlocks(cell.hzo(), ref spaceBefore);
				styleBuffer.Z(ResourceStringDecoder.GetString(508120592));
				num4 += cell.hzq();
			}
			styleBuffer.Z(ResourceStringDecoder.GetString(508120802));
		}
		styleBuffer.Z(ResourceStringDecoder.GetString(508120819));
		tableDepth--;
	}

	/// <summary>
	/// Pops open lists from the innermost outward while their level iee() exceeds level. Each pop
	/// ends the open item and the list with the bullet or ordered closing. Passing -1 closes every
	/// list whose level is 0 or more.
	/// </summary>
	private void CloseLists(List<HZ> lists, int level)
	{
		while (lists.Count > 0)
		{
			GroupLink link = lists.Last().hql().hxj();
			if (link.iee() <= level)
			{
				break;
			}
			styleBuffer.Z(ResourceStringDecoder.GetString(508120770));
			StyleProperties numbering = link.ief();
			if (numbering.Alignment() == ParagraphStyle.Bullet || numbering.Alignment() == ParagraphStyle.PictureBullet)
			{
				styleBuffer.Z(ResourceStringDecoder.GetString(508120782));
			}
			else
			{
				styleBuffer.Z(ResourceStringDecoder.GetString(508120798));
			}
			lists.RemoveAt(lists.Count - 1);
		}
	}

	/// <summary>
	/// Decides whether a numbering level can be shown as a plain HTML list. num is the 1-based
	/// level. Bullets always qualify; other styles qualify only when FontName() equals a pattern
	/// built from 508120750.
	/// </summary>
	private bool IsSimpleNumbering(StyleProperties numbering)
	{
		int num = numbering.Size() + 1;
		string text = numbering.FontName();
		switch (numbering.Alignment())
		{
		case ParagraphStyle.Bullet:
			return true;
		// Decimal matches either this level's single placeholder or the chain of placeholders for
		// levels 1 to num. Example: Size() 1 gives num 2, tested first alone, then as the level-1
		// and level-2 pair. Any non-decimal level up to num returns false.
		case ParagraphStyle.Decimal:
		{
			string text3 = string.Format(ResourceStringDecoder.GetString(508120750), num.ToString());
			if (text == text3)
			{
				return true;
			}
			text3 = string.Empty;
			for (int i = 1; i <= num; i++)
			{
				if ((((CacheKey)numbering).Z() as GroupLink).Z()[i - 1].Alignment() != ParagraphStyle.Decimal)
				{
					return false;
				}
				text3 += string.Format(ResourceStringDecoder.GetString(508120750), i.ToString());
			}
			if (text == text3)
			{
				return true;
			}
			break;
		}
		// Roman and letter styles qualify only with the single-placeholder form. Unlisted styles
		// return false.
		case ParagraphStyle.UpperRoman:
		case ParagraphStyle.LowerRoman:
		case ParagraphStyle.UpperLetter:
		case ParagraphStyle.LowerLetter:
		{
			string text2 = string.Format(ResourceStringDecoder.GetString(508120750), num.ToString());
			if (text == text2)
			{
				return true;
			}
			break;
		}
		}
		return false;
	}

	/// <summary>
	/// Emits the shared list rules into bodyBuffer once. listStylesPending prevents repeats.
	/// </summary>
	private void WriteListStyles()
	{
		bodyBuffer.Z(ResourceStringDecoder.GetString(508120762));
		bodyBuffer.Z(ResourceStringDecoder.GetString(508119418));
		listStylesPending = false;
	}

	/// <summary>
	/// Opens a list element for the paragraph's numbering level. Bullets choose among three
	/// openings by comparing FontName() with fixed strings, and Inline mode adds extra attribute
	/// text.
	/// </summary>
	private void OpenList(BlockCollection paragraph, bool useCounter)
	{
		if (listStylesPending && options.hye() != ImageStorageMode.Inline)
		{
			WriteListStyles();
		}
		HZ numbering = paragraph.hxk();
		ParagraphStyle listStyle = paragraph.hxj().ief().Alignment();
		string text = paragraph.hxj().ief().FontName();
		int num = paragraph.hxj().ief().Size();
		if (listStyle == ParagraphStyle.Bullet)
		{
			if (text == ResourceStringDecoder.GetString(508271026))
			{
				styleBuffer.Z(ResourceStringDecoder.GetString(508119307));
			}
			else if (text == ResourceStringDecoder.GetString(508119354) || text == ResourceStringDecoder.GetString(508119298))
			{
				styleBuffer.Z(ResourceStringDecoder.GetString(508119545));
			}
			else
			{
				styleBuffer.Z(ResourceStringDecoder.GetString(508119463));
			}
			if (options.hye() == ImageStorageMode.Inline)
			{
				styleBuffer.Z(ResourceStringDecoder.GetString(508119443));
			}
			styleBuffer.Z(ResourceStringDecoder.GetString(508212304));
		}
		else
		{
			styleBuffer.Z(ResourceStringDecoder.GetString(508119117));
			// With useCounter, Decimal style and a pattern longer than 3 characters, the list gets
			// a counter-based opening. Otherwise the type follows the numbering style, with the
			// default type for Decimal and anything unlisted.
			if (useCounter && listStyle == ParagraphStyle.Decimal && text.Length > 3)
			{
				styleBuffer.Z(ResourceStringDecoder.GetString(508119092));
			}
			else
			{
				switch (listStyle)
				{
				case ParagraphStyle.UpperLetter:
					styleBuffer.Z(ResourceStringDecoder.GetString(508119040));
					break;
				case ParagraphStyle.LowerLetter:
					styleBuffer.Z(ResourceStringDecoder.GetString(508119059));
					break;
				case ParagraphStyle.UpperRoman:
					styleBuffer.Z(ResourceStringDecoder.GetString(508119270));
					break;
				case ParagraphStyle.LowerRoman:
					styleBuffer.Z(ResourceStringDecoder.GetString(508119289));
					break;
				default:
					styleBuffer.Z(ResourceStringDecoder.GetString(508119244));
					break;
				}
			}
			if (options.hye() == ImageStorageMode.Inline)
			{
				styleBuffer.Z(ResourceStringDecoder.GetString(508119259));
			}
			styleBuffer.Z(ResourceStringDecoder.GetString(508212304));
			// The start value is the numbering's current value at this level (Size() is the
			// 0-based index). It is written only when it is not 1.
			int start = numbering.hqk()[num];
			if (start != 1)
			{
				styleBuffer.Z(ResourceStringDecoder.GetString(508119190) + start);
				styleBuffer.Z('"');
			}
			if (useCounter && listStyle == ParagraphStyle.Decimal && text.Length > 3)
			{
				// Drops the last three characters of the pattern and fills it with the values of
				// levels 0 to 8, so hqk() must hold at least nine entries. The result becomes a
				// registered counter class.
				text = text.Remove(text.Length - 3, 3);
				string[] array = new string[9];
				for (int i = 0; i < 9; i++)
				{
					array[i] = numbering.hqk()[i].ToString();
				}
				string text2 = HZ.Z(text, array);
				string text3 = AddListCounterStyle(start, text2);
				styleBuffer.Z(ResourceStringDecoder.GetString(508120118) + text3 + ResourceStringDecoder.GetString(508212304));
			}
		}
		styleBuffer.Z('>');
	}

	/// <summary>
	/// Walks a block sequence and tracks open lists in list. It computes each paragraph's collapsed
	/// spacing and routes it to list or paragraph output. pendingSpace carries space after list
	/// items forward, because items do not write their own after-space.
	/// </summary>
	private void WriteBlocks(ElementStack blocks, ref double pendingSpace)
	{
		List<HZ> list = new List<HZ>();
		foreach (BlockNode item in blocks)
		{
			if (item is BlockCollection)
			{
				BlockCollection paragraph = (BlockCollection)item;
				paragraph.hxh();
				BlockCollection previous = paragraph.u(false);
				double spaceBefore;
				// Space before a paragraph: 0 when hxh().y() holds and the previous paragraph has
				// the same iom() style. After a table or at the start, t() gives an automatic 14,
				// or 0 when nothing precedes, otherwise ioz().
				if (previous != null)
				{
					if (paragraph.hxh().y() && previous.hxh().iom() == paragraph.hxh().iom())
					{
						spaceBefore = 0.0;
					}
					else
					{
						BlockNode previousNode = ((BlockNode)paragraph).u(false);
						if (previousNode == null || previousNode is TableElement)
						{
							spaceBefore = paragraph.hxh().t() ? ((previousNode == null) ? 0 : 14) : paragraph.hxh().ioz();
						}
						else
						{
							// Between paragraphs the previous one's after-space is already
							// emitted, so only the excess is added. Example: own 12, previous
							// after 6 gives 6; own 4, previous after 10 gives 0. The automatic 14
							// becomes 0 when both paragraphs' hxj().C() hold.
							double ownBefore = paragraph.hxh().t() ? ((paragraph.hxj().C() && previous.hxj().C()) ? 0 : 14) : paragraph.hxh().ioz();
							double previousAfter = previous.hxh().D() ? ((previous.hxj().C() && paragraph.hxj().C()) ? 0 : 14) : previous.hxh().ioy();
							spaceBefore = Math.Max(0.0, ownBefore - previousAfter);
						}
					}
				}
				else
				{
					spaceBefore = (paragraph.hxh().t() ? 0.0 : ((double)paragraph.hxh().ioz()));
				}
				double spaceAfter;
				BlockCollection next = paragraph.C(false);
				// Space after mirrors the before rules against the next paragraph. D() gives an
				// automatic 14, or 0 when nothing follows or both paragraphs' hxj().C() hold.
				if (next != null)
				{
					if (paragraph.hxh().y() && next.hxh().iom() == paragraph.hxh().iom())
					{
						spaceAfter = 0.0;
					}
					else if (paragraph.hxh().D())
					{
						BlockNode nextNode = ((BlockNode)paragraph).C(false);
						spaceAfter = (nextNode == null || (nextNode == next && paragraph.hxj().C() && next.hxj().C())) ? 0.0 : 14.0;
					}
					else
					{
						spaceAfter = paragraph.hxh().ioy();
					}
				}
				else
				{
					spaceAfter = (paragraph.hxh().D() ? 0.0 : ((double)paragraph.hxh().ioy()));
				}
				HZ numbering = paragraph.hxk();
				GroupLink link = paragraph.hxj();
				int level = ((paragraph.hxh().iom() != null) ? paragraph.hxh().iom().ljx() : 0);
				// flag marks numbering that can use a plain list and also selects the counter form
				// in OpenList. List output is used only at level 0, with mode Always, or with
				// simple numbering unless mode is Never.
				bool flag = numbering != null && GetSettings().GetMode() != oW.Never && IsSimpleNumbering(link.ief());
				if (numbering != null && level == 0 && (GetSettings().GetMode() == oW.Always || flag))
				{
					double indent = 0.0;
					while (list.Count > 0)
					{
						IList<int> numbers = list.Last().hqk();
						GroupLink lastLink = list.Last().hql().hxj();
						lastLink.ieg();
						int lastLevel = lastLink.iee();
						// At a different level, a paragraph one level deeper (or after a level-0
						// paragraph) opens a nested list. Otherwise outer levels are closed, an
						// ordered list of the same non-bullet style is reopened, and the top entry
						// is replaced.
						if (lastLevel != link.iee())
						{
							if (previous.hxj().ief().Size() + 1 == paragraph.hxj().ief().Size() || previous.hxj().ief().Size() == 0)
							{
								indent = ((list.Count > 0) ? list.Last().hql().hxh().ios() : 0.0);
								OpenList(paragraph, flag);
								list.Add(numbering);
								break;
							}
							if (list.Last().hql().hxj().ief().Alignment() == link.ief().Alignment() && link.ief().Alignment() != ParagraphStyle.Bullet)
							{
								CloseLists(list, link.iee() - 1);
								OpenList(paragraph, flag);
							}
							else
							{
								CloseLists(list, link.iee());
							}
							indent = ((list.Count > 1) ? list[link.iee() - 1].hql().hxh().ios() : 0.0);
							if (list.Count != 0)
							{
								list.RemoveAt(list.Count - 1);
							}
							list.Add(numbering);
							break;
						}
						if (lastLevel > link.iee())
						{
							CloseLists(list, link.iee());
							continue;
						}
						if (lastLevel == link.iee())
						{
							if (link.ief().Alignment() == ParagraphStyle.PictureBullet)
							{
								break;
							}
							// At the same level, numbering continues only when it is the previous
							// value plus 1. Example: previous 3 and this 4 ends the item and keeps
							// the list; this 1 closes the level so a new list may open below.
							if (numbers[lastLevel] + 1 != numbering.hqk()[lastLevel])
							{
								CloseLists(list, lastLevel - 1);
								break;
							}
							list.RemoveAt(list.Count - 1);
							indent = ((list.Count > 0) ? list.Last().hql().hxh().ios() : 0.0);
							styleBuffer.Z(ResourceStringDecoder.GetString(508120770));
							list.Add(numbering);
							break;
						}
						indent = list.Last().hql().hxh().ios();
						OpenList(paragraph, flag);
						list.Add(numbering);
						break;
					}
					// With no list open, a fresh top-level list is opened for this item.
					if (list.Count == 0)
					{
						indent = 0.0;
						OpenList(paragraph, flag);
						list.Add(numbering);
					}
					// The item carries the enclosing list's indent and its before-space plus any
					// carried space. Its after-space is parked in pendingSpace for the next block.
					Margins itemMargins = new Margins(indent, spaceBefore + pendingSpace, 0.0, 0.0);
					pendingSpace = spaceAfter;
					WriteListItem(paragraph, itemMargins);
				}
				else
				{
					if (list.Count > 0)
					{
						CloseLists(list, -1);
					}
					// Plain paragraphs close all lists, absorb the carried space into their
					// before-space, and write their own after-space.
					Margins paragraphMargins = new Margins(0.0, spaceBefore + pendingSpace, 0.0, spaceAfter);
					pendingSpace = 0.0;
					WriteParagraph(paragraph, paragraphMargins);
				}
				continue;
			}
			// Any non-paragraph block ends all open lists first.
			if (list.Count > 0)
			{
				CloseLists(list, -1);
			}
			if (item is TableElement)
			{
				WriteTable((TableElement)item, pendingSpace);
				pendingSpace = 0.0;
				continue;
			}
			if (!(item is ContainerNode2))
			{
				continue;
			}
			// Nested containers are written from their first ElementStack child with splitting
			// off. The previous setting is restored afterwards, so an outer disable survives.
			bool savedSplit = splitEnabled;
			splitEnabled = false;
			ElementStack inner = ((ContainerNode2)item).w8FgZ().First() as ElementStack;
			WriteBlocks(inner, ref pendingSpace);
			splitEnabled = savedSplit;
		}
		if (list.Count > 0)
		{
			CloseLists(list, -1);
		}
	}

	/// <summary>
	/// Renders a header or footer part into a fresh buffer with splitting off, then writes it
	/// between fixed wrapper strings. It runs during output, after collection, so styleBuffer can
	/// be replaced and cleared here.
	/// </summary>
	private void WritePart(PartContainer part, StreamWriter writer)
	{
		splitEnabled = false;
		double spacing = 0.0;
		styleBuffer = new TextBuffer();
		WriteBlocks(part.hvv(), ref spacing);
		splitEnabled = true;
		writer.Write(ResourceStringDecoder.GetString(508119909));
		writer.Write(styleBuffer.hpo(), 0, styleBuffer.Z());
		writer.Write(ResourceStringDecoder.GetString(508119925));
		styleBuffer = null;
	}

	/// <summary>
	/// Phase one of Write: fills pages. spacing carries pending space across section boundaries.
	/// With section splits on, the chunk's flags are replaced with Section.
	/// </summary>
	private void CollectPages()
	{
		double spacing = 0.0;
		foreach (Section2 section in document.GetBodySection())
		{
			currentSection = section;
			PageChunk page = CurrentPage();
			if ((GetSettings().GetAlignment() & uZ.Section) == uZ.Section)
			{
				page.Flags = uZ.Section;
				page.Element = section;
			}
			WriteBlocks(section.hpj(), ref spacing);
		}
	}

	/// <summary>
	/// Writes one chunk between fixed wrapper strings. The layout setting picks default parts,
	/// first-page parts, or default parts only when hlq()/C() are null. Any other layout writes the
	/// body alone. Parts are re-rendered on every call.
	/// </summary>
	private void WritePage(StreamWriter writer, PageChunk page)
	{
		Section2 section = page.Page;
		writer.Write(ResourceStringDecoder.GetString(508119878));
		switch (GetSettings().GetLayout())
		{
		case BW.PerPage:
		{
			PartContainer part = section.hpm()[JW.HeaderDefault];
			if (part != null)
			{
				WritePart(part, writer);
			}
			writer.Write(page.Writer.hpo(), 0, page.Writer.Z());
			part = section.hpm()[JW.FooterDefault];
			if (part != null)
			{
				WritePart(part, writer);
			}
			break;
		}
		case BW.FirstPage:
		{
			PartContainer part = section.hpm()[JW.HeaderFirst];
			if (part != null)
			{
				WritePart(part, writer);
			}
			writer.Write(page.Writer.hpo(), 0, page.Writer.Z());
			part = section.hpm()[JW.FooterFirst];
			if (part != null)
			{
				WritePart(part, writer);
			}
			break;
		}
		case BW.OncePerDocument:
		{
			PartContainer part;
			if (section.hlq() == null)
			{
				part = section.hpm()[JW.HeaderDefault];
				if (part != null)
				{
					WritePart(part, writer);
				}
			}
			writer.Write(page.Writer.hpo(), 0, page.Writer.Z());
			if (section.C() == null)
			{
				part = section.hpm()[JW.FooterDefault];
				if (part != null)
				{
					WritePart(part, writer);
				}
			}
			break;
		}
		default:
			writer.Write(page.Writer.hpo(), 0, page.Writer.Z());
			break;
		}
		writer.Write(ResourceStringDecoder.GetString(508119893));
	}

	/// <summary>
	/// Writes all chunks into the caller's stream. hyl() omits the document scaffolding so only the
	/// page fragments are written. The StreamWriter is flushed but not disposed, which leaves
	/// output open.
	/// </summary>
	private void WriteSingle(Stream output)
	{
		StreamWriter streamWriter = new StreamWriter(output, options.hyb());
		if (!options.hyl())
		{
			WriteDocType(streamWriter);
			streamWriter.Write(ResourceStringDecoder.GetString(508117451));
			streamWriter.Write(ResourceStringDecoder.GetString(508117464));
			WriteHtmlDocument(streamWriter, GetDocumentTitle());
			streamWriter.Write(ResourceStringDecoder.GetString(508117380));
		}
		foreach (PageChunk page in pages)
		{
			WritePage(streamWriter, page);
		}
		if (!options.hyl())
		{
			streamWriter.Write(ResourceStringDecoder.GetString(508117395));
			streamWriter.Write(ResourceStringDecoder.GetString(508117091));
		}
		streamWriter.Flush();
	}

	/// <summary>
	/// Writes an index document to output and each chunk to its own document named base + (i + 1) +
	/// extension, e.g. "report.html" gives "report1.html", "report2.html". Fixed defaults are used
	/// when no output name is set.
	/// </summary>
	private void WriteWithIndex(Stream output)
	{
		StreamWriter streamWriter = new StreamWriter(output, options.hyb());
		WriteDocType(streamWriter);
		streamWriter.Write(ResourceStringDecoder.GetString(508117451));
		streamWriter.Write(ResourceStringDecoder.GetString(508117464));
		string outputName = ((ExportOptions2)options).Z();
		string text = (string.IsNullOrWhiteSpace(outputName) ? string.Empty : Path.GetFileNameWithoutExtension(outputName));
		WriteHtmlDocument(streamWriter, text);
		streamWriter.Write(ResourceStringDecoder.GetString(508119845));
		TextBuffer index = new TextBuffer();
		string text2 = (string.IsNullOrWhiteSpace(outputName) ? ResourceStringDecoder.GetString(508119858) : Path.GetFileNameWithoutExtension(outputName));
		string str = (string.IsNullOrWhiteSpace(outputName) ? ResourceStringDecoder.GetString(508249627) : Path.GetExtension(outputName));
		for (int i = 0; i < pages.Count; i++)
		{
			PageChunk page = pages[i];
			bool flag = false;
			string text3 = text2 + (i + 1);
			string text4 = text3 + str;
			Stream stream = null;
			// An optional callback may supply a stream and rename the file. IsEnabled() true keeps
			// that stream open after writing.
			if (GetSettings().GetSpacing() != null)
			{
				StreamContext2 context = new StreamContext2(document);
				context.SetName(text4);
				GetSettings().GetSpacing().UZFgZ(context);
				flag = context.IsEnabled();
				stream = context.GetStream();
				text4 = context.GetName();
				text3 = Path.GetFileNameWithoutExtension(text4);
			}
			// Each page is built in memory first, then copied either to the callback's stream or
			// to a file beside the output name, or in the current directory when the name has
			// none.
			using (StreamWriter streamWriter2 = new StreamWriter(new MemoryStream(), options.hyb()))
			{
				WriteDocType(streamWriter2);
				streamWriter2.Write(ResourceStringDecoder.GetString(508117451));
				streamWriter2.Write(ResourceStringDecoder.GetString(508117464));
				WriteHtmlDocument(streamWriter2, text3);
				streamWriter2.Write(ResourceStringDecoder.GetString(508119845));
				WritePage(streamWriter2, page);
				streamWriter2.Write(ResourceStringDecoder.GetString(508119869));
				streamWriter2.Write(ResourceStringDecoder.GetString(508119819));
				streamWriter2.Flush();
				if (stream == null)
				{
					string directoryName;
					if (string.IsNullOrWhiteSpace(outputName))
					{
						directoryName = Directory.GetCurrentDirectory();
					}
					else
					{
						directoryName = Path.GetDirectoryName(outputName);
						if (string.IsNullOrWhiteSpace(directoryName))
						{
							directoryName = Directory.GetCurrentDirectory();
						}
					}
					directoryName = Path.Combine(directoryName, text4);
					using (FileStream fileStream = new FileStream(directoryName, FileMode.Create, FileAccess.ReadWrite))
					{
						((MemoryStream)streamWriter2.BaseStream).WriteTo(fileStream);
					}
				}
				else
				{
					try
					{
						((MemoryStream)streamWriter2.BaseStream).WriteTo(stream);
					}
					finally
					{
						if (!flag)
						{
							stream.Dispose();
						}
					}
				}
			}
			BlockCollection entry = null;
			// A heading chunk's index entry is a copy of the heading paragraph holding a link to
			// the page file. It copies the heading children whose E8FgZ() is in the link's jin()
			// set. Other chunks get a new paragraph linking with the page title.
			if ((page.Flags & uZ.Heading) == uZ.Heading && page.Element is BlockCollection)
			{
				BlockCollection heading = (BlockCollection)page.Element;
				entry = heading.Z(false);
				BlockMarker marker = new BlockMarker(document, text4);
				marker.Z(false);
				entry.Z().Add(marker);
				foreach (BlockElement child in heading.Z())
				{
					if (marker.lfd().jin().Contains(((ChildElement)child).E8FgZ()))
					{
						marker.lfd().Add(child.Z(true));
					}
				}
			}
			else if (!string.IsNullOrWhiteSpace(text4))
			{
				entry = new BlockCollection(document);
				BlockMarker marker2 = new BlockMarker(document, text4, text3);
				marker2.Z(false);
				entry.Z().Add(marker2);
			}
			// Entries render through WriteParagraph into the index buffer with splitting off, so
			// they never create chunks.
			splitEnabled = false;
			styleBuffer = index;
			WriteParagraph(entry, default(Margins));
			styleBuffer = null;
		}
		streamWriter.Write(index.hpo(), 0, index.Z());
		streamWriter.Write(ResourceStringDecoder.GetString(508119869));
		streamWriter.Write(ResourceStringDecoder.GetString(508119819));
		streamWriter.Flush();
	}

	/// <summary>
	/// Like WriteWithIndex but without an index. Chunk 0 goes to output under the bare base name
	/// and is never disposed. Later chunks are named base + i + extension, e.g. "doc1.html" for
	/// chunk 1.
	/// </summary>
	private void WriteSplit(Stream output)
	{
		string outputName = ((ExportOptions2)options).Z();
		string baseName = (!string.IsNullOrWhiteSpace(outputName) ? Path.GetFileNameWithoutExtension(outputName) : ResourceStringDecoder.GetString(508119858));
		string extension = (!string.IsNullOrWhiteSpace(outputName) ? Path.GetExtension(outputName) : ResourceStringDecoder.GetString(508249627));
		for (int i = 0; i < pages.Count; i++)
		{
			PageChunk page = pages[i];
			bool flag = false;
			string title = ((i > 0) ? (baseName + i) : baseName);
			string text = title + extension;
			Stream stream2 = null;
			if (i == 0)
			{
				flag = true;
				stream2 = output;
			}
			else if (GetSettings().GetSpacing() != null)
			{
				StreamContext2 context = new StreamContext2(document);
				context.SetName(text);
				GetSettings().GetSpacing().UZFgZ(context);
				flag = context.IsEnabled();
				stream2 = context.GetStream();
				text = context.GetName();
				title = Path.GetFileNameWithoutExtension(text);
			}
			using (StreamWriter streamWriter = new StreamWriter(new MemoryStream(), options.hyb()))
			{
				WriteDocType(streamWriter);
				streamWriter.Write(ResourceStringDecoder.GetString(508117451));
				streamWriter.Write(ResourceStringDecoder.GetString(508117464));
				WriteHtmlDocument(streamWriter, title);
				streamWriter.Write(ResourceStringDecoder.GetString(508119845));
				WritePage(streamWriter, page);
				streamWriter.Write(ResourceStringDecoder.GetString(508119869));
				streamWriter.Write(ResourceStringDecoder.GetString(508119819));
				streamWriter.Flush();
				if (stream2 == null)
				{
					string directoryName;
					if (string.IsNullOrWhiteSpace(outputName))
					{
						directoryName = Directory.GetCurrentDirectory();
					}
					else
					{
						directoryName = Path.GetDirectoryName(outputName);
						if (string.IsNullOrWhiteSpace(directoryName))
						{
							directoryName = Directory.GetCurrentDirectory();
						}
					}
					directoryName = Path.Combine(directoryName, text);
					using (FileStream fileStream = new FileStream(directoryName, FileMode.Create, FileAccess.ReadWrite))
					{
						((MemoryStream)streamWriter.BaseStream).WriteTo(fileStream);
					}
				}
				else
				{
					try
					{
						((MemoryStream)streamWriter.BaseStream).WriteTo(stream2);
					}
					finally
					{
						if (!flag)
						{
							stream2.Dispose();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Entry point. options and document must be set before anything else because every helper
	/// reads them. List state is reset, then pages are collected, then one output mode is chosen.
	/// </summary>
	public void Write(DocumentModel source, Stream output, ExportOptions2 exportOptions)
	{
		options = (SectionSettings)exportOptions;
		document = source;
		if (options.hye() == ImageStorageMode.External)
		{
			ResolveOutputPaths();
		}
		ResolveImagePaths();
		listStyleCounter = 0;
		listStylesPending = true;
		IEnumerable<HZ> paragraphs = document.EnumerateParagraphs();
		CollectPages();
		// Example: a Heading split mask with two chunks and GetVisible() false goes to WriteSplit.
		// With no split bits, or a single chunk and GetVisible() false, everything is written as
		// one document.
		if (GetSettings().GetAlignment() == uZ.None || (pages.Count == 1 && !GetSettings().GetVisible()))
		{
			WriteSingle(output);
		}
		else if (GetSettings().GetVisible())
		{
			WriteWithIndex(output);
		}
		else
		{
			WriteSplit(output);
		}
		// Keeps the enumerable from EnumerateParagraphs reachable until output is finished.
		GC.KeepAlive(paragraphs);
	}
}
