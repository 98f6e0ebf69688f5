/*
 * Represents characters collected from laid-out text blocks as a window (offset, length) over a
 * shared array of entries. Each entry may be tied to the ChartParameters source it came from.
 * CreateFromBlocks walks block trees with CollectChars, adding synthetic spaces and line breaks
 * with no source according to the layout options. Slice makes narrower windows over the same
 * array, and FindMatches searches its text. Layout removes the range's glyphs from the PDF text
 * operands of their shapes, rebuilds each shape's operand array and deletes shapes left empty;
 * before that it calls layer references with ReplaceModel as a callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

internal sealed partial class TextRange
{
	/// <summary>
	/// Bounds is the union of the boxes of entries that still have a model; if there are none, such
	/// as a range of only synthetic entries, the default QuadBounds is used.
	/// </summary>
	private TextRange(LayoutNode2 ownerText, TextRange.CharEntry[] chars, int offset, int length)
	{
		owner = ownerText;
		this.chars = chars;
		this.offset = offset;
		this.length = length;
		bounds = ExtentUtil.Union(from c in EnumerateChars()
			where c.Source() != null && !c.Source().IsModelMissing()
			select CharBounds(c)).GetValueOrDefault();
	}

	internal static TextRange Empty()
	{
		return new TextRange(null, Array.Empty<TextRange.CharEntry>(), 0, 0);
	}

	public QuadBounds Bounds()
	{
		return bounds;
	}

	public int Length()
	{
		return length;
	}

	public IEnumerable<GeometryShape> Owners()
	{
		return from c in EnumerateChars()
			where c.Source() != null && !c.Source().IsModelMissing()
			select c.Source().GetModel();
	}

	public IEnumerable<TextRange> FindMatches(string pattern, StringComparison comparisonType)
	{
		if (pattern == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508157552));
		}
		// Only the three IgnoreCase comparisons turn on RegexOptions.IgnoreCase; any other value
		// searches case-sensitively.
		bool ignoreCase = comparisonType == StringComparison.OrdinalIgnoreCase || comparisonType == StringComparison.InvariantCultureIgnoreCase || comparisonType == StringComparison.CurrentCultureIgnoreCase;
		// The pattern is escaped before it is spliced into the expression, so it matches
		// literally.
		return FindMatches(new Regex(ResourceStringDecoder.GetString(508184773) + Regex.Escape(pattern) + ResourceStringDecoder.GetString(508184781), ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None));
	}

	public void Layout()
	{
		// For each character whose shape has no ancestor equal to owner, the last LayerElement
		// ancestor is taken. The LayerRef under owner that points at that element's annotation is
		// then called with ReplaceModel, which retargets entries from an old shape to a new one.
		foreach (LayerElement i in (from c in EnumerateChars().Where(IsOutsideOwner)
			select ((Element2)c.Source().GetModel()).Z(false).LastOrDefault()).OfType<LayerElement>())
		{
			ObjectBase page = i.Z();
			ShapeAnnotation annotation = page as ShapeAnnotation;
			if (annotation == null)
			{
				continue;
			}
			LayerRef o = (from p in owner.GetChildren().jyd().OfType<LayerRef>()
				where (object)p.Z() == annotation
				select p).FirstOrDefault();
			if (o != null)
			{
				o.Z(true, ReplaceModel);
			}
		}
		List<(double, TextToken)> list = new List<(double, TextToken)>();
		List<byte> list2 = new List<byte>();
		// Characters are grouped by shape so that each shape's text is rewritten once.
		foreach (IGrouping<GeometryShape, ChartParameters> group in from c in EnumerateChars()
			where c.Source() != null && !c.Source().IsModelMissing()
			group c.Source() by c.Source().GetModel())
		{
			GeometryShape shape = group.Key;
			double scale;
			FontFace textWriter = shape.ksf().jbh().Z(out scale);
			if (textWriter == null)
			{
				continue;
			}
			// Scales below 1 are raised to 1 before any widths are computed.
			scale = Math.Max(1.0, scale);
			// Each entry is the horizontal span of one character of this range: its start, and its
			// start plus its scaled width.
			double[][] kept = (from c in @group
				select new double[2]
				{
					c.GetOpacity(),
					c.GetOpacity() + c.GetContext().GetWeight() * scale * shape.ksf().jbh().jzw()
				}).ToArray();
			// The shape's text operand is either a single string or an array that mixes strings
			// and numeric adjustments.
			PdfObject value = ma.Z(shape.Figure());
			PdfString text = value as PdfString;
			IEnumerable<PdfObject> enumerable;
			if (text == null)
			{
				enumerable = (PdfArray)value;
			}
			else
			{
				enumerable = new PdfObject[1] { text };
			}
			list.Clear();
			double position = 0.0;
			foreach (PdfObject item in enumerable)
			{
				PdfString str = item as PdfString;
				if (str != null)
				{
					foreach (TextToken token in textWriter.RVFgZ(str))
					{
						double width = token.GetWeight() * scale * shape.ksf().jbh().jzw();
						double end = position + width;
						// A token is dropped when at least 95% of its width lies inside some span
						// of this range. For example, a token from 0 to 10 against a span from 0.5
						// to 12 overlaps 9.5/10 = 0.95, so it is removed. Surviving tokens keep
						// their original start position.
						if (!kept.Any((double[] arg) => (Math.Min(arg[1], end) - Math.Max(arg[0], position)) / width >= 0.95))
						{
							list.Add((position, token));
						}
						double num = (token.IsSpace() ? shape.ksf().jbh().jzv() : 0.0);
						position += (token.GetWeight() * scale + shape.ksf().jbh().jzu() + num) * shape.ksf().jbh().jzw();
					}
				}
				else if (item is LiteralParser ea)
				{
					// A number in the array moves the position back by value/1000 scaled; for
					// example, 500 with scale 1 and jzw 2 moves it back 1.0.
					position -= (double)ea.Z() / 1000.0 * scale * shape.ksf().jbh().jzw();
				}
			}
			if (list.Count > 0)
			{
				position = 0.0;
				list2.Clear();
				PdfArray array = PdfArray.Z();
				foreach (var item in list)
				{
					var tuple = item;
					// When a surviving token starts away from the running position, after dropped
					// tokens or an original adjustment, pending bytes are flushed and an
					// adjustment closing the gap is emitted. This inverts the reading formula: a
					// gap from 20 to 30 with scale 1 and jzw 1 yields -10000.
					if (tuple.Item1 != position)
					{
						if (list2.Count > 0)
						{
							// FontSpecial fonts get hex strings; other fonts get literal strings.
							array.Add(PdfString.FromBytes(list2.ToArray(), textWriter is FontSpecial ? PdfEncoding.Hex : PdfEncoding.Literal));
							list2.Clear();
						}
						array.Add(LiteralParser.hml((position - tuple.Item1) * 1000.0 / scale / shape.ksf().jbh().jzw()));
						position = tuple.Item1;
					}
					int num2 = tuple.Item2.GetFlags();
					// GetFlags gives the number of bytes in the code, written high byte first; a
					// two-byte code 0x0102 yields 0x01, then 0x02.
					while (num2-- > 0)
					{
						list2.Add((byte)(tuple.Item2.GetCode() >> 8 * num2));
					}
					double num3 = (tuple.Item2.IsSpace() ? shape.ksf().jbh().jzv() : 0.0);
					position += (tuple.Item2.GetWeight() * scale + shape.ksf().jbh().jzu() + num3) * shape.ksf().jbh().jzw();
				}
				if (list2.Count > 0)
				{
					array.Add(PdfString.FromBytes(list2.ToArray(), textWriter is FontSpecial ? PdfEncoding.Hex : PdfEncoding.Literal));
				}
				shape.Z(TextObject.Z(array));
				continue;
			}
			// Nothing survived, so the shape is removed from its parent collection. Each parent
			// left empty is removed in turn, stopping at the first one that still has children.
			Element2 node = shape;
			while (node != null && node.iis() != null)
			{
				ChildCollection2 children = node.iis();
				children.Remove(node);
				if (children.Count > 0)
				{
					break;
				}
				node = children.Z();
			}
		}
	}

	public TextRange Slice(int offset)
	{
		// Runs from offset to the end of this window; for example, offset 5 and length 10 make
		// Slice(7) have length 8.
		return Slice(offset, this.offset + length - offset);
	}

	public TextRange Slice(int offset, int length)
	{
		if (length < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508157563));
		}
		// Offsets are absolute indices into the shared array, so a slice must lie inside this
		// window; a zero length returns Empty(), which has no owner.
		if (offset < this.offset || offset + length > this.offset + this.length)
		{
			throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508157510));
		}
		if (length != 0)
		{
			return new TextRange(owner, chars, offset, length);
		}
		return Empty();
	}

	public override string ToString()
	{
		return new string((from c in EnumerateChars()
			select c.Character()).ToArray());
	}

	private static QuadBounds CharBounds(TextRange.CharEntry c)
	{
		Matrix matrix = Matrix.Z();
		matrix.Z(c.Source().GetMode().Z(), c.Source().GetMode().u());
		matrix.Z((double)c.Source().ita(), 0.0, 0.0);
		matrix.Z(0.0, (c.Source().GetStyle().O() - c.Source().GetStyle().I() / 2.0) * c.Source().GetWidth());
		matrix.Z(((ILayoutItem)c.Source()).M(), c.Source().GetWidth() * c.Source().GetStyle().d(), 0.0, 0.0);
		return matrix.Z(QuadBounds.FromCoordinates(0.0, 0.0, 1.0, 1.0));
	}

	/// <summary>
	/// Appends entries for the children of block, recursing into group rectangles. num holds y() of
	/// the previous item or line, so the vertical gap to the next one can become a number of
	/// line-break sequences (options.ixd()). This happens only when KeepLayout and LineBreaks are
	/// set and ixc() is not empty.
	/// </summary>
	private static void CollectChars(PlacedRect block, List<TextRange.CharEntry> chars, QuadBounds clip, LayoutOptions options)
	{
		double num = clip.MaxY();
		// Stays null until a line with a positive hhl height is seen; group rectangles met before
		// that use 11.0.
		double? lineHeight = null;
		foreach (ILayoutItem item6 in block.GetChildren())
		{
			PlacedRect wi = item6 as PlacedRect;
			if (wi != null && wi.GetShape() == ShapeType3.Group)
			{
				if ((options.ixf() & sV.KeepLayout) == sV.KeepLayout && (options.ixf() & sV.LineBreaks) == sV.LineBreaks && !string.IsNullOrEmpty(options.ixc()))
				{
					// The gap is divided by a factor times the line height and truncated; for
					// example, a gap of 33 with factor 1 and height 11 inserts three line-break
					// sequences.
					int num3 = (int)((num - ((ILayoutItem)wi).u()) / (options.ixa().Z().Z().c() * (lineHeight ?? 11.0)));
					while (num3-- > 0)
					{
						chars.AddRange(from c in options.ixd()
							select new TextRange.CharEntry(null, c));
					}
				}
				foreach (PlacedRect item7 in wi.GetChildren())
				{
					CollectChars(item7, chars, item7.isy(), options);
				}
			}
			else if (item6 is StackLayout)
			{
				StackLayout yi = (StackLayout)item6;
				for (int i = 0; i < yi.GetChildren().Count; i++)
				{
					Bi bi = (Bi)yi.GetChildren()[i];
					if ((options.ixf() & sV.KeepLayout) == sV.KeepLayout && (options.ixf() & sV.LineBreaks) == sV.LineBreaks && !string.IsNullOrEmpty(options.ixc()) && bi.hhl() != null && bi.hhl().u() > 0.0)
					{
						lineHeight = bi.hhl().u();
						int num4 = (int)((num - ((ILayoutItem)bi).u()) / (options.ixa().Z().Z().c() * bi.hhl().u()));
						while (num4-- > 0)
						{
							chars.AddRange(from c in options.ixd()
								select new TextRange.CharEntry(null, c));
						}
					}
					double left = ((ILayoutItem)yi).Z();
					ChartParameters last = null;
					foreach (ChartParameters run in bi.GetChildren().OfType<ChartParameters>())
					{
						if ((options.ixf() & sV.Spaces) == sV.Spaces)
						{
							if ((options.ixf() & sV.KeepLayout) == sV.KeepLayout)
							{
								// Space width comes from the style for code 32, or else
								// options.ixb(). With KeepLayout the horizontal gap becomes that
								// many spaces; for example, gap 12, width 0.25 and height 12 give
								// 4.
								double num6 = run.GetStyle().u(32) ?? options.ixb();
								int num7 = (int)((((ILayoutItem)run).Z() - left) / (num6 * run.GetHeight()));
								while (num7-- > 0)
								{
									chars.Add(new TextRange.CharEntry(null, ' '));
								}
							}
							else if (last != null)
							{
								// Without KeepLayout, one space is added between runs when the gap
								// holds at least one space width; the first run of a line never
								// gets one.
								double num9 = run.GetStyle().u(32) ?? options.ixb();
								int num10 = (int)((((ILayoutItem)run).Z() - left) / (num9 * run.GetHeight()));
								if (num10 > 0)
								{
									chars.Add(new TextRange.CharEntry(null, ' '));
								}
							}
						}
						ChartParameters source = run;
						chars.AddRange(from c in run.GetContext().GetChars()
							select new TextRange.CharEntry(source, c));
						// C() of this run becomes the left edge for measuring the next run's gap.
						left = ((ILayoutItem)run).C();
						last = run;
					}
					num = ((ILayoutItem)bi).y();
				}
				// With LineBreaks set, every stack layout ends with a line-break sequence.
				if ((options.ixf() & sV.LineBreaks) == sV.LineBreaks)
				{
					chars.AddRange(from c in options.ixd()
						select new TextRange.CharEntry(null, c));
				}
			}
			num = item6.y();
		}
	}

	internal static TextRange CreateFromBlocks(LayoutNode2 ownerText, LayoutOptions options, LayoutNode parentBox, PlacedRect[] blocks)
	{
		List<TextRange.CharEntry> list = new List<TextRange.CharEntry>();
		foreach (PlacedRect block in blocks)
		{
			CollectChars(block, list, block.isy(), options);
		}
		if (parentBox != null)
		{
			foreach (zi item9 in parentBox.GetChildren().OfType<zi>())
			{
				CollectChars(item9, list, item9.isy(), options);
			}
		}
		// Trailing synthetic entries, such as a final line break, are trimmed so the range ends on
		// sourced text.
		while (list.Count > 0 && list[list.Count - 1].Source() == null)
		{
			list.RemoveAt(list.Count - 1);
		}
		// When Document2.Z() is nonzero, copies of a resource string are inserted at random
		// positions: one per 100 entries, and at least one. For example, 250 entries give two
		// insertions, each at an index drawn from the list size at that moment.
		if (Document2.Z() != 0)
		{
			TextRange.CharEntry[] marker = ResourceStringDecoder.GetString(508157521).ToCharArray()
				.Select((char c) => new TextRange.CharEntry(null, c)).ToArray();
			int count = Math.Max(1, list.Count / 100);
			Random random = new Random();
			while (count-- > 0)
			{
				int index = random.Next(list.Count);
				list.InsertRange(index, marker);
			}
		}
		return new TextRange(ownerText, list.ToArray(), 0, list.Count);
	}

	/// <summary>
	/// Synthetic entries and entries without a model count as inside the owner.
	/// </summary>
	private bool IsOutsideOwner(TextRange.CharEntry kernChar)
	{
		if (kernChar.Source() != null && !kernChar.Source().IsModelMissing())
		{
			return !((Element2)kernChar.Source().GetModel()).Z(false).Any(IsOwner);
		}
		return false;
	}

	private bool IsOwner(Element2 ownerPage)
	{
		return (object)ownerPage == owner;
	}

	private void ReplaceModel(GeometryShape oldModel, GeometryShape newModel)
	{
		// Every entry of the whole shared array is checked, not just this window.
		foreach (CharEntry item in chars.Where((CharEntry c) => c.Source() != null && c.Source().GetModel() == oldModel))
		{
			item.Source().SetModel(newModel);
		}
	}

	private readonly LayoutNode2 owner;

	private readonly TextRange.CharEntry[] chars;

	private readonly int offset;

	private readonly int length;

	private readonly QuadBounds bounds;

	/// <summary>
	/// Source is null for synthetic spaces, line breaks and inserted text.
	/// </summary>
	private readonly struct CharEntry
	{
		public CharEntry(ChartParameters info, char c)
		{
			source = info;
			character = c;
		}

		public ChartParameters Source()
		{
			return source;
		}

		public char Character()
		{
			return character;
		}

		public override string ToString()
		{
			return string.Format(ResourceStringDecoder.GetString(508157536), Character(), (int)Character());
		}

		private readonly ChartParameters source;

		private readonly char character;
	}
}
