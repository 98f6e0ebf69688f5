/*
 * Holds a group element's ordered child list and turns shaped text into child text elements.
 * RenderPath or RenderLine feed lines through RenderTextLines and RenderTextLine into
 * RenderBidiRun, which cuts a line into same-direction stretches by bidi level, recursing for
 * nested levels. Each stretch goes to RenderLeftToRight or RenderRightToLeft, which group glyphs
 * into runs and call AddText once per text object. Callers advance position by the widths they sum
 * themselves, and Begin/End pairs on the child list bracket marked glyphs. Build runs a layout
 * pass over the children and returns a TextRange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

internal partial class LayoutNode2 : ContentElement
{
	/// <summary>
	/// Created in the constructor with this node as owner; every render method appends to it in
	/// drawing order.
	/// </summary>
	private readonly ChildCollection2 children;

	internal LayoutNode2(Document2 document, GraphicsStateValues state = null) : base(document, state)
	{
		children = new ChildCollection2(this);
	}

	[SpecialName]
	public override ElementKind GetKind()
	{
		return ElementKind.Group;
	}

	[SpecialName]
	public override QuadBounds ComputeExtent()
	{
		Matrix transform = GetTransform();
		// Child extents are merged first, then mapped through this group's own transform; if
		// Combine yields no value, the default bounds are transformed.
		QuadBounds? extent = ExtentUtil.Combine(GetChildren().OfType<ContentElement>().Select(child => child.ComputeExtent()));
		return transform.TransformBounds(extent.GetValueOrDefault());
	}

	public ChildCollection2 GetChildren()
	{
		return children;
	}

	private void AddText(TextObject textObject, RunMetrics metrics, FontFace font, Matrix transform)
	{
		GeometryShape text = new GeometryShape(GetDocument(), textObject);
		// Font entry is a two-item array: the font name, then the size from the run metrics.
		PdfArray fontEntry = PdfArray.Create();
		fontEntry.Add(font.GetName().AsObject(true));
		fontEntry.Add(LiteralParser.CreateNumber(metrics.GetFontSize()));
		text.GetGraphicsState().TextState.Font = fontEntry;
		// A nonzero metrics offset shifts the text along x before the transform is stored.
		if (metrics.GetOffset() != 0d)
		{
			transform.Offset(metrics.GetOffset(), 0d);
		}
		text.SetTransform(transform);
		text.GetGraphicsState().TextKnockout = BooleanObject.Default();
		GraphicsStateValues state = text.GetGraphicsState();
		ColorEntry? color;
		// Fill colour and spacing are left null when they equal the defaults, so only differing
		// values are written into the state.
		if (!object.Equals(GraphicsStateValues.Default.FillColor.Value, metrics.GetColor()))
		{
			color = metrics.GetColor();
		}
		else
		{
			color = null;
		}
		state.FillColor = color;
		text.GetGraphicsState().TextState.Spacing = object.Equals(GraphicsStateSnapshot.Default.Spacing.GetValue(), metrics.GetSpacing()) ? null : LiteralParser.CreateNumber(metrics.GetSpacing());
		GetChildren().Add(text);
	}

	private void RenderLeftToRight(TextLine line, Matrix position, int index, int end)
	{
		List<PdfObject> parts = new List<PdfObject>();
		List<char> chars = new List<char>();
		// Whitespace items produce no text here and do not move position.
		while (index < end)
		{
			if (line.Items()[index].IsWhitespace())
			{
				index++;
				continue;
			}

			int runEnd = index;
			RunMetrics metrics = line.Items()[index].GetMetrics();
			CacheEntry entry = GetDocument().Metadata().GetFontEntry(metrics.GetFont(), true, true);
			FontFace font = entry.SelectFont(line.Items()[index].GetCodePoints(), line.Items()[index].GetGlyphs());
			// The run grows while the next item lies before end, is not whitespace, has equal
			// metrics and makes SelectFont return the very same font object; for items A, B, C
			// where C selects another font, the run is A, B.
			do
			{
				runEnd++;
				if (runEnd >= end || line.Items()[runEnd].IsWhitespace() || !metrics.Equals(line.Items()[runEnd].GetMetrics()))
				{
					break;
				}
			}
			while (ReferenceEquals(font, entry.SelectFont(line.Items()[runEnd].GetCodePoints(), line.Items()[runEnd].GetGlyphs())));

			while (index < runEnd)
			{
				// Items with several glyphs, or whose first glyph id is 0, are drawn one glyph at
				// a time inside a marked element whose ActualText holds the item's code points, so
				// the original text stays recoverable.
				if (line.Items()[index].GetGlyphs().Length > 1 || line.Items()[index].GetGlyphs()[0].GetId() == 0)
				{
					PdfDictionary properties = PdfDictionary.Create();
					PdfString actualText = PdfString.FromText(new string(CharClass2.ToChars(line.Items()[index].GetCodePoints()).ToArray()));
					properties[PdfName.ActualText] = actualText;
					GetChildren().Add(new ElementAdd(GetDocument(), PathPosition.Start, new ElementName(ResourceStringDecoder.GetString(508133306)), ElementContent.Create(properties)));
					position.Translate(line.Items()[index].GetLeadingSpace(), 0d);
					foreach (Glyph glyph in line.Items()[index].GetGlyphs())
					{
						Matrix glyphPosition = position;
						// Each glyph is placed at the pen plus its own x and y offset, while the
						// pen moves only by advances.
						glyphPosition.Translate(glyph.GetXOffset(), glyph.GetYOffset());
						AddText(TextObject.Create(font.Encode(new char[] { (char)glyph.GetId() })), metrics, font, glyphPosition);
						position.Translate(glyph.GetAdvance(), 0d);
					}
					position.Translate(line.Items()[index].GetMetrics().GetTrailingSpace(), 0d);
					index++;
					GetChildren().End(null);
				}
				else
				{
					parts.Clear();
					chars.Clear();
					double width = 0d;
					int runStart = index;
					// Consecutive single-glyph items are merged into one text object; the loop
					// stops at the run end or at the first multi-glyph item.
					for (; index < runEnd && line.Items()[index].GetGlyphs().Length == 1; index++)
					{
						double leadingSpace = line.Items()[index].GetLeadingSpace();
						double previousTrailing;
						if (index <= runStart)
						{
							previousTrailing = 0d;
						}
						else
						{
							previousTrailing = line.Items()[index - 1].GetMetrics().GetTrailingSpace();
						}

						// The spacing between two items is the current leading space plus the
						// previous item's trailing space; the first item has no previous trailing.
						double gap = leadingSpace + previousTrailing;
						if (gap != 0d)
						{
							if (chars.Count > 0)
							{
								parts.Add(font.Encode(chars.ToArray()));
								chars.Clear();
							}

							// Once text has been emitted the gap becomes a kerning number in
							// thousandths of the font size, negative to move right: gap 2 at size
							// 10 gives -200. Before any text, the start position is moved instead
							// and width is untouched.
							if (parts.Count > 0)
							{
								parts.Add(LiteralParser.CreateNumber(-gap / metrics.GetFontSize() * 1000d));
								width += gap;
							}
							else
							{
								position.Translate(gap, 0d);
							}
						}

						// FontSpecial fonts are fed the code points themselves; other fonts get
						// the main glyph id as the character code.
						if (font is FontSpecial)
						{
							chars.AddRange(line.Items()[index].GetCodePoints().Select(codePoint => (char)codePoint));
						}
						else
						{
							chars.Add((char)line.Items()[index].GetMainGlyph().GetId());
						}

						width += line.Items()[index].GetAdvance();
					}

					// Width ends with the last item's trailing space so the pen lands after it.
					width += line.Items()[index - 1].GetMetrics().GetTrailingSpace();
					if (chars.Count > 0)
					{
						parts.Add(font.Encode(chars.ToArray()));
					}

					// Numbers are added only after an encoded string, and the loop always adds at
					// least one character, so parts[0] is always the encoded string.
					AddText(parts.Count > 1 ? TextObject.Create(PdfArray.From<PdfObject>(parts.ToArray())) : TextObject.Create((PdfString)parts[0]), metrics, font, position);
					position.Translate(width, 0d);
				}
			}

			index = runEnd;
		}
	}

	private void RenderRightToLeft(TextLine line, Matrix position, int index, int end)
	{
		List<PdfObject> parts = new List<PdfObject>();
		List<char> chars = new List<char>();
		while (index < end)
		{
			if (line.Items()[index].IsWhitespace())
			{
				index++;
				continue;
			}

			int runEnd = index;
			RunMetrics metrics = line.Items()[index].GetMetrics();
			CacheEntry entry = GetDocument().Metadata().GetFontEntry(metrics.GetFont(), true, true);
			FontFace font = entry.SelectFont(line.Items()[index].GetCodePoints(), line.Items()[index].GetGlyphs());
			do
			{
				runEnd++;
				if (runEnd >= end || line.Items()[runEnd].IsWhitespace() || !metrics.Equals(line.Items()[runEnd].GetMetrics()))
				{
					break;
				}
			}
			while (ReferenceEquals(font, entry.SelectFont(line.Items()[runEnd].GetCodePoints(), line.Items()[runEnd].GetGlyphs())));

			while (index < runEnd)
			{
				if (line.Items()[index].GetGlyphs().Length > 1 || line.Items()[index].GetGlyphs()[0].GetId() == 0)
				{
					PdfDictionary properties = PdfDictionary.Create();
					PdfString actualText = PdfString.FromText(new string(CharClass2.ToChars(line.Items()[index].GetCodePoints()).ToArray()));
					properties[PdfName.ActualText] = actualText;
					GetChildren().Add(new ElementAdd(GetDocument(), PathPosition.Start, new ElementName(ResourceStringDecoder.GetString(508133306)), ElementContent.Create(properties)));
					// Right-to-left mirrors the left-to-right case: the pen moves left, and each
					// glyph's advance is taken off before it is placed, so the glyph sits at its
					// left edge.
					position.Translate(-line.Items()[index].GetLeadingSpace(), 0d);
					foreach (Glyph glyph in line.Items()[index].GetGlyphs())
					{
						Matrix glyphPosition;
						position.Translate(-glyph.GetAdvance(), 0d);
						glyphPosition = position;
						glyphPosition.Translate(glyph.GetXOffset(), glyph.GetYOffset());
						AddText(TextObject.Create(font.Encode(new char[] { (char)glyph.GetId() })), metrics, font, glyphPosition);
					}

					position.Translate(-line.Items()[index].GetMetrics().GetTrailingSpace(), 0d);
					index++;
					GetChildren().End(null);
				}
				else
				{
					while (index < runEnd && line.Items()[index].GetGlyphs().Length == 1)
					{
						parts.Clear();
						chars.Clear();
						double width = 0d;
						// Single-glyph items are further split so that items made only of
						// separators never share a text object with other items.
						bool allSeparators = line.Items()[index].GetCodePoints().All(codePoint => CharClass2.IsSeparator(codePoint));
						int glyphCount = 0;
						int runStart = index;
						while (index < runEnd && line.Items()[index].GetGlyphs().Length == 1 && allSeparators == line.Items()[index].GetCodePoints().All(codePoint => CharClass2.IsSeparator(codePoint)))
						{
							double leadingSpace = line.Items()[index].GetLeadingSpace();
							double previousTrailing;
							if (index <= runStart)
							{
								previousTrailing = 0d;
							}
							else
							{
								previousTrailing = line.Items()[index - 1].GetMetrics().GetTrailingSpace();
							}

							// Unlike left-to-right, every gap is added to width, including the
							// first item's leading space, because the start is found afterwards by
							// moving left by the whole width.
							double gap = leadingSpace + previousTrailing;
							if (gap != 0d)
							{
								if (chars.Count > 0)
								{
									// Strings and numbers are inserted at the front, so the final
									// array reads in visual left-to-right order even though items
									// arrive in logical order.
									parts.Insert(0, font.Encode(chars.ToArray()));
									chars.Clear();
								}

								if (parts.Count > 0)
								{
									parts.Insert(0, LiteralParser.CreateNumber(-gap / metrics.GetFontSize() * 1000d));
								}

								width += gap;
							}

							if (font is FontSpecial)
							{
								glyphCount += line.Items()[index].GetCodePoints().Length;
								foreach (int codePoint in line.Items()[index].GetCodePoints())
								{
									chars.Insert(0, (char)codePoint);
								}
							}
							else
							{
								glyphCount++;
								chars.Insert(0, (char)line.Items()[index].GetMainGlyph().GetId());
							}

							width += line.Items()[index].GetAdvance();
							index++;
						}

						width += line.Items()[index - 1].GetMetrics().GetTrailingSpace();
						if (chars.Count > 0)
						{
							parts.Insert(0, font.Encode(chars.ToArray()));
						}

						// The pen moves left by the full width first, and the text object is drawn
						// from that left edge.
						position.Translate(-width, 0d);
						// A group of more than one glyph is wrapped in a named Begin/End element;
						// a single glyph is not.
						if (glyphCount > 1)
						{
							GetChildren().Begin(new ElementName(ResourceStringDecoder.GetString(508154718)), null);
						}

						AddText(parts.Count > 1 ? TextObject.Create(PdfArray.From<PdfObject>(parts.ToArray())) : TextObject.Create((PdfString)parts[0]), metrics, font, position);
						if (glyphCount > 1)
						{
							GetChildren().End(null);
						}
					}
				}
			}

			index = runEnd;
		}
	}

	private double RenderBidiRun(TextLine line, Matrix position, int level, ref int index)
	{
		int runLevel = line.Items()[index].GetBidiLevel();
		bool rightToLeft = line.Items()[index].IsRightToLeft();
		double total = 0d;
		// On a direction change (level parity differs), the whole nested span is measured first so
		// drawing can start from its far edge.
		if ((level & 1) != (runLevel & 1))
		{
			double trailing = 0d;
			for (int i = index; i < line.Items().Length && line.Items()[i].GetBidiLevel() > level; i++)
			{
				double itemWidth = line.Items()[i].GetAdvance() + line.Items()[i].GetLeadingSpace() + line.Items()[i].GetMetrics().GetTrailingSpace();
				// Trailing holds the width of separator or whitespace items at runLevel that end
				// the span; any other item resets it to 0.
				if (line.Items()[i].GetBidiLevel() == runLevel &&
				    (line.Items()[i].GetCodePoints().All(codePoint => CharClass2.IsSeparator(codePoint)) || line.Items()[i].IsWhitespace()))
				{
					trailing += itemWidth;
				}
				else
				{
					trailing = 0d;
				}

				total += itemWidth;
			}

			if (rightToLeft)
			{
				// A right-to-left span jumps right by its width, less the trailing separators when
				// runLevel is 1: widths 10 then a 5-wide space give a jump of 10. A left-to-right
				// span inside jumps left by its width.
				position.Translate(runLevel == 1 ? total - trailing : total, 0d);
			}
			else
			{
				position.Translate(-total, 0d);
			}

			total = 0d;
		}

		while (index < line.Items().Length)
		{
			double width = 0d;
			int start = index;
			int stop = start;
			// A stretch is the longest sequence with the same direction as the first item and a
			// level at least the caller's level.
			for (; stop < line.Items().Length && line.Items()[stop].IsRightToLeft() == rightToLeft && line.Items()[stop].GetBidiLevel() >= level; stop++)
			{
				width += line.Items()[stop].GetAdvance() + line.Items()[stop].GetLeadingSpace() + line.Items()[stop].GetMetrics().GetTrailingSpace();
			}

			if (stop > start)
			{
				if (rightToLeft)
				{
					RenderRightToLeft(line, position, start, stop);
				}
				else
				{
					RenderLeftToRight(line, position, start, stop);
				}

				index = stop;
			}
			else
			{
				// A non-matching item at or below runLevel belongs to an outer level, so control
				// returns to the caller; a higher one starts a nested call, which always consumes
				// at least its first item.
				if (line.Items()[index].GetBidiLevel() <= runLevel)
				{
					break;
				}

				width = RenderBidiRun(line, position, runLevel, ref index);
			}

			// Position moves by the stretch width in the stretch's direction, and total sums
			// widths for the caller.
			position.Translate(rightToLeft ? -width : width, 0d);
			total += width;
		}

		return total;
	}

	private void RenderTextLine(TextLine line, Matrix position)
	{
		// Lines are offset horizontally by their own position and moved down by Scale before any
		// run is drawn.
		position.Translate(line.Position(), -line.Scale());
		int index = 0;
		while (index < line.Items().Length)
		{
			// Each level-0 call returns the width it drew, and the pen moves by it before the next
			// call.
			position.Translate(RenderBidiRun(line, position, 0, ref index), 0d);
		}
	}

	private void RenderTextLines(TextLine[] lines, Matrix position)
	{
		// The pen starts above by the sum of all Limits and moves down by each line's Limit after
		// it is drawn: Limits 12 and 14 start at +26, then +14, then 0.
		position.Translate(0d, lines.Sum(line => line.Limit()));
		foreach (TextLine line in lines)
		{
			RenderTextLine(line, position);
			position.Translate(0d, -line.Limit());
		}
	}

	public void RenderPath(TextShaper shaper, Mode position)
	{
		RenderPathWithMatrix(shaper, new Matrix(1d, 0d, 0d, 1d, position.GetX(), position.GetY()));
	}

	public void RenderPathWithMatrix(TextShaper shaper, Matrix transform)
	{
		if (shaper == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508154674));
		}

		TextLine[] lines = shaper.ShapeGlyphs();
		// Any scale, rotation or skew goes into a new child group that holds the transform, and
		// its text is drawn at identity; a pure translation is applied straight to the pen, with
		// no extra group.
		if (transform.M11() != 1d || transform.M12() != 0d || transform.M21() != 0d || transform.M22() != 1d)
		{
			LayoutNode2 group = GetChildren().BeginGroup(null);
			group.SetTransform(transform);
			group.RenderTextLines(lines, Matrix.Identity());
			return;
		}

		RenderTextLines(lines, transform);
	}

	public void RenderLine(TextLine line, Mode position)
	{
		if (line == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508154685));
		}

		// Adding line.Limit() to y gives the same lift RenderTextLines applies to a one-line
		// array.
		RenderTextLine(line, new Matrix(1d, 0d, 0d, 1d, position.GetX(), line.Limit() + position.GetY()));
	}

	public void RenderBox(Shape shape, Mode position)
	{
		if (shape == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508154632));
		}

		// The shape is scaled by its own size and moved to position; RenderBoxScaled uses the
		// given size instead and has no null check.
		AppendBox(shape, new Matrix(shape.GetSize().GetWidth(), 0d, 0d, shape.GetSize().GetHeight(), position.GetX(), position.GetY()));
	}

	public void RenderBoxScaled(Shape shape, Mode position, Dimensions size)
	{
		AppendBox(shape, new Matrix(size.GetWidth(), 0d, 0d, size.GetHeight(), position.GetX(), position.GetY()));
	}

	public void AppendBox(Shape shape, Matrix transform)
	{
		ShapeNode node = new ShapeNode(GetDocument(), false, null);
		node.SetShape(shape);
		node.SetTransform(transform);
		// Each box goes into a freshly begun group of its own.
		GetChildren().BeginGroup(null).GetChildren().Add(node);
	}

	public TextRange Build(LayoutOptions options)
	{
		if (options == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508154643));
		}

		LayoutNode root;
		LayoutContext context;
		using (DisposableScope scope = new DisposableScope())
		{
			// The context and all three orientation builds live inside the scope, and the
			// TextRange is created before the scope is disposed.
			context = LayoutContext.Create(this, options.GetTolerance(), GetTransform(), true, false, false, true, scope, (Func<FontFace, FontFile2>)null);
			root = new LayoutNode();
			PlacedRect horizontal, rotated90, rotated270;
			// Vertical and other directions call the same builders for horizontal, 90 and 270
			// degree content but pass different numbers and flags.
			if (options.GetDirection() == Direction.Vertical)
			{
				horizontal = RectBuilder.Build(context.GetHorizontal(), 0d, 6d, false, false, true, 0, root, options.GetThreshold());
				rotated90 = RectBuilder.Build(context.GetRotated90(), 0d, 6d, false, false, true, 90, root, options.GetThreshold());
				rotated270 = RectBuilder.Build(context.GetRotated270(), 0d, 6d, false, false, true, 270, root, options.GetThreshold());
			}
			else
			{
				horizontal = RectBuilder.Build(context.GetHorizontal(), 0d, 7d, true, true, false, 0, root, options.GetThreshold());
				rotated90 = RectBuilder.Build(context.GetRotated90(), 0d, 6d, true, true, false, 90, root, options.GetThreshold());
				rotated270 = RectBuilder.Build(context.GetRotated270(), 0d, 6d, true, true, false, 270, root, options.GetThreshold());
			}

			// Content not taken by the three orientation builds is added to the same root.
			RectBuilder.Build(context.GetRemaining(), root);
			return TextRange.CreateFromBlocks(this, options, root, new PlacedRect[] { horizontal, rotated90, rotated270 });
		}
	}
}
