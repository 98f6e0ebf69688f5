/*
 * Reads drawing markup from a package part into document drawing objects. CreateDrawingObject
 * picks a group, shape or picture builder by element name, and groups call back into it for their
 * children. Shapes and pictures pass through ReadBody or ReadDrawingContent, which apply indexed
 * style references first and then transform, geometry, outline, fill and text-body settings from
 * child elements. Images are resolved through relationships of SourcePart, loaded from the package
 * or a local file, and optionally cropped with SkiaSharp. SourcePart, ImportOptions and the
 * handles, primaryItems and items tables must be filled before shapes that rely on them are read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;
using PrivovanSoft.Document.Drawing;
using SkiaSharp;

internal sealed partial class DocumentReader2 : IStreamReader
{
	/// <summary>
	/// Options consulted while loading images: one call decides whether the relationship id of each
	/// resolved image is recorded in ProcessedImageIds, and another sets the flag passed when an
	/// external file is loaded.
	/// </summary>
	ReaderOptions ImportOptions;
	DocumentModel document;
	Package package;
	PackagePart ContentPart;
	/// <summary>
	/// Part whose relationships resolve image and link ids; when it is null, relationship lookups
	/// are skipped and no image is loaded or recorded.
	/// </summary>
	PackagePart SourcePart;
	bool _hasUnknownContent;
	NumberFormatInfo numberFormat;
	/// <summary>
	/// ReadPicture adds every relationship id that exists in SourcePart when the option allows it,
	/// even if the image then fails to load or is dropped; ids may repeat.
	/// </summary>
	List<String> ProcessedImageIds;//список сохранённых ресурсов
	Dictionary<String, String> _bookmarkNames;
	String _lastBookmarkName;
	Dictionary<String, PartContainer> charFormats;
	Dictionary<String, DocumentComponent> itemsByName;
	Dictionary<String, ColorPalette> bindings;
	Dictionary<String, GroupLink> entries;
	ColorPalette context;
	Dictionary<String, CompositeElement> NamedStyles;
	Dictionary<String, CompositeElement> _footerStories;
	Dictionary<String, BookmarkRange> _bookmarkRanges;
	String defaultLabel;
	String BaseUri;
	String basePath;
	String RelationshipBase;
	String _pendingText;
	String contentType;
	CultureInfo primaryCulture;
	CultureInfo secondaryCulture;
	CultureInfo fallbackCulture;
	Dictionary<CultureInfo, String> cultureNames;
	Dictionary<CultureInfo, String> _localizedNames;
	Dictionary<ColorKey, ArgbColor> colorsByKind;
	/// <summary>
	/// One-based table used by ReadRuns for reference indexes from 1 up to its count.
	/// </summary>
	List<ContentBuilder> primaryItems;
	/// <summary>
	/// Second table used by ReadRuns, reached by reference indexes above 1000, where 1001 maps to
	/// the first entry.
	/// </summary>
	List<ContentBuilder> items;
	/// <summary>
	/// One-based table read by ReadRuns for the first kind of style reference, so index 1 maps to
	/// handles[0].
	/// </summary>
	List<Rule> handles;
	int _currentBlockId;
	FieldContext2 _activeRange;
	Dictionary<String, FieldContext2> _openRanges;
	Dictionary<String, XElement> ShapesById;

	/// <summary>
	/// Creates every lookup table empty so the reader methods can add to them without null checks,
	/// and sets the starting state: no active range, no last bookmark, no current palette and a
	/// block id of -1.
	/// </summary>
	public DocumentReader2()
	{
		ShapesById = new Dictionary<String, XElement>();
		numberFormat = new NumberFormatInfo();
		// The decimal separator comes from a resource string, so numbers parsed with numberFormat
		// do not depend on the current culture.
		numberFormat.NumberDecimalSeparator = ResourceStringDecoder.GetString(508184800);
		_bookmarkNames = new Dictionary<String, String>();
		_lastBookmarkName = null;
		ProcessedImageIds = new List<String>();
		charFormats = new Dictionary<String, PartContainer>();
		itemsByName = new Dictionary<String, DocumentComponent>();
		bindings = new Dictionary<String, ColorPalette>();
		entries = new Dictionary<String, GroupLink>();
		context = null;
		NamedStyles = new Dictionary<String, CompositeElement>();
		_footerStories = new Dictionary<String, CompositeElement>();
		_bookmarkRanges = new Dictionary<String, BookmarkRange>();
		handles = new List<Rule>();
		primaryItems = new List<ContentBuilder>();
		items = new List<ContentBuilder>();
		colorsByKind = new Dictionary<ColorKey, ArgbColor>();
		cultureNames = new Dictionary<CultureInfo, String>();
		_localizedNames = new Dictionary<CultureInfo, String>();
		r = new Stack<ElementStack>();
		_currentBlockId = -1;
		_openRanges = new Dictionary<String, FieldContext2>();
		_activeRange = null;
	}

	/// <summary>
	/// Reads two integer attributes and divides each by 2268.0, so 4536 becomes 2.0. A missing,
	/// empty or non-integer attribute returns false and leaves point at its default.
	/// </summary>
	Boolean TryParsePoint(XElement element, out Point2D point)
	{
		point = default(Point2D);
		var x = XmlValueReader.b<string>(element, ResourceStringDecoder.GetString(508256986));
		var y = XmlValueReader.b<string>(element, ResourceStringDecoder.GetString(508091407));
		if (string.IsNullOrEmpty(x) || string.IsNullOrEmpty(y)) return false;
		int left, top;
		if (!int.TryParse(x, out left) || !int.TryParse(y, out top)) return false;
		point = new Point2D(left / 2268.0, top / 2268.0);
		return true;
	}

	/// <summary>
	/// Builds a closed polygon from child elements. A start element clears the earlier points and
	/// begins a new list, so only the last run survives, while point elements append to it.
	/// Children with unreadable coordinates are skipped, and fewer than three points yields null.
	/// </summary>
	Point2D[] ParsePath(XElement element)
	{
		var points = new List<Point2D>();
		foreach (var child in element.Elements())
		{
			var name = child.Name.LocalName;
			if (name == ResourceStringDecoder.GetString(508185817))
			{
				Point2D start;
				if (!TryParsePoint(child, out start)) continue;
				points.Clear();
				points.Add(start);
			}
			else if (name == ResourceStringDecoder.GetString(508097954))
			{
				Point2D next;
				if (TryParsePoint(child, out next))
				{
					points.Add(next);
				}
			}
		}
		if (points.Count < 3) return null;
		//если последняя точка не совпадает с первой,то добавляем точку в конец
		if (points[0] != points[points.Count - 1]) points.Add(new Point2D(points[0].Z(), points[0].u()));
		return points.ToArray();
	}

	/// <summary>
	/// Finds an image through nested child elements first and then through a relationship id on the
	/// element itself. It applies the last display mode element seen and any crop element. Returns
	/// null when no image loads or when its format is the default value.
	/// </summary>
	Image2 ReadPicture(XElement source)
	{
		Image2 picture = null;
		// Enabled unless a later child switches it; each mode element overrides the one before it.
		var mode = wk.Enabled;
		Margins? crop = null;
		foreach (var element in source.Elements())
		{
			var name = element.Name.LocalName;
			if (name == ResourceStringDecoder.GetString(508097967))
			{
				foreach (var child in element.Elements())
				{
					if (child.Name.LocalName == ResourceStringDecoder.GetString(508097928))
					{
						foreach (var container in child.Elements())
						{
							if (container.Name.LocalName == ResourceStringDecoder.GetString(508097941))
							{
								foreach (var blip in container.Elements())
								{
									if (blip.Name.LocalName == ResourceStringDecoder.GetString(508097951))
									{
										//получаем дискриптор рисунка
										var id = XmlValueReader.U<string>(blip, XmlNamespaces.etq, ResourceStringDecoder.GetString(508182891));
										// Falls back to a second attribute when the first id is
										// missing or empty; a blip with neither id is skipped.
										if (string.IsNullOrEmpty(id)) id = XmlValueReader.U<string>(blip, XmlNamespaces.etq, ResourceStringDecoder.GetString(508194810));
										if (string.IsNullOrEmpty(id)) continue;
										//проверяем есть ли дискриптор в списке отношений пакета
										if (SourcePart != null && SourcePart.RelationshipExists(id))
										{
											//получаем отношение пакета
											var relationship = SourcePart.GetRelationship(id);
											//проверяем указывает ли отношение на URI	TargetMode.Internal
											if (relationship.TargetMode == TargetMode.Internal)
											{
												//получаем поток из пакета 
												using (var stream = Z(relationship.TargetUri).GetStream())
												{//сздаём рисунок
													picture = Image2.Z(stream);
												}
											}
											//проверяем указывает ли отношение на URI	TargetMode.External
											else if (relationship.TargetUri.IsAbsoluteUri && relationship.TargetUri.IsFile)
											{
												// An external file that cannot be read leaves
												// picture null instead of stopping the whole read.
												try
												{
													//сздаём рисунок
													picture = Image2.Z(relationship.TargetUri.LocalPath, !ImportOptions.iuc());
												}
												catch { }
											}
											//проверяем нужно ли данное изображение преобразовать
											if (picture != null)
											{
												// Normalization runs only when some child of the
												// blip matches the predicate.
												if (blip.Elements().Any(Predicates.Instance.IsRunElement))
													picture = PictureConversion.Normalize(picture);
											}
											//сохраняем изображение в соответствующий список
											if (ImportOptions.u()) ProcessedImageIds.Add(id);
										}
									}
								}
							}
						}
					}
				}

				// An image found in the nested elements wins; the element's own id is tried only
				// when none loaded.
				if (picture != null) continue;

				//получаем дискриптор рисунка
				var ownId = XmlValueReader.U<string>(element, XmlNamespaces.etq, ResourceStringDecoder.GetString(508182891));
				if (string.IsNullOrEmpty(ownId)) ownId = XmlValueReader.U<string>(element, XmlNamespaces.etq, ResourceStringDecoder.GetString(508194810));
				if (string.IsNullOrEmpty(ownId)) continue;
				//проверяем есть ли дискриптор в списке отношений пакета
				if (SourcePart != null && SourcePart.RelationshipExists(ownId))
				{
					//получаем отношение пакета
					var relationship = SourcePart.GetRelationship(ownId);
					//проверяем указывает ли отношение на URI	TargetMode.Internal
					if (relationship.TargetMode == TargetMode.Internal)
					{
						//получаем поток из пакета 
						using (var stream = Z(relationship.TargetUri).GetStream())
						{//сздаём рисунок
							picture = Image2.Z(stream);
						}
					}
					//проверяем указывает ли отношение на URI	TargetMode.External
					else if (relationship.TargetUri.IsAbsoluteUri && relationship.TargetUri.IsFile)
					{
						try
						{
							//сздаём рисунок
							picture = Image2.Z(relationship.TargetUri.LocalPath, !ImportOptions.iuc());
						}
						catch { }
					}
					//проверяем нужно ли данное изображение преобразовать
					if (picture != null)
					{
						if (element.Elements().Any(Predicates.Instance.IsSdtRunElement)) picture = PictureConversion.Normalize(picture);
					}
					//сохраняем изображение в соответствующий список
					if (ImportOptions.u()) ProcessedImageIds.Add(ownId);
				}
			}
			else if (name == ResourceStringDecoder.GetString(508235614))
			{
				mode = wk.Disabled;
			}
			else if (name == ResourceStringDecoder.GetString(508189308))
			{
				mode = wk.Enabled;
			}
			else if (name == ResourceStringDecoder.GetString(508097978))
			{
				// Each crop side defaults to 0 when its attribute is missing, and if all four are
				// zero no crop is applied later.
				var left = (double)XmlValueReader.b<Proportion?>(element, ResourceStringDecoder.GetString(508091546)).GetValueOrDefault();
				var top = (double)XmlValueReader.b<Proportion?>(element, ResourceStringDecoder.GetString(508277652)).GetValueOrDefault();
				var right = (double)XmlValueReader.b<Proportion?>(element, ResourceStringDecoder.GetString(508039493)).GetValueOrDefault();
				var bottom = (double)XmlValueReader.b<Proportion?>(element, ResourceStringDecoder.GetString(508180416)).GetValueOrDefault();
				crop = new Margins(left, top, right, bottom);
			}
		}

		if (picture == null) return picture;
		// An image whose format is the default value is treated as unusable and dropped.
		if (picture.Z() == default(PictureFormat)) return null;
		picture.Z(mode);
		if (!crop.HasValue) return picture;
		var margins = crop.Value;
		// Cropping runs only when at least one side is nonzero, so images that would not change
		// are not re-encoded.
		if (margins.Z() != 0 || margins.u() != 0 || margins.C() != 0 || margins.y() != 0)
		{
			// Any error during cropping is swallowed. The picture then stays as it was at the
			// point of failure, which may already be the Png conversion.
			try
			{
				// Saved before any conversion so the re-created image can get it back afterwards.
				var size = picture.u();
				// Tiff images are converted to Png at quality 100 before decoding; other formats
				// are decoded as they are.
				if (picture.Z() == PictureFormat.Tiff) picture = PictureConversion.ConvertFormat(picture, PictureFormat.Png, 100);

				using (var stream = picture.hmt())
				using (var bitmap = SKBitmap.Decode(stream))
				{
					// If decoding fails, the picture is returned uncropped.
					if (bitmap != null)
					{
						var dimensions = picture.hmv().GetValueOrDefault();
						// Each side is a percentage of a dimension from hmv(). With a left value
						// of 10 and a dimension of 200, the cut is 20, truncated toward zero. Left
						// and right use u(), while top and bottom use Z().
						var first = (int)(margins.Z() / 100.0 * dimensions.u());
						var third = (int)(margins.C() / 100.0 * dimensions.Z());
						var second = (int)(margins.u() / 100.0 * dimensions.u());
						var fourth = (int)(margins.y() / 100.0 * dimensions.Z());
						// The cuts are passed in left, top, right, bottom order.
						using (var cropped = e8.Z(bitmap, first, third, second, fourth))
						using (var output = new MemoryStream())
						{
							// Re-encoded at quality 100 and loaded as a new image, which replaces
							// the decoded one.
							e8.u(cropped, output, 100);
							picture = Image2.Z(output);
							//возвращаем настройки изображения
							picture.u(size);
						}
					}
				}
			}
			catch { }
		}
		return picture;
	}

	/// <summary>
	/// Maps one fill-like child to a builder. A color element gives a styled builder, using
	/// ArgbColor.q when it has no child. A picture element adds the loaded image, or falls back to
	/// a copy. Four other names give a copy, and anything else returns the same builder unchanged.
	/// </summary>
	ContentBuilder ReadInline(XElement element, ContentBuilder builder)
	{
		var name = element.Name.LocalName;
		if (name == ResourceStringDecoder.GetString(508097645))
		{
			var color = element.Elements().FirstOrDefault();
			if (color == null) return builder.WithStyle(ArgbColor.q);
			return builder.WithStyle(ParseColor(color, XmlNamespaces.g, false));
		}
		if (name == ResourceStringDecoder.GetString(508097661))
		{
			var picture = ReadPicture(element);
			if (picture == null) return builder.Copy();
			return builder.AddSource(picture);
		}
		if (name == ResourceStringDecoder.GetString(508097612) ||
			name == ResourceStringDecoder.GetString(508097625) ||
			name == ResourceStringDecoder.GetString(508097576) ||
			name == ResourceStringDecoder.GetString(508097591))
		{
			return builder.Copy();
		}
		return builder;
	}

	/// <summary>
	/// Applies outline settings to outline: a width converted from EMU, a join attribute, then
	/// child elements for dash and cap types. Two further elements are each read into three
	/// setters, and any other child goes through ReadInline with the outline's builder.
	/// </summary>
	void ReadParagraphProperties(XElement element, Rule outline)
	{
		var width = XmlValueReader.b<int?>(element, ResourceStringDecoder.GetString(508089839));
		if (width != null) outline.Z(UnitConverter.Z(width.Value, LengthUnit.Emu));
		var cap = XmlValueReader.b<LineJoinType?>(element, ResourceStringDecoder.GetString(508097541));
		if (cap != null) outline.Z(cap.GetValueOrDefault());

		foreach (var child in element.Elements())
		{
			var name = child.Name.LocalName;
			if (name == ResourceStringDecoder.GetString(508097551))
			{
				// A missing or unreadable dash value falls back to the enum default.
				outline.Z(XmlValueReader.e<DashType?>(child).GetValueOrDefault());
			}
			else if (name == ResourceStringDecoder.GetString(508097566))
			{
				outline.Z(DashType.Solid);
			}
			else if (name == ResourceStringDecoder.GetString(508189618))
			{
				outline.Z(LineCapType.Round);
			}
			else if (name == ResourceStringDecoder.GetString(508188994))
			{
				outline.Z(LineCapType.Bevel);
			}
			else if (name == ResourceStringDecoder.GetString(508189046))
			{
				outline.Z(LineCapType.Miter);
			}
			else if (name == ResourceStringDecoder.GetString(508097773))
			{
				outline.Z(XmlValueReader.b<ck?>(child, ResourceStringDecoder.GetString(508172695)).GetValueOrDefault());
				// Size attributes default to qk.Medium rather than to the enum default.
				outline.Z(XmlValueReader.b<qk?>(child, ResourceStringDecoder.GetString(508089839)).GetValueOrDefault(qk.Medium));
				outline.u(XmlValueReader.b<qk?>(child, ResourceStringDecoder.GetString(508097737)).GetValueOrDefault(qk.Medium));
			}
			else if (name == ResourceStringDecoder.GetString(508097787))
			{
				outline.u(XmlValueReader.b<ck?>(child, ResourceStringDecoder.GetString(508172695)).GetValueOrDefault());
				outline.C(XmlValueReader.b<qk?>(child, ResourceStringDecoder.GetString(508089839)).GetValueOrDefault(qk.Medium));
				outline.y(XmlValueReader.b<qk?>(child, ResourceStringDecoder.GetString(508097737)).GetValueOrDefault(qk.Medium));
			}
			else
			{
				ReadInline(child, outline.Z());
			}
		}
	}

	/// <summary>
	/// Reads a transform element. Rotation and flips go onto the item, and position and size go
	/// onto its bounds. Child offset and child extent are used only when the item is a group (Sk).
	/// Returns the child offset, or (0, 0) when it is absent or the item is not a group.
	/// </summary>
	Point2D ReadShapeOffset(XElement element, IResourceItem item)
	{
		// The rotation attribute is divided by 60000.0, so 5400000 is stored as 90.0.
		item.Z(XmlValueReader.b<int>(element, ResourceStringDecoder.GetString(508097747)) / 60000.0);
		// Flips are packed as bits: horizontal adds 1 and vertical adds 2, so with both set the
		// LayerKind value is 3.
		var flipHorizontal = XmlValueReader.b<Boolean>(element, ResourceStringDecoder.GetString(508097757)) ? 1 : 0;
		var flipVertical = XmlValueReader.b<Boolean>(element, ResourceStringDecoder.GetString(508097705)) ? 2 : 0;
		item.Z((LayerKind)(flipHorizontal + flipVertical));
		var childOffset = new Point2D(0d, 0d);
		foreach (var child in element.Elements())
		{
			var name = child.Name.LocalName;
			if (name == ResourceStringDecoder.GetString(508188655))
			{
				var x = UnitConverter.Z(XmlValueReader.b<int>(child, ResourceStringDecoder.GetString(508256986)), LengthUnit.Emu);
				var y = UnitConverter.Z(XmlValueReader.b<int>(child, ResourceStringDecoder.GetString(508091407)), LengthUnit.Emu);
				(item.jza() as dk).Z(new Point2D(x, y));
			}
			else if (name == ResourceStringDecoder.GetString(508097941))
			{
				var width = UnitConverter.Z(XmlValueReader.b<int>(child, ResourceStringDecoder.GetString(508097677)), LengthUnit.Emu);
				var height = UnitConverter.Z(XmlValueReader.b<int>(child, ResourceStringDecoder.GetString(508188081)), LengthUnit.Emu);
				(item.jza() as dk).Z(new ColorRange(width, height));
			}
			else if (name == ResourceStringDecoder.GetString(508097717))
			{
				if (item is Sk)
				{
					var x = UnitConverter.Z(XmlValueReader.b<int>(child, ResourceStringDecoder.GetString(508256986)), LengthUnit.Emu);
					var y = UnitConverter.Z(XmlValueReader.b<int>(child, ResourceStringDecoder.GetString(508091407)), LengthUnit.Emu);
					childOffset = new Point2D(x, y);
				}
			}
			else if (name == ResourceStringDecoder.GetString(508097665))
			{
				if (item is Sk)
				{
					var group = (Sk)item;
					var width = UnitConverter.Z(XmlValueReader.b<int>(child, ResourceStringDecoder.GetString(508097677)), LengthUnit.Emu);
					var height = UnitConverter.Z(XmlValueReader.b<int>(child, ResourceStringDecoder.GetString(508188081)), LengthUnit.Emu);
					group.Extent(new ColorRange(width, height));
				}
			}
		}
		return childOffset;
	}

	/// <summary>
	/// Reads shape properties. The transform goes through ReadShapeOffset, while preset geometry,
	/// custom geometry and outline apply only to IColorSpace items. Any other child goes to
	/// ReadInline with the item's fill builder. Returns the child offset from the transform, or (0,
	/// 0) when there is none.
	/// </summary>
	Point2D ReadGroupOffset(XElement element, IResourceItem item)
	{
		var offset = new Point2D(0.0, 0.0);
		foreach (var child in element.Elements())
		{
			var name = child.Name.LocalName;
			if (name == ResourceStringDecoder.GetString(508097686))
			{
				//смещение
				offset = ReadShapeOffset(child, item);
			}
			else if (name == ResourceStringDecoder.GetString(508098401))
			{
				if (item is IColorSpace)
				{
					// A missing preset kind falls back to Rectangle.
					var kind = XmlValueReader.b<ColorSpaceKind?>(child, ResourceStringDecoder.GetString(508098376)).GetValueOrDefault(ColorSpaceKind.Rectangle);
					((IColorSpace)item).Z().Z(kind);

					jj.Z(kind, ((IColorSpace)item).Z());
					var adjustments = XmlExtensions.FirstElementByLocalName(child, XName.Get(ResourceStringDecoder.GetString(508098387), XmlNamespaces.k.NamespaceName));
					// Without an adjustment list, only the preset kind is applied.
					if (adjustments == null) continue;
					HY.Z(adjustments, ((IColorSpace)item).Z(), true);
				}
			}
			else if (name == ResourceStringDecoder.GetString(508098416))
			{
				if (item is IColorSpace)
				{
					var geometry = new HY(((IColorSpace)item).Z().icr());
					var adjustments = XmlExtensions.FirstElementByLocalName(child, XName.Get(ResourceStringDecoder.GetString(508098387), XmlNamespaces.k.NamespaceName));
					if (adjustments != null) HY.Z(adjustments, ((IColorSpace)item).Z(), true);
					geometry.C(child);
				}
			}
			else if (name == ResourceStringDecoder.GetString(508098431))
			{
				if (item is IColorSpace)
					ReadParagraphProperties(child, ((IColorSpace)item).iyz());
			}
			else
			{
				ReadInline(child, item.jzd());
			}
		}
		return offset;
	}

	/// <summary>
	/// Fills a picture element. Indexed style references are applied first, then the image,
	/// properties, text body settings and linked target URIs from its children, so explicit child
	/// settings land on top of the referenced styles.
	/// </summary>
	void ReadDrawingContent(XElement element, PictureElement picture)
	{
		var style = XmlExtensions.FirstElementByLocalName(element, XName.Get(ResourceStringDecoder.GetString(508172772), XmlNamespaces.e.NamespaceName));
		if (style != null) ReadRuns(style, picture);
		foreach (var child in element.Elements())
		{
			var name = child.Name.LocalName;
			if (name == ResourceStringDecoder.GetString(508097661))
			{
				//рисунок
				var image = ReadPicture(child);
				// A missing or unreadable image leaves any earlier picture in place.
				if (image == null) continue;
				picture.SetPicture(image);
			}
			else if (name == ResourceStringDecoder.GetString(508098399))
			{
				ReadGroupOffset(child, picture);
			}
			else if (name == ResourceStringDecoder.GetString(508098346))
			{
				ReadPageSetup(child, picture.iza());
			}
			else if (name == ResourceStringDecoder.GetString(508098359))
			{
				ReadPartBody(child, picture.iza());
			}
			else if (name == ResourceStringDecoder.GetString(508098306))
			{
				// Only a relationship id that exists in SourcePart sets the target URI, and each
				// later match overwrites the one before.
				foreach (var group in child.Elements())
				{
					if (group.Name.LocalName == ResourceStringDecoder.GetString(508098320))
					{
						foreach (var link in group.Elements())
						{
							if (link.Name.LocalName == ResourceStringDecoder.GetString(508098332))
							{
								//получаем дискриптор рисунка
								var id = XmlValueReader.U<string>(link, XmlNamespaces.k, ResourceStringDecoder.GetString(508172874));
								if (id != null && SourcePart != null && SourcePart.RelationshipExists(id))
								{
									var relationship = SourcePart.GetRelationship(id);
									picture.Z(relationship.TargetUri);
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Copies text-body attributes onto properties: three enum attributes, a wrap value mapped to a
	/// BorderKind, a flow flag, four insets, a shape-style child and a final inverted boolean.
	/// </summary>
	void ReadPageSetup(XElement element, PartProperties properties)
	{
		var alignment = XmlValueReader.b<Alignment4?>(element, ResourceStringDecoder.GetString(508098541)).GetValueOrDefault();
		properties.Z(alignment);
		var orientation = XmlValueReader.b<ok?>(element, ResourceStringDecoder.GetString(508098554)).GetValueOrDefault();
		properties.Z(orientation);
		var overflow = XmlValueReader.b<ZW?>(element, ResourceStringDecoder.GetString(508098509)).GetValueOrDefault();
		properties.Z(overflow);

		var wrap = XmlValueReader.b<string>(element, ResourceStringDecoder.GetString(508098464));
		// Three values map to left and one to right; a missing or other value gives none.
		if (wrap == ResourceStringDecoder.GetString(508098464) ||
			wrap == ResourceStringDecoder.GetString(508098475) ||
			wrap == ResourceStringDecoder.GetString(508098488))
		{
			properties.Z(BorderKind.left);
		}
		else if (wrap == ResourceStringDecoder.GetString(508098444))
		{
			properties.Z(BorderKind.right);
		}
		else
		{
			properties.Z(BorderKind.none);
		}
		var flow = XmlValueReader.b<string>(element, ResourceStringDecoder.GetString(508190280));
		// A missing or empty value, or the matching value, gives true; any other value gives
		// false.
		if (string.IsNullOrEmpty(flow) || flow == ResourceStringDecoder.GetString(508183059)) properties.Z(true);
		else properties.Z(false);

		// Missing insets default to 91440 EMU (0.1 inch) left and right and 45720 EMU (0.05 inch)
		// top and bottom, before conversion.
		var inset = XmlValueReader.b<int?>(element, ResourceStringDecoder.GetString(508098458)) ?? 91440;
		var left = UnitConverter.Z(inset, LengthUnit.Emu);
		inset = XmlValueReader.b<int?>(element, ResourceStringDecoder.GetString(508098149)) ?? 45720;
		var top = UnitConverter.Z(inset, LengthUnit.Emu);
		inset = XmlValueReader.b<int?>(element, ResourceStringDecoder.GetString(508098160)) ?? 91440;
		var right = UnitConverter.Z(inset, LengthUnit.Emu);
		inset = XmlValueReader.b<int?>(element, ResourceStringDecoder.GetString(508098171)) ?? 45720;
		var bottom = UnitConverter.Z(inset, LengthUnit.Emu);
		properties.Z(new Margins(left, top, right, bottom));

		foreach (var child in element.Elements())
		{
			var name = child.Name.LocalName;
			// When both children appear, the later one wins.
			if (name == ResourceStringDecoder.GetString(508098118))
			{
				properties.Z(BorderStyle2.Flowchart);
			}
			else if (name == ResourceStringDecoder.GetString(508098134))
			{
				properties.Z(BorderStyle2.WordArt);
			}
		}
		properties.u(!XmlValueReader.b<Boolean>(element, ResourceStringDecoder.GetString(508098088)));
	}

	/// <summary>
	/// Each child is a style reference whose index selects an entry from one of the reader's
	/// tables. When that yields a fill builder that is a SolidFillStyle, the color in the
	/// reference's first child is applied to it.
	/// </summary>
	void ReadRuns(XElement element, IColorSpace shape)
	{
		foreach (var child in element.Elements())
		{
			ContentBuilder fill = null;
			var name = child.Name.LocalName;
			if (name == ResourceStringDecoder.GetString(508098102))
			{
				// This kind is one-based, so index 1 selects handles[0]; 0, a missing index or an
				// out-of-range index is ignored.
				var index = XmlValueReader.b<int>(child, ResourceStringDecoder.GetString(508098064)) - 1;
				if (index >= 0 && index < handles.Count)
				{
					shape.Z(handles[index].jxm());
					fill = shape.iyz().Z();
				}
			}
			else if (name == ResourceStringDecoder.GetString(508098050))
			{
				var index = XmlValueReader.b<int>(child, ResourceStringDecoder.GetString(508098064));
				// Indexes above 1000 address items, so 1001 selects items[0] and 1003 selects
				// items[2]. Indexes 1 to primaryItems.Count select primaryItems[index - 1], and
				// anything else is ignored.
				if (index > 1000)
				{
					index -= 1001;
					if (index >= 0 && index < items.Count)
					{
						shape.Z(items[index].Wrap((xk)shape));
						fill = shape.jzd();
					}
				}
				else if (index > 0 && index <= primaryItems.Count)
				{
					shape.Z(primaryItems[index - 1].Wrap((xk)shape));
					fill = shape.jzd();
				}
			}
			// The color is applied only when a reference resolved a fill.
			if (fill != null)
			{
				ArgbColor color = ParseColor(child.Elements().FirstOrDefault(), XmlNamespaces.g, false);
				if (fill is SolidFillStyle) ((SolidFillStyle)fill).Z(color);
			}
		}
	}

	/// <summary>
	/// Works like ReadDrawingContent for shapes, but the style element is looked up in a different
	/// namespace and there is no image or link handling.
	/// </summary>
	void ReadBody(XElement element, IColorSpace shape)
	{
		var style = XmlExtensions.FirstElementByLocalName(element, XName.Get(ResourceStringDecoder.GetString(508172772), XmlNamespaces.M.NamespaceName));
		if (style != null) ReadRuns(style, shape);

		foreach (var child in element.Elements())
		{
			var name = child.Name.LocalName;
			if (name == ResourceStringDecoder.GetString(508098399))
			{
				ReadGroupOffset(child, shape);
			}
			else if (name == ResourceStringDecoder.GetString(508098346))
			{
				ReadPageSetup(child, shape.iza());
			}
			else if (name == ResourceStringDecoder.GetString(508098359))
			{
				ReadPartBody(child, shape.iza());
			}
		}
	}

	//группа автофигур
	void ReadShapeChildren(XElement element, Sk group)
	{
		// Reads a group's children. The group properties element gives the origin, two element
		// names are skipped, and every other child is built by CreateDrawingObject and added with
		// its position shifted by the origin.
		Point2D origin = new Point2D(0.0, 0.0);
		foreach (var child in element.Elements())
		{
			var name = child.Name.LocalName;
			// Children read before this element are shifted by (0, 0), so the origin applies only
			// to children that come after it.
			if (name == ResourceStringDecoder.GetString(508098074))
			{
				origin = ReadGroupOffset(child, group);
				continue;
			}
			if (name == ResourceStringDecoder.GetString(508098280) || name == ResourceStringDecoder.GetString(508098320))
			{
				//игнорируем
				continue;
			}
			//рекурсия
			var item = CreateDrawingObject(child);
			if (item == null) continue;
			var bounds = (dk)item.jza();
			var position = bounds.Z();
			// The position becomes relative to the origin, so a child at (5, 3) with origin (2, 1)
			// moves to (3, 2).
			var x = position.Z() - origin.Z();
			position = bounds.Z();
			bounds.Z(new Point2D(x, position.u() - origin.u()));
			group.Children().Add(item);
		}
	}

	/// <summary>
	/// Dispatches on element name: two names build a group that recurses through ReadShapeChildren,
	/// two build a shape and one builds a picture. Each starts with zero position and size, which
	/// the later reading fills in. Unknown names give null, which ReadShapeChildren skips.
	/// </summary>
	IResourceItem CreateDrawingObject(XElement element)
	{
		var name = element.Name.LocalName;
		if (name == ResourceStringDecoder.GetString(508098297) || name == ResourceStringDecoder.GetString(508098243))
		{
			//группа автофигур
			var group = new Sk(document, (ContextualNode)new dk(default(Point2D), default(ColorRange)));
			ReadShapeChildren(element, group);
			return group;
		}
		if (name == ResourceStringDecoder.GetString(508098255) || name == ResourceStringDecoder.GetString(508098265))
		{
			var shape = new IColorSpace(document, new dk(default(Point2D), default(ColorRange)));
			shape.iyz().Z().Copy();
			ReadBody(element, shape);
			return shape;
		}
		if (name == ResourceStringDecoder.GetString(508098210))
		{
			var picture = new PictureElement(document, (ContextualNode)new dk(default(Point2D), default(ColorRange)));
			ReadDrawingContent(element, picture);
			return picture;
		}
		return null;
	}
}
