/*
 * Turns shape XML elements into drawing objects: BuildShape creates a picture or a blank shape,
 * gives it default stroke and fill, and merges in a template element found in ShapesById. It then
 * applies the element's own style, fill and stroke attributes and geometry, and reads its text
 * children. TryParseShape picks the geometry from a path string, from a child element's attribute
 * or from a point list, and hands path strings to PathBuilder. PathBuilder tokenizes the path and
 * resolves '@n' references into the shape's argument values. ApplyFill, ApplyShapeStyle and
 * ParseColor turn attributes into fill and stroke settings, and LoadImage resolves a relationship
 * id to an image and crops it by percentage margins. BuildGroup reads the extent and origin of a
 * group and gathers its children through a lazily enumerated ElementEnumerator.
 */
using System;
using System.IO.Packaging;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SkiaSharp;

internal sealed partial class DocumentReader2: IStreamReader
{
	private bool TryParseShape(IColorSpace shape, XElement element, int[] values, bool skipPoints)
	{
		if (values == null || values.Length == 0)
		{
			int?[] nullables = this.ParseNullableInts(element);
			values = new int[(int)nullables.Length];
			for (int index = 0; index < (int)nullables.Length; index++)
			{
				values[index] = (nullables[index] ?? 0);
			}
		}
		// The origin stays (0,0) unless the attribute holds exactly two comma-separated parts. A
		// part that does not parse becomes 0 on its own, so "250,abc" gives (250,0), while "1,2,3"
		// is ignored as a whole.
		Point2D translate = new Point2D(0d, 0d);
		string str = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508073089));
		if (!string.IsNullOrWhiteSpace(str))
		{
			string[] strArrays = str.Split(new char[] { ',' });
			if ((int)strArrays.Length == 2)
			{
				int num = 0;
				if (!int.TryParse(strArrays[0], out num))
				{
					num = 0;
				}
				int num1 = 0;
				if (!int.TryParse(strArrays[1], out num1))
				{
					num1 = 0;
				}
				translate = new Point2D((double)num, (double)num1);
			}
		}
		// The coordinate extent defaults to 1000 by 1000 and follows the same two-part rule as the
		// origin, e.g. "21600,21600" gives 21600 by 21600.
		ColorRange viewBox = new ColorRange(1000d, 1000d);
		string str1 = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508073107));
		if (!string.IsNullOrWhiteSpace(str1))
		{
			string[] strArrays1 = str1.Split(new char[] { ',' });
			if ((int)strArrays1.Length == 2)
			{
				int num2 = 0;
				if (!int.TryParse(strArrays1[0], out num2))
				{
					num2 = 0;
				}
				int num3 = 0;
				if (!int.TryParse(strArrays1[1], out num3))
				{
					num3 = 0;
				}
				viewBox = new ColorRange((double)num2, (double)num3);
			}
		}
		// The two flags are the negated IsSupported results of the outline's fill and of the
		// shape's fill. The returned array, not the raw values, is what path '@n' references index
		// into.
		int[] numArray = this.ParseFormulaValues(element, values, viewBox, !shape.GetOutline().GetFill().IsSupported(), !shape.GetFill().IsSupported());
		string str2 = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508088881));
		if (!string.IsNullOrWhiteSpace(str2))
		{
			// A new writer is attached to the shape before building, so the segments PathBuilder
			// emits belong to this shape and replace any geometry set from a referenced element
			// earlier.
			ColorSpaceWriter writer = new ColorSpaceWriter(shape);
			shape.SetHandler(writer);
			(new DocumentReader2.PathBuilder(str2, writer, numArray, translate, viewBox)).BuildPath();
			return true;
		}
		// When the element has no path attribute, a child element whose local name equals that
		// attribute name is looked up in the main namespace, and a different attribute on that
		// child supplies the path.
		XElement xElement = XmlExtensions.FirstElementByLocalName(element, XName.Get(ResourceStringDecoder.GetString(508088881), XmlNamespaces.Main.NamespaceName));
		if (xElement != null)
		{
			string str3 = XmlValueReader.Attribute<string>(xElement, ResourceStringDecoder.GetString(508269558));
			if (!string.IsNullOrWhiteSpace(str3))
			{
				ColorSpaceWriter writer1 = new ColorSpaceWriter(shape);
				shape.SetHandler(writer1);
				(new DocumentReader2.PathBuilder(str3, writer1, numArray, translate, viewBox)).BuildPath();
				return true;
			}
		}
		// BuildShape passes skipPoints as !offset.HasValue, so point lists are only read for
		// shapes that received an offset, such as children of a group.
		if (!skipPoints)
		{
			string str4 = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508086908));
			if (!string.IsNullOrWhiteSpace(str4))
			{
				// Numbers are split on spaces and commas and taken in pairs, so a trailing odd
				// number is dropped: "10,20 30,40 50" yields (10,20) and (30,40). At least two
				// tokens are needed for any polygon.
				string[] strArrays2 = str4.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
				if ((int)strArrays2.Length > 1)
				{
					List<Point2D> points = new List<Point2D>();
					for (int i = 0; i + 1 < (int)strArrays2.Length; i += 2)
					{
						double x = XmlValueReader.ParseNumber(strArrays2[i]);
						double y = XmlValueReader.ParseNumber(strArrays2[i + 1]);
						points.Add(new Point2D(x, y));
					}
					ColorSpaceWriter writer2 = new ColorSpaceWriter(shape);
					shape.SetHandler(writer2);
					writer2.AddPolygon(viewBox, points.ToArray());
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Only the text up to the first inner space is used, so "red 50%" is parsed as "red". Values
	/// that do not match the prefix, or hex values that fail to parse, fall through to
	/// NamedColors.Parse.
	/// </summary>
	private ArgbColor ParseColor(string value)
	{
		value = value.Trim(new char[] { ' ' });
		int num = value.IndexOf(' ');
		if (num > 0)
		{
			value = value.Substring(0, num);
		}
		if (value.StartsWith(ResourceStringDecoder.GetString(508184789)))
		{
			// Leading '#' characters are removed before the hex digits are read.
			value = value.TrimStart(new char[] { '#' });
			if (value.Length == 3)
			{
				char chr = value[0];
				int num1 = 0;
				if (int.TryParse(chr.ToString(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out num1))
				{
					chr = value[1];
					int num2 = 0;
					if (int.TryParse(chr.ToString(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out num2))
					{
						chr = value[2];
						int num3 = 0;
						if (int.TryParse(chr.ToString(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out num3))
						{
							// Each short-form hex digit is multiplied by 17 to fill a whole byte,
							// and -16777216 (0xFF000000) makes the result fully opaque. For "f80":
							// f=15 gives 255, 8 gives 136, 0 gives 0, so the color is 0xFFFF8800.
							return new ArgbColor(-16777216 + (num1 * 17 << 16) + (num2 * 17 << 8) + (num3 * 17));
						}
					}
				}
				// A three-digit value with any non-hex digit yields Empty instead of trying named
				// colors.
				return ArgbColor.Empty;
			}
			int num4 = 0;
			if (int.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out num4))
			{
				// Longer forms are read as one hex number and added to opaque alpha, e.g. "00ff00"
				// gives 0xFF00FF00.
				return new ArgbColor(-16777216 + num4);
			}
		}
		return NamedColors.Parse(value);
	}

	/// <summary>
	/// Returns null when there is no usable relationship, when loading failed, or when the image
	/// format is Undefined. Otherwise it returns the image, cropped when any margin attribute is
	/// non-zero.
	/// </summary>
	private Image2 LoadImage(XElement element)
	{
		Image2 image = null;
		string str = XmlValueReader.Attribute<string>(element, XmlNamespaces.Relationships, ResourceStringDecoder.GetString(508172874));
		// The id must exist as a relationship of SourcePart. Internal targets are read from the
		// package part's stream, and external targets only when they are absolute file URIs.
		if (!string.IsNullOrEmpty(str) && this.SourcePart.RelationshipExists(str))
		{
			PackageRelationship relationship = this.SourcePart.GetRelationship(str);
			if (relationship.TargetMode == TargetMode.Internal)
			{
				using (Stream stream = this.GetPart(relationship.TargetUri).GetStream())
				{
					image = Image2.FromStream(stream);
				}
			}
			else if (relationship.TargetUri.IsAbsoluteUri && relationship.TargetUri.IsFile)
			{
				try
				{
					// A failure loading the external file is swallowed, which leaves image null
					// and makes the method return null below.
					image = Image2.FromFile(relationship.TargetUri.LocalPath, !this.ImportOptions.GetLinkExternalImages());
				}
				catch
				{
				}
			}
			// The id is recorded whenever the relationship exists and tracking is on, even if the
			// image could not be loaded.
			if (this.ImportOptions.GetTrackProcessedImages())
			{
				this.ProcessedImageIds.Add(str);
			}
		}
		if (image == null || image.GetFormat() == PrivovanSoft.Document.Drawing.PictureFormat.Undefined)
		{
			return null;
		}
		// Each of the four crop margins is read as a Proportion and defaults to 0 when absent.
		Proportion? nullable = XmlValueReader.Attribute<Proportion?>(element, ResourceStringDecoder.GetString(508073827));
		double num = (double)nullable.GetValueOrDefault((Proportion)0);
		nullable = XmlValueReader.Attribute<Proportion?>(element, ResourceStringDecoder.GetString(508073842));
		double num1 = (double)nullable.GetValueOrDefault((Proportion)0);
		nullable = XmlValueReader.Attribute<Proportion?>(element, ResourceStringDecoder.GetString(508073792));
		double num2 = (double)nullable.GetValueOrDefault((Proportion)0);
		nullable = XmlValueReader.Attribute<Proportion?>(element, ResourceStringDecoder.GetString(508073808));
		Margins margins = new Margins(new double?(num), new double?(num1), new double?(num2), new double?((double)nullable.GetValueOrDefault((Proportion)0)));
		if (margins.GetLeft() != 0 || margins.GetRight() != 0 || margins.GetTop() != 0 || margins.GetBottom() != 0)
		{
			try
			{
				// The display size is captured before cropping and set back on the cropped image,
				// so cropping changes the pixels but not the displayed size.
				ColorRange? nullable1 = image.GetDisplaySize();
				if (image.GetFormat() == PrivovanSoft.Document.Drawing.PictureFormat.Tiff)
				{
					// TIFF images are converted to PNG before being decoded with SKBitmap.Decode.
					image = PictureConversion.ConvertFormat(image, PrivovanSoft.Document.Drawing.PictureFormat.Png, 100);
				}
				using (MemoryStream memoryStream = image.ToStream())
				{
					using (SKBitmap sKBitmap = SKBitmap.Decode(memoryStream))
					{
						if (sKBitmap != null)
						{
							ColorRange? nullable2 = image.GetPixelSize();
							ColorRange valueOrDefault = nullable2.GetValueOrDefault();
							// Margins are percentages of the pixel size, truncated to whole
							// pixels: a margin of 10 on a 400-pixel width crops 40 pixels.
							using (SKBitmap croppedBitmap = BitmapUtils.Crop(sKBitmap, (int)((margins.GetLeft() / 100 * (double)valueOrDefault.GetWidth())), (int)((margins.GetTop() / 100 * (double)valueOrDefault.GetHeight())), (int)((margins.GetRight() / 100 * (double)valueOrDefault.GetWidth())), (int)((margins.GetBottom() / 100 * (double)valueOrDefault.GetHeight()))))
							{
								using (MemoryStream memoryStream1 = new MemoryStream())
								{
									BitmapUtils.Save(croppedBitmap, memoryStream1, 100);
									image = Image2.FromStream(memoryStream1);
									image.SetDisplaySize(nullable1);
								}
							}
						}
					}
				}
			}
			catch
			{
			}
		}
		return image;
	}

	/// <summary>
	/// When the type attribute names one of the two image kinds, the loaded image becomes the fill
	/// source. If no image loads, the fill is left untouched and color attributes are not
	/// consulted.
	/// </summary>
	private void ApplyFill(XElement element, ContentBuilder fill)
	{
		double num;
		string str = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508172695));
		if (str == ResourceStringDecoder.GetString(508167289) || str == ResourceStringDecoder.GetString(508167338))
		{
			Image2 image = this.LoadImage(element);
			if (image != null)
			{
				fill.AddSource(image);
				return;
			}
		}
		else
		{
			string str1 = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508186427));
			if (!string.IsNullOrWhiteSpace(str1))
			{
				// Only a non-Empty parsed color is applied, so an unrecognized color keeps the
				// fill's previous style.
				ArgbColor color = this.ParseColor(str1);
				if (!color.IsEmpty())
				{
					fill.WithStyle(color);
				}
			}
			string str2 = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508197969));
			if (!string.IsNullOrWhiteSpace(str2))
			{
				// Opacity is parsed with the invariant culture and falls back to 1 when it does
				// not parse. Values outside 0..1 are ignored.
				num = 1d;
				if (!double.TryParse(str2, NumberStyles.Any, CultureInfo.InvariantCulture, out num))
				{
					num = 1d;
				}
				// Opacity applies only to a SolidFillStyle. Its current color, which may have been
				// set just above, is read back, and only the alpha is replaced: 0.5 gives
				// (byte)(127.5) = 127.
				if (num >= 0 && num <= 1 && fill is SolidFillStyle)
				{
					ArgbColor color1 = ((SolidFillStyle)fill).GetColor();
					ArgbColor color2 = new ArgbColor((byte)(num * 255), color1.GetRed(), color1.GetGreen(), color1.GetBlue());
					fill.WithStyle(color2);
				}
			}
		}
	}

	/// <summary>
	/// Maps a case-insensitive value to a StrokeJoin, returning def for anything unrecognized.
	/// ApplyShapeStyle uses it for both the join style and the cap style.
	/// </summary>
	private StrokeJoin ParseVerticalAlignment(string value)
	{
		string lower = value.ToLower();
		if (lower == ResourceStringDecoder.GetString(508189232))
		{
			return StrokeJoin.none;
		}
		if (lower == ResourceStringDecoder.GetString(508185013))
		{
			return StrokeJoin.round;
		}
		if (lower == ResourceStringDecoder.GetString(508073761))
		{
			return StrokeJoin.bevel;
		}
		if (lower == ResourceStringDecoder.GetString(508084689))
		{
			return StrokeJoin.miter;
		}
		if (lower == ResourceStringDecoder.GetString(508084703))
		{
			return StrokeJoin.miterClip;
		}
		return StrokeJoin.def;
	}

	/// <summary>
	/// Returns auto or useStroke for two recognized values and strokeWidth for everything else,
	/// including unknown text.
	/// </summary>
	private StrokeScale ParseOrientation(string value)
	{
		string lower = value.ToLower();
		if (lower == ResourceStringDecoder.GetString(508073775))
		{
			return StrokeScale.auto;
		}
		if (lower == ResourceStringDecoder.GetString(508073788))
		{
			return StrokeScale.useStroke;
		}
		return StrokeScale.strokeWidth;
	}

	/// <summary>
	/// Uses the same three-way mapping as ParseOrientation, but against a different pair of
	/// recognized values.
	/// </summary>
	private StrokeScale ParseDirection(string value)
	{
		string lower = value.ToLower();
		if (lower == ResourceStringDecoder.GetString(508073735))
		{
			return StrokeScale.auto;
		}
		if (lower == ResourceStringDecoder.GetString(508073747))
		{
			return StrokeScale.useStroke;
		}
		return StrokeScale.strokeWidth;
	}

	/// <summary>
	/// Applies stroke attributes to the rule. Each setting changes only when its attribute is
	/// present and non-blank, so defaults and values inherited from a referenced element survive
	/// otherwise.
	/// </summary>
	private void ApplyShapeStyle(XElement element, Rule rule)
	{
		this.ApplyFill(element, rule.GetFill());
		string str = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508073758));
		if (!string.IsNullOrWhiteSpace(str))
		{
			rule.SetWidth(XmlValueReader.ParseNumber(str));
		}
		string str1 = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508073963));
		if (!string.IsNullOrWhiteSpace(str1))
		{
			// Join names are compared after lowercasing, and any non-blank value other than the
			// two recognized ones becomes miter.
			str1 = str1.ToLower();
			if (str1 == ResourceStringDecoder.GetString(508189618))
			{
				rule.SetLineJoin(LineJoinType.round);
			}
			else if (str1 == ResourceStringDecoder.GetString(508183059))
			{
				rule.SetLineJoin(LineJoinType.bevel);
			}
			else
			{
				rule.SetLineJoin(LineJoinType.miter);
			}
		}
		string str2 = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508073976));
		if (!string.IsNullOrWhiteSpace(str2))
		{
			// Several spellings map to each dash type, and any other non-blank value resets the
			// dash to solid.
			string str3 = str2.ToLower();
			if (str3 == ResourceStringDecoder.GetString(508073928) || str3 == ResourceStringDecoder.GetString(508090668))
			{
				rule.SetDashType(DashType.dot);
			}
			else if (str3 == ResourceStringDecoder.GetString(508073943) || str3 == ResourceStringDecoder.GetString(508073894) || str3 == ResourceStringDecoder.GetString(508090988))
			{
				rule.SetDashType(DashType.dash);
			}
			else if (str3 == ResourceStringDecoder.GetString(508073910) || str3 == ResourceStringDecoder.GetString(508073865) || str3 == ResourceStringDecoder.GetString(508073879))
			{
				rule.SetDashType(DashType.dashDot);
			}
			else if (str3 == ResourceStringDecoder.GetString(508073577) || str3 == ResourceStringDecoder.GetString(508073599))
			{
				rule.SetDashType(DashType.longDashDot);
			}
			else
			{
				rule.SetDashType(DashType.solid);
			}
		}
		string str4 = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508073556));
		if (!string.IsNullOrWhiteSpace(str4))
		{
			rule.SetJoinStyle(this.ParseVerticalAlignment(str4));
		}
		string str5 = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508073509));
		if (!string.IsNullOrWhiteSpace(str5))
		{
			rule.SetEndScale(this.ParseDirection(str5));
		}
		string str6 = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508073532));
		if (!string.IsNullOrWhiteSpace(str6))
		{
			rule.SetStartScale(this.ParseOrientation(str6));
		}
		string str7 = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508073490));
		if (!string.IsNullOrWhiteSpace(str7))
		{
			rule.SetCapStyle(this.ParseVerticalAlignment(str7));
		}
		string str8 = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508073697));
		if (!string.IsNullOrWhiteSpace(str8))
		{
			rule.SetDashScale(this.ParseDirection(str8));
		}
		string str9 = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508073718));
		if (!string.IsNullOrWhiteSpace(str9))
		{
			rule.SetOffsetScale(this.ParseOrientation(str9));
		}
	}

	/// <summary>
	/// Applies fill attributes in order: a prefix check that stops early, then a color attribute,
	/// then a child element. Because the child is processed last, its settings override the
	/// attribute color.
	/// </summary>
	private void ApplyFillProperties(IColorSpace shape, XElement element)
	{
		string str = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508073674));
		// When this attribute starts with the prefix, only the fill's Copy is called, and the
		// color and child element are skipped.
		if (!string.IsNullOrWhiteSpace(str) && str.StartsWith(ResourceStringDecoder.GetString(508087253)))
		{
			shape.GetFill().Copy();
			return;
		}
		string str1 = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508073687));
		if (!string.IsNullOrWhiteSpace(str1))
		{
			shape.GetFill().WithStyle(this.ParseColor(str1));
		}
		XElement xElement = XmlExtensions.FirstElementByLocalName(element, XName.Get(ResourceStringDecoder.GetString(508185775), XmlNamespaces.Main.NamespaceName));
		if (xElement != null)
		{
			this.ApplyFill(xElement, shape.GetFill());
		}
	}

	/// <summary>
	/// Follows the same pattern as ApplyFillProperties for the outline, adding a width attribute. A
	/// matching child element is passed to ApplyShapeStyle, so it can override color and width.
	/// </summary>
	private void ApplyStrokeProperties(IColorSpace shape, XElement element)
	{
		string str = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508073639));
		if (!string.IsNullOrWhiteSpace(str) && str.StartsWith(ResourceStringDecoder.GetString(508087253)))
		{
			shape.GetOutline().GetFill().Copy();
			return;
		}
		string str1 = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508073653));
		if (!string.IsNullOrWhiteSpace(str1))
		{
			shape.GetOutline().GetFill().WithStyle(this.ParseColor(str1));
		}
		string str2 = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508073607));
		if (!string.IsNullOrWhiteSpace(str2))
		{
			shape.GetOutline().SetWidth(XmlValueReader.ParseNumber(str2));
		}
		XElement xElement = XmlExtensions.FirstElementByLocalName(element, XName.Get(ResourceStringDecoder.GetString(508184863), XmlNamespaces.Main.NamespaceName));
		if (xElement != null)
		{
			this.ApplyShapeStyle(xElement, shape.GetOutline());
		}
	}

	/// <summary>
	/// Parses a CSS-like declaration list into a BodyResult and returns an empty result for blank
	/// input. Declarations are split on ';' and then on ':', and only entries with exactly two
	/// parts are kept, so a value that itself contains ':' is skipped.
	/// </summary>
	private BodyResult ParseCssStyle(string value)
	{
		if (string.IsNullOrWhiteSpace(value))
		{
			return new BodyResult();
		}
		// One substring is replaced with another throughout the value before splitting.
		value = value.Replace(ResourceStringDecoder.GetString(508212637), ResourceStringDecoder.GetString(508212304));
		BodyResult style = new BodyResult();
		string[] strArrays = value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < (int)strArrays.Length; i++)
		{
			string str = strArrays[i];
			string[] strArrays1 = str.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
			if ((int)strArrays1.Length == 2)
			{
				string str1 = strArrays1[0];
				string str2 = strArrays1[1];
				// Property names are compared exactly, with no trimming or case folding, so a name
				// with a leading space matches no branch.
				if (str1 == ResourceStringDecoder.GetString(508191985))
				{
					style.SetFontName(str2.Trim(new char[] { ' ', '\"' }));
				}
				else if (str1 == ResourceStringDecoder.GetString(508195482))
				{
					style.SetBold(str2 == ResourceStringDecoder.GetString(508184352) || str2 == ResourceStringDecoder.GetString(508184363));
				}
				else if (str1 == ResourceStringDecoder.GetString(508195488))
				{
					style.SetFontSize(XmlValueReader.ParseNumber(str2));
				}
				else if (str1 == ResourceStringDecoder.GetString(508191967))
				{
					style.SetItalic(str2 == ResourceStringDecoder.GetString(508183796) || str2 == ResourceStringDecoder.GetString(508183783));
				}
				else if (str1 == ResourceStringDecoder.GetString(508191920))
				{
					style.SetSuperscript(str2 == ResourceStringDecoder.GetString(508185713));
				}
				else if (str1 == ResourceStringDecoder.GetString(508198889))
				{
					// Both checks run on the same value, so it can set the underline and the
					// strikethrough together.
					if (str2.Contains(ResourceStringDecoder.GetString(508184513)))
					{
						style.SetUnderline(UnderlineType.single);
					}
					if (str2.Contains(ResourceStringDecoder.GetString(508184480)))
					{
						style.SetStrikethrough(true);
					}
				}
				else if (str1 == ResourceStringDecoder.GetString(508195541))
				{
					// The shorthand form needs at least five space-separated parts, read by
					// position: italic, superscript, bold, size, then font name. Only the fifth
					// word becomes the name, so a multi-word family keeps just its first word.
					string[] fontParts = str2.Split(new char[] { ' ' });
					if ((int)fontParts.Length >= 5)
					{
						style.SetItalic(fontParts[0] == ResourceStringDecoder.GetString(508183796) || fontParts[0] == ResourceStringDecoder.GetString(508183783));
						style.SetSuperscript(fontParts[1] == ResourceStringDecoder.GetString(508185713));
						style.SetBold(fontParts[2] == ResourceStringDecoder.GetString(508184352) || fontParts[2] == ResourceStringDecoder.GetString(508184363));
						style.SetFontSize(XmlValueReader.ParseNumber(fontParts[3]));
						style.SetFontName(fontParts[4].Trim(new char[] { ' ', '\"' }));
					}
				}
			}
		}
		return style;
	}

	/// <summary>
	/// Shapes with a loadable image child become a PictureElement, and all others start as a blank
	/// shape of size 0 by 0. Both then get the default stroke color, a 0.75 stroke width and the
	/// default fill before any attribute is read.
	/// </summary>
	private IColorSpace BuildShape(XElement element, bool skipReference, Point2D? offset)
	{
		IColorSpace shape;
		Image2 image = null;
		XElement xElement = XmlExtensions.FirstElementByLocalName(element, XName.Get(ResourceStringDecoder.GetString(508073626), XmlNamespaces.Main.NamespaceName));
		if (xElement != null)
		{
			image = this.LoadImage(xElement);
		}
		if (image != null)
		{
			shape = new PictureElement(this.document, image);
		}
		else
		{
			shape = new IColorSpace(this.document, new ShapeBlankElement(new ColorRange(0, 0)));
		}
		shape.GetOutline().GetFill().WithStyle(ArgbColor.DefaultStroke);
		shape.GetOutline().SetWidth(0.75);
		shape.GetFill().WithStyle(ArgbColor.DefaultFill);
		int[] numArray = new int[0];
		if (!skipReference)
		{
			// The reference attribute is looked up in ShapesById after leading '#' characters are
			// trimmed. The referenced element's fill, stroke and geometry are applied first, so
			// the element's own attributes applied later take precedence.
			string str = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508172695));
			if (!string.IsNullOrEmpty(str))
			{
				str = str.TrimStart(new char[] { '#' });
				XElement xElement1 = null;
				if (this.ShapesById.TryGetValue(str, out xElement1))
				{
					this.ApplyFillProperties(shape, xElement1);
					this.ApplyStrokeProperties(shape, xElement1);
					int?[] nullables = this.ParseNullableInts(element);
					int?[] nullables1 = this.ParseNullableInts(xElement1);
					// The argument arrays are merged by position: the element's own non-null value
					// wins, then the referenced element's, then 0. Element [5,null] with reference
					// [1,2,3] gives [5,2,3].
					numArray = new int[System.Math.Max((int)nullables.Length, (int)nullables1.Length)];
					for (int i = 0; i < (int)numArray.Length; i++)
					{
						int num = 0;
						if (i < (int)nullables.Length && nullables[i].HasValue)
						{
							num = nullables[i].Value;
						}
						else if (i < (int)nullables1.Length && nullables1[i].HasValue)
						{
							num = nullables1[i].Value;
						}
						numArray[i] = num;
					}
					this.TryParseShape(shape, xElement1, numArray, !offset.HasValue);
				}
			}
		}
		// After the template, the element's own style, fill and stroke are applied. Its own
		// geometry then replaces the template's only if TryParseShape finds a source on the
		// element.
		this.ApplyShapeStyle((IResourceItem)shape, element, offset);
		this.ApplyFillProperties(shape, element);
		this.ApplyStrokeProperties(shape, element);
		if (!skipReference)
		{
			// numArray is still empty when no reference was found, so TryParseShape falls back to
			// the element's own argument values.
			this.TryParseShape(shape, element, numArray, !offset.HasValue);
		}
		foreach (XElement xElement2 in element.Elements())
		{
			string localName = xElement2.Name.LocalName;
			if (localName == ResourceStringDecoder.GetString(508072298))
			{
				// A text box child turns wrapping off and styles the text frame with the same fill
				// and stroke helpers before ReadBody fills it.
				shape.GetTextFrame().SetWrapText(false);
				this.ApplyFillProperties(shape.GetTextFrame(), xElement2);
				this.ApplyStrokeProperties(shape.GetTextFrame(), xElement2);
				this.ReadBody(xElement2, shape.GetTextFrame());
			}
			else if (localName == ResourceStringDecoder.GetString(508190280))
			{
				// This child kind is ignored unless the geometry is a RenderState and its type
				// attribute is non-empty. Unrecognized types leave the target unchanged.
				if (!(shape.GetGeometry() is RenderState))
				{
					continue;
				}
				RenderState renderState = (RenderState)shape.GetGeometry();
				string str2 = XmlValueReader.Attribute<string>(xElement2, ResourceStringDecoder.GetString(508172695));
				if (string.IsNullOrEmpty(str2))
				{
					continue;
				}
				if (str2 == ResourceStringDecoder.GetString(508183059))
				{
					renderState.SetTarget(PathOp.moveTo);
				}
				else if (str2 == ResourceStringDecoder.GetString(508072312))
				{
					renderState.SetTarget(PathOp.lineTo);
				}
				else if (str2 == ResourceStringDecoder.GetString(508072260))
				{
					renderState.SetTarget(PathOp.curveTo);
				}
				else if (str2 == ResourceStringDecoder.GetString(508072274))
				{
					renderState.SetTarget(PathOp.close);
				}
			}
			else if (localName == ResourceStringDecoder.GetString(508208929))
			{
				// A text child without its string attribute is skipped. Otherwise the text becomes
				// a single paragraph with zero spacing, and the text frame is set to wrap with
				// zero margins.
				string str3 = XmlValueReader.Attribute<string>(xElement2, ResourceStringDecoder.GetString(508072229));
				if (string.IsNullOrEmpty(str3))
				{
					continue;
				}
				BodyResult style = this.ParseCssStyle(XmlValueReader.Attribute<string>(xElement2, ResourceStringDecoder.GetString(508172772)));
				// When the fill is a SolidFillStyle whose IsSupported is false, its color becomes
				// the text color.
				if (!shape.GetFill().IsSupported() && shape.GetFill() is SolidFillStyle)
				{
					style.SetColor(((SolidFillStyle)shape.GetFill()).GetColor());
				}
				BlockCollection pc = new BlockCollection(this.document, new BlockElement[] { new TextElement2(this.document, str3, style) });
				ParagraphFormat paragraphFormat = new ParagraphFormat();
				paragraphFormat.SetIndentUnit(BorderType.center);
				paragraphFormat.SetKeepWithNext(style.IsRightToLeft());
				paragraphFormat.SetSpaceAfter(0d);
				paragraphFormat.SetSpacingValue(0d);
				pc.SetParagraphFormat(paragraphFormat);
				BlockCollection blocks = pc;
				shape.GetTextFrame().GetBlocks().Add(blocks);
				shape.GetTextFrame().SetBorderStyle(BorderStyle2.rect);
				shape.GetTextFrame().SetAlignment(Alignment4.none);
				shape.GetTextFrame().SetMargins(new Margins(new double?(0d)));
				shape.GetTextFrame().SetWrapText(true);
			}
		}
		return shape;
	}

	/// <summary>
	/// The group's coordinate extent defaults to 1000 by 1000 and is overridden by a two-part
	/// attribute. Unparsable parts become 0, as in TryParseShape.
	/// </summary>
	private GroupShape BuildGroup(XElement element, Point2D? offset)
	{
		GroupShape group = new GroupShape(this.document, new ShapeBlankElement(new ColorRange(0d, 0d)));
		this.ApplyShapeStyle(group, element, offset);
		group.Extent = new ColorRange(1000d, 1000d);
		string str = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508073107));
		if (!string.IsNullOrWhiteSpace(str))
		{
			string[] strArrays = str.Split(new char[] { ',' });
			if ((int)strArrays.Length == 2)
			{
				int num = 0;
				if (!int.TryParse(strArrays[0], out num))
				{
					num = 0;
				}
				int num1 = 0;
				if (!int.TryParse(strArrays[1], out num1))
				{
					num1 = 0;
				}
				group.Extent = new ColorRange(num, num1);
			}
		}
		Point2D translate = new Point2D(0d, 0d);
		string str1 = XmlValueReader.Attribute<string>(element, ResourceStringDecoder.GetString(508073089));
		if (!string.IsNullOrWhiteSpace(str1))
		{
			string[] strArrays1 = str1.Split(new char[] { ',' });
			if ((int)strArrays1.Length == 2)
			{
				int num2 = 0;
				if (!int.TryParse(strArrays1[0], out num2))
				{
					num2 = 0;
				}
				int num3 = 0;
				if (!int.TryParse(strArrays1[1], out num3))
				{
					num3 = 0;
				}
				translate = new Point2D(num2, num3);
			}
		}
		// The parsed origin is passed as the children's offset, so each child receives an offset
		// and may use point-list geometry. Children are added in enumeration order.
		foreach (IResourceItem item in this.EnumerateChildShapes(element, new Point2D?(translate)))
		{
			group.Children.Add(item);
		}
		return group;
	}

	/// <summary>
	/// Builds no shapes itself: it returns an enumerable that carries the owner, the element and
	/// the offset. Children are produced only as the result is enumerated, as in BuildGroup's loop.
	/// </summary>
	private IEnumerable<IResourceItem> EnumerateChildShapes(XElement element, Point2D? offset)
	{
		return new DocumentReader2.ElementEnumerator(-2)
		{
			Owner = this,
			Element = element,
			Offset = offset
		};
	}

	private bool HasContentRelation(string id)
	{
		// Returns true when ContentPart has a relationship with this id.
		return this.ContentPart.RelationshipExists(id);
	}

	private bool HasPartRelation(string id)
	{
		return this.ContentPart.RelationshipExists(id);
	}

	private PackagePart ResolveTargetPart(PackageRelationship relationship)
	{
		// Resolves the relationship's target URI to a package part through GetPart.
		return this.GetPart(relationship.TargetUri);
	}

	private PackagePart ResolveRelatedPart(PackageRelationship relationship)
	{
		return this.GetPart(relationship.TargetUri);
	}

	private sealed class KeyFilter
	{
		public string Key;

		/// <summary>
		/// Compares the entry's key with Key using ordinal equality, so two nulls also count as a
		/// match.
		/// </summary>
		internal bool MatchesKey(ReferenceEntry entry)
		{
			return string.Equals(entry.GetKey(), this.Key);
		}
	}

	private sealed class ElementMatcher
	{
		public string Value;

		internal bool MatchesValue(ReferenceEntry entry)
		{
			// Compares the entry's value with Value using ordinal equality.
			return string.Equals(entry.GetValue(), this.Value);
		}
	}

	private sealed partial class PathBuilder
	{
		/// <summary>
		/// Receives every path segment this builder creates. CreateSegment and ApplyFlagsFrom both
		/// work on its path list.
		/// </summary>
		private ColorSpaceWriter builder;

		private Point2D origin;

		private ColorRange size;

		private int[] arguments;

		/// <summary>
		/// Tokens of the lowercased path, walked in order through position.
		/// </summary>
		private MatchCollection tokens;

		private int position;

		/// <summary>
		/// 4/3·(√2−1) ≈ 0.5523 is the usual control-point distance, as a fraction of the radius,
		/// for drawing a quarter circle with one cubic Bézier curve.
		/// </summary>
		private static readonly double ArcControlFactor;

		static PathBuilder()
		{
			DocumentReader2.PathBuilder.ArcControlFactor = 1.3333333333333333 * (Math.Sqrt(2) - 1);
		}

		public PathBuilder(string path, ColorSpaceWriter builder, int[] arguments, Point2D origin, ColorRange size)
		{
			this.builder = builder;
			this.arguments = arguments;
			this.origin = origin;
			this.size = size;
			Regex regex = new Regex(ResourceStringDecoder.GetString(508086915), RegexOptions.Compiled);
			// The path is lowercased before matching, so command letters are matched
			// case-insensitively.
			this.tokens = regex.Matches(path.ToLower());
		}

		/// <summary>
		/// Reads the arguments that follow the current command token and leaves position on the
		/// last one consumed. Empty slots become 0: ",5,," gives [0,5,0,0]. flag marks the first
		/// token, and flag1 marks that the previous token was a comma.
		/// </summary>
		private int[] ReadArguments()
		{
			List<int> nums = new List<int>();
			bool flag = true;
			bool flag1 = false;
			this.position++;
			while (this.position < this.tokens.Count)
			{
				char chr = this.tokens[this.position].Value[0];
				if (chr == ',')
				{
					if (flag1 || flag)
					{
						nums.Add(0);
					}
					flag1 = true;
				}
				else if (chr != '@')
				{
					// Any token not starting with a digit, a sign, a comma or '@' ends the
					// argument list. A digit-led token that int.TryParse rejects adds 0.
					if ((chr < '0' || chr > '9') && (chr != '+' && chr != '-'))
					{
						break;
					}
					flag1 = false;
					int num = 0;
					if (int.TryParse(this.tokens[this.position].Value, out num))
					{
						nums.Add(num);
					}
					else
					{
						nums.Add(0);
					}
				}
				else
				{
					flag1 = false;
					int num1 = 0;
					// '@n' takes arguments[n]. An unparsable n, or an n past the end of the array,
					// yields 0.
					if (int.TryParse(this.tokens[this.position].Value.Substring(1), out num1) && num1 < (int)this.arguments.Length)
					{
						nums.Add(this.arguments[num1]);
					}
					else
					{
						nums.Add(0);
					}
				}
				this.position++;
				flag = false;
			}
			if (flag1)
			{
				nums.Add(0);
			}
			// Stepping back one leaves position on the last argument, so the next increment lands
			// on the token that ended the list.
			this.position--;
			return nums.ToArray();
		}

		private PathData CreateSegment(Point2D point)
		{
			// Each segment is a new path added to the builder with the builder's coordinate size
			// and the given starting point.
			PathData pathData = this.builder.AddPath(this.size);
			pathData.SetStart(point);
			return pathData;
		}

		/// <summary>
		/// Sets the fill mode of every path from index start to the end: none when noFill,
		/// otherwise stroke. Open paths are marked unstroked.
		/// </summary>
		private void ApplyFlagsFrom(int start, bool noFill, bool open)
		{
			for (int i = start; i < this.builder.Count(); i++)
			{
				this.builder[i].SetFillMode(noFill ? SegmentFill.none : SegmentFill.stroke);
				this.builder[i].SetStroked(!open);
			}
		}
	}
}
