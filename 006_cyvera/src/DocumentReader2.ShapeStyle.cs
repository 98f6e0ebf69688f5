/*
 * Reads shape styling from XML elements into a part's properties and a resource item's placement,
 * and evaluates shape formula lists. ApplyBorderStyle and ApplyShapeStyle both read the same style
 * attribute: a semicolon list of key:value pairs where a later pair overrides an earlier one.
 * ApplyPadding fills four padding values from a comma or space list and starts from fixed
 * defaults. ParseFormulaValues runs formulas in document order through EvaluateOperand; each
 * result is appended to a list, so a later formula can refer back to an earlier result by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

internal sealed partial class DocumentReader2 : IStreamReader {
	/// <summary>
	/// The border style is written whenever the attribute is non-empty and falls back to None when
	/// no pair matches. The border kind is only written when the first recognised key matched its
	/// expected value. If so, the second key picks the wrapped kind, which is the default when that
	/// key is absent.
	/// </summary>
	private void ApplyBorderStyle(PartProperties properties, XElement element) {
		string text = XmlValueReader.GetAttribute<string>(element, ResourceStringDecoder.GetString(508172772));
		if (string.IsNullOrEmpty(text)) {
			return;
		}
		BorderStyle2 borderStyle = BorderStyle2.None;
		bool flag = false;
		bool flag2 = true;
		// Entries without a colon, or with an empty side, give fewer than two parts and are
		// skipped. Text after a second colon is dropped, because only the second part is read.
		string[] array = text.Split(new char[1] { ';' }, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text2 in array) {
			string[] array2 = text2.Split(new char[1] { ':' }, StringSplitOptions.RemoveEmptyEntries);
			if (array2.Length < 2) {
				continue;
			}
			string key = array2[0];
			if (key == ResourceStringDecoder.GetString(508095282))
			{
				flag = (array2[1] == ResourceStringDecoder.GetString(508190653));
			}
			else if (key == ResourceStringDecoder.GetString(508095236))
			{
				flag2 = (array2[1] == ResourceStringDecoder.GetString(508095446));
			}
			else if (key == ResourceStringDecoder.GetString(508095262))
			{
				// A prefix match is enough here. If both of these keys match, whichever comes
				// later in the list wins.
				if (array2[1].StartsWith(ResourceStringDecoder.GetString(508277652)))
				{
					borderStyle = BorderStyle2.Vertical;
				}
			}
			else if (key == ResourceStringDecoder.GetString(508095482))
			{
				if (array2[1].StartsWith(ResourceStringDecoder.GetString(508277652)))
				{
					borderStyle = BorderStyle2.Rotated;
				}
			}
		}
		properties.SetBorderStyle(borderStyle);
		if (flag)
		{
			if (flag2)
			{
				properties.SetBorderKind(BorderKind.AutoFitWrapped);
			}
			else
			{
				properties.SetBorderKind(BorderKind.AutoFit);
			}
		}
	}

	private void ApplyPadding(PartProperties properties, XElement element)
	{
		// The inch defaults are written first, so the reads below fall back to them for any slot
		// the attribute leaves out or leaves blank.
		properties.SetPadding(new Margins(0.1, 0.05, 0.1, 0.05, LengthUnit.Inch));
		string text = XmlValueReader.GetAttribute<string>(element, ResourceStringDecoder.GetString(508189472));
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		// The list is split without removing empty entries, so every separator still counts as a
		// slot. For "1,,3" the second slot is empty, keeps its default top value and does not
		// shift the 3 into it.
		string[] array = text.Split(new char[2] { ',', ' ' });
		Margins margins = properties.GetPadding();
		double num = margins.GetLeft();
		margins = properties.GetPadding();
		double num2 = margins.GetTop();
		margins = properties.GetPadding();
		double num3 = margins.GetRight();
		margins = properties.GetPadding();
		double num4 = margins.GetBottom();
		if (array.Length >= 1 && !string.IsNullOrWhiteSpace(array[0]))
		{
			num = XmlValueReader.ParseDouble(array[0]);
		}
		if (array.Length >= 2 && !string.IsNullOrWhiteSpace(array[1]))
		{
			num2 = XmlValueReader.ParseDouble(array[1]);
		}
		if (array.Length >= 3 && !string.IsNullOrWhiteSpace(array[2]))
		{
			num3 = XmlValueReader.ParseDouble(array[2]);
		}
		if (array.Length >= 4 && !string.IsNullOrWhiteSpace(array[3]))
		{
			num4 = XmlValueReader.ParseDouble(array[3]);
		}
		// The four values are stored in left, top, right, bottom order, matching the slots in the
		// attribute.
		properties.SetPadding(new Margins(num, num2, num3, num4));
	}

	/// <summary>
	/// Rotation and layer kind are written to the item while the pairs are parsed. All other values
	/// are only collected in the loop and applied after it: as a placement that depends on origin
	/// and on flag, and, for IColorSpace items, as anti-alias and alignment on the part properties.
	/// </summary>
	private void ApplyShapeStyle(IResourceItem item, XElement element, Point2D? origin)
	{
		string text = XmlValueReader.GetAttribute<string>(element, ResourceStringDecoder.GetString(508172772));
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		double num = 0.0;
		double num2 = 0.0;
		double num3 = 0.0;
		double num4 = 0.0;
		// A missing or unparsable depth value stays 0, so the shape is placed in front of text at
		// depth 0.
		int maxValue = 0;
		// Stays true unless the first key carries one of its two listed values, and true selects
		// the simpler blank placement below.
		bool flag = true;
		bool? antiAlias = null;
		Alignment4? alignment = null;
		FillKind fillKind = FillKind.None;
		DataSource2 dataSource = DataSource2.Text;
		CapKind capKind = CapKind.None;
		ArrowKind2 arrowKind = ArrowKind2.Paragraph;
		double? fillOpacity = null;
		double? strokeOpacity = null;
		double? fontSize = null;
		double? strokeWidth = null;
		string[] array = text.Split(new char[1] { ';' }, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text2 in array)
		{
			string[] array2 = text2.Split(new char[1] { ':' }, StringSplitOptions.RemoveEmptyEntries);
			if (array2.Length < 2)
			{
				continue;
			}
			string key = array2[0];
			string value = array2[1];
			if (key == ResourceStringDecoder.GetString(508190755))
			{
				if (value == ResourceStringDecoder.GetString(508183975) || value == ResourceStringDecoder.GetString(508184024))
				{
					flag = false;
				}
			}
			else if (key == ResourceStringDecoder.GetString(508095402))
			{
				// The angle is rounded to a whole number before it is stored, for example 12.6
				// becomes 13.
				item.SetRotation(Math.Round(XmlValueReader.ParseDouble(value)));
			}
			else if (key == ResourceStringDecoder.GetString(508188676) || key == ResourceStringDecoder.GetString(508198380))
			{
				// Either of two keys fills this value, and so does the next group. When both keys
				// of a group appear, the later one wins.
				num = XmlValueReader.ParseDouble(value);
			}
			else if (key == ResourceStringDecoder.GetString(508188629) || key == ResourceStringDecoder.GetString(508198353))
			{
				num2 = XmlValueReader.ParseDouble(value);
			}
			else if (key == ResourceStringDecoder.GetString(508185329))
			{
				num3 = XmlValueReader.ParseDouble(value);
			}
			else if (key == ResourceStringDecoder.GetString(508185341))
			{
				num4 = XmlValueReader.ParseDouble(value);
			}
			else if (key == ResourceStringDecoder.GetString(508095364))
			{
				if (value == ResourceStringDecoder.GetString(508189127))
				{
					antiAlias = false;
				}
			}
			else if (key == ResourceStringDecoder.GetString(508095385))
			{
				fillOpacity = XmlValueReader.ParseDouble(value);
			}
			else if (key == ResourceStringDecoder.GetString(508095094))
			{
				strokeOpacity = XmlValueReader.ParseDouble(value);
			}
			else if (key == ResourceStringDecoder.GetString(508095022))
			{
				fontSize = XmlValueReader.ParseDouble(value);
			}
			else if (key == ResourceStringDecoder.GetString(508095210))
			{
				strokeWidth = XmlValueReader.ParseDouble(value);
			}
			else if (key == ResourceStringDecoder.GetString(508094988))
			{
				// Only the last pair for this key counts, and a value that is not recognised
				// resets the fill kind to None.
				if (value == ResourceStringDecoder.GetString(508188676))
				{
					fillKind = FillKind.Left;
				}
				else if (value == ResourceStringDecoder.GetString(508188687))
				{
					fillKind = FillKind.Right;
				}
				else if (value == ResourceStringDecoder.GetString(508184326))
				{
					fillKind = FillKind.Center;
				}
				else
				{
					fillKind = FillKind.None;
				}
			}
			else if (key == ResourceStringDecoder.GetString(508095058))
			{
				if (value == ResourceStringDecoder.GetString(508188676))
				{
					capKind = CapKind.Top;
				}
				else if (value == ResourceStringDecoder.GetString(508184326))
				{
					capKind = CapKind.Center;
				}
				else if (value == ResourceStringDecoder.GetString(508184274))
				{
					capKind = CapKind.Bottom;
				}
				else if (value == ResourceStringDecoder.GetString(508183531))
				{
					capKind = CapKind.Inside;
				}
				else if (value == ResourceStringDecoder.GetString(508183326))
				{
					capKind = CapKind.Outside;
				}
				else
				{
					capKind = CapKind.None;
				}
			}
			else if (key == ResourceStringDecoder.GetString(508095177))
			{
				// Unlike the fill and cap keys, a value that is not recognised here keeps the
				// value set earlier, Text by default.
				if (value == ResourceStringDecoder.GetString(508092775))
				{
					dataSource = DataSource2.Character;
				}
				else if (value == ResourceStringDecoder.GetString(508198155))
				{
					dataSource = DataSource2.Margin;
				}
				else if (value == ResourceStringDecoder.GetString(508073321))
				{
					dataSource = DataSource2.LeftMargin;
				}
				else if (value == ResourceStringDecoder.GetString(508073280))
				{
					dataSource = DataSource2.RightMargin;
				}
				else if (value == ResourceStringDecoder.GetString(508073304))
				{
					dataSource = DataSource2.InsideMargin;
				}
				else if (value == ResourceStringDecoder.GetString(508073264))
				{
					dataSource = DataSource2.OutsideMargin;
				}
				else if (value == ResourceStringDecoder.GetString(508182959) || value == ResourceStringDecoder.GetString(508188843))
				{
					dataSource = DataSource2.Text;
				}
				else if (value == ResourceStringDecoder.GetString(508188884))
				{
					dataSource = DataSource2.Page;
				}
			}
			else if (key == ResourceStringDecoder.GetString(508095152))
			{
				if (value == ResourceStringDecoder.GetString(508198155))
				{
					arrowKind = ArrowKind2.Margin;
				}
				else if (value == ResourceStringDecoder.GetString(508189272))
				{
					arrowKind = ArrowKind2.Line;
				}
				else if (value == ResourceStringDecoder.GetString(508073304))
				{
					arrowKind = ArrowKind2.InsideMargin;
				}
				else if (value == ResourceStringDecoder.GetString(508073264))
				{
					arrowKind = ArrowKind2.OutsideMargin;
				}
				else if (value == ResourceStringDecoder.GetString(508073235))
				{
					arrowKind = ArrowKind2.TopMargin;
				}
				else if (value == ResourceStringDecoder.GetString(508073449))
				{
					arrowKind = ArrowKind2.BottomMargin;
				}
				else if (value == ResourceStringDecoder.GetString(508073224))
				{
					arrowKind = ArrowKind2.Paragraph;
				}
				else if (value == ResourceStringDecoder.GetString(508188884))
				{
					arrowKind = ArrowKind2.Page;
				}
			}
			else if (key == ResourceStringDecoder.GetString(508198413))
			{
				// A failed parse leaves maxValue at 0, because TryParse writes 0 to its out value
				// on failure.
				int.TryParse(value, out maxValue);
			}
			else if (key == ResourceStringDecoder.GetString(508095417))
			{
				if (value == ResourceStringDecoder.GetString(508256986))
				{
					item.SetLayerKind(LayerKind.Vertical);
				}
				else if (value == ResourceStringDecoder.GetString(508091407))
				{
					item.SetLayerKind(LayerKind.Horizontal);
				}
				else if (value == ResourceStringDecoder.GetString(508073410) || value == ResourceStringDecoder.GetString(508073419))
				{
					item.SetLayerKind(LayerKind.Both);
				}
			}
			else if (key == ResourceStringDecoder.GetString(508095125))
			{
				if (value == ResourceStringDecoder.GetString(508184261))
				{
					alignment = Alignment4.Middle;
				}
				else if (value == ResourceStringDecoder.GetString(508184274))
				{
					alignment = Alignment4.Bottom;
				}
			}
		}
		if (!origin.HasValue)
		{
			if (flag)
			{
				// In this case only the two size values are used. The position values, fill, cap,
				// depth and margins parsed above are ignored.
				item.SetPlacement(new ShapeBlankElement(new ColorRange(num3, num4)));
			}
			else
			{
				// A numeric position in points is used unless a named fill or cap kind was given,
				// in which case the kind replaces the number.
				Measurement doc = fillKind == FillKind.None ? new Measurement(num, LengthUnit.Point, dataSource) : new Measurement(fillKind, dataSource);
				EndPoint endPoint = capKind == CapKind.None ? new EndPoint(num2, LengthUnit.Point, arrowKind) : new EndPoint(capKind, arrowKind);
				RenderState renderState = new RenderState(doc, endPoint, new ColorRange(num3, num4));
				item.SetPlacement(renderState);
				// Any negative depth puts the shape behind text and resets the depth to 0. Zero
				// and positive values place it in front with that depth.
				if (maxValue < 0)
				{
					renderState.SetTarget(PathOp.BehindText);
					renderState.SetDepth(0);
				}
				else
				{
					renderState.SetTarget(PathOp.InFrontOfText);
					renderState.SetDepth(maxValue);
				}
				// Each of these four values becomes one side of layout B, in left, top, right,
				// bottom order. A negative or zero value is clamped to 0, and a missing value
				// keeps the side RenderState already holds. For example, -3 gives 0 and an absent
				// value gives the current left side.
				double num5 = fillOpacity.HasValue ? ((!(fillOpacity.Value > 0.0)) ? 0.0 : fillOpacity.Value) : renderState.GetLayoutB().GetLeft();
				double num6 = strokeOpacity.HasValue ? ((!(strokeOpacity.Value > 0.0)) ? 0.0 : strokeOpacity.Value) : renderState.GetLayoutB().GetTop();
				double num7 = fontSize.HasValue ? ((!(fontSize.Value > 0.0)) ? 0.0 : fontSize.Value) : renderState.GetLayoutB().GetRight();
				double num8 = strokeWidth.HasValue ? ((!(strokeWidth.Value > 0.0)) ? 0.0 : strokeWidth.Value) : renderState.GetLayoutB().GetBottom();
				renderState.SetLayoutB(new Margins(num5, num6, num7, num8));
			}
		}
		else
		{
			// With an origin, the position is stored relative to it: a value of 100 with an origin
			// X of 40 gives an offset of 60.
			item.SetPlacement(new ShapeOffsetElement(new Point2D(num - origin.Value.GetX(), num2 - origin.Value.GetY()), new ColorRange(num3, num4)));
		}
		if (item is IColorSpace)
		{
			PartProperties properties = ((IColorSpace)item).GetProperties();
			if (antiAlias.HasValue)
			{
				properties.SetAntiAlias(antiAlias.Value);
			}
			if (alignment.HasValue)
			{
				properties.SetAlignment(alignment.Value);
			}
		}
	}

	/// <summary>
	/// Resolves one formula token to a number. Two prefixes index into earlier formula results
	/// (values) and into adjustments. Named constants are derived from size and the two flags, and
	/// anything else is parsed as an integer; a token that is not recognised or cannot be parsed
	/// gives 0.
	/// </summary>
	private double EvaluateOperand(string operand, List<int> values, int[] adjustments, ColorRange size, bool primaryFlag, bool secondaryFlag)
	{
		operand = operand.Trim();
		if (operand.StartsWith(ResourceStringDecoder.GetString(508073428)))
		{
			// Only the upper bound is checked. A negative index reaches the list indexer and
			// throws, and the catch in ParseFormulaValues turns that into 0.
			if (int.TryParse(operand.Substring(1), out var num) && num < values.Count)
			{
				return values[num];
			}
			return 0.0;
		}
		if (operand.StartsWith(ResourceStringDecoder.GetString(508184789)))
		{
			if (int.TryParse(operand.Substring(1), out var num2) && num2 < adjustments.Length)
			{
				return adjustments[num2];
			}
			return 0.0;
		}
		// Only the named constants are compared after lowercasing. The two prefix checks above use
		// the token's original case.
		string text = operand.ToLower();
		if (text == ResourceStringDecoder.GetString(508185329))
		{
			// Sizes are truncated toward zero: a width of 101.7 gives 101, and its half, 50.85,
			// gives 50.
			return (int)size.GetWidth();
		}
		if (text == ResourceStringDecoder.GetString(508185341))
		{
			return (int)size.GetHeight();
		}
		if (text == ResourceStringDecoder.GetString(508073436))
		{
			return (int)(size.GetWidth() / 2.0);
		}
		if (text == ResourceStringDecoder.GetString(508073386))
		{
			return (int)(size.GetHeight() / 2.0);
		}
		if (text == ResourceStringDecoder.GetString(508073350))
		{
			return primaryFlag ? 1 : 0;
		}
		if (text == ResourceStringDecoder.GetString(508073400))
		{
			return secondaryFlag ? 1 : 0;
		}
		if (text == ResourceStringDecoder.GetString(508073078))
		{
			return (int)UnitConverter.Convert(size.GetWidth(), LengthUnit.Point, LengthUnit.Pixel);
		}
		if (text == ResourceStringDecoder.GetString(508073048))
		{
			return (int)UnitConverter.Convert(size.GetHeight(), LengthUnit.Point, LengthUnit.Pixel);
		}
		if (text == ResourceStringDecoder.GetString(508073002))
		{
			return 1.0;
		}
		if (text == ResourceStringDecoder.GetString(508073023))
		{
			return (int)UnitConverter.Convert(size.GetWidth(), LengthUnit.Point, LengthUnit.Emu);
		}
		if (text == ResourceStringDecoder.GetString(508073366))
		{
			return (int)UnitConverter.Convert(size.GetHeight(), LengthUnit.Point, LengthUnit.Emu);
		}
		if (text == ResourceStringDecoder.GetString(508073062))
		{
			return (int)UnitConverter.Convert(size.GetWidth() / 2.0, LengthUnit.Point, LengthUnit.Emu);
		}
		if (text == ResourceStringDecoder.GetString(508073031))
		{
			return (int)UnitConverter.Convert(size.GetHeight() / 2.0, LengthUnit.Point, LengthUnit.Emu);
		}
		// Only whole numbers parse here. A token such as "1.5" fails and gives 0.
		if (int.TryParse(operand, out var num3))
		{
			return num3;
		}
		return 0.0;
	}

	/// <summary>
	/// Returns one int per formula that has at least two tokens, in document order. An element
	/// without the wrapping child gives an empty array. A formula with too few tokens is skipped
	/// and takes no index, while one with the wrong operand count, or one that throws, still adds 0
	/// and keeps its index.
	/// </summary>
	private int[] ParseFormulaValues(XElement element, int[] adjustments, ColorRange size, bool primaryFlag, bool secondaryFlag)
	{
		element = element.Elements().FirstOrDefault((XElement ell) => ell.Name.LocalName == ResourceStringDecoder.GetString(508072974));
		if (element == null)
		{
			return new int[0];
		}
		List<int> list = new List<int>();
		foreach (string item2 in from p in element.Elements()
			where p.Name.LocalName == ResourceStringDecoder.GetString(508072984)
			select XmlValueReader.GetAttribute<string>(p, ResourceStringDecoder.GetString(508072974)) into p
			where !string.IsNullOrEmpty(p)
			select p)
		{
			string[] array = item2.Split(new char[1] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (array.Length <= 1)
			{
				continue;
			}
			double num = 0.0;
			try
			{
				// The operator is matched on at most its first four characters, so a longer token
				// is matched by its prefix.
				string text = array[0].Substring(0, Math.Min(4, array[0].Length));
				if (text == ResourceStringDecoder.GetString(508089016))
				{
					num = EvaluateOperand(array[1], list, adjustments, size, primaryFlag, secondaryFlag);
				}
				else if (text == ResourceStringDecoder.GetString(508072984))
				{
					if (array.Length == 4)
					{
						num = EvaluateOperand(array[1], list, adjustments, size, primaryFlag, secondaryFlag) + EvaluateOperand(array[2], list, adjustments, size, primaryFlag, secondaryFlag) - EvaluateOperand(array[3], list, adjustments, size, primaryFlag, secondaryFlag);
						// Midpoint values round away from zero here, for example 2.5 becomes 3.
						// The multiply-divide branch further down uses the default banker's
						// rounding instead.
						num = Math.Round(num, MidpointRounding.AwayFromZero);
					}
				}
				else if (text == ResourceStringDecoder.GetString(508089006))
				{
					if (array.Length == 3)
					{
						double angle = EvaluateOperand(array[2], list, adjustments, size, primaryFlag, secondaryFlag);
						// Angles are counted in 1/65536 degree. For example, 5898240 is 90
						// degrees, so with 200 as the first operand the result is floor(200 × sin
						// 90°) = 200.
						angle = angle / 65536.0 * (Math.PI / 180.0);
						num = Math.Floor(EvaluateOperand(array[1], list, adjustments, size, primaryFlag, secondaryFlag) * Math.Sin(angle));
					}
				}
				else if (text == ResourceStringDecoder.GetString(508073186))
				{
					if (array.Length == 3)
					{
						// The mean is floored, so operands 3 and 4 give 3.
						num = Math.Floor((EvaluateOperand(array[1], list, adjustments, size, primaryFlag, secondaryFlag) + EvaluateOperand(array[2], list, adjustments, size, primaryFlag, secondaryFlag)) / 2.0);
					}
				}
				else if (text == ResourceStringDecoder.GetString(508167263))
				{
					if (array.Length == 3)
					{
						num = Math.Min(EvaluateOperand(array[1], list, adjustments, size, primaryFlag, secondaryFlag), EvaluateOperand(array[2], list, adjustments, size, primaryFlag, secondaryFlag));
					}
				}
				else if (text == ResourceStringDecoder.GetString(508167209))
				{
					if (array.Length == 3)
					{
						num = Math.Max(EvaluateOperand(array[1], list, adjustments, size, primaryFlag, secondaryFlag), EvaluateOperand(array[2], list, adjustments, size, primaryFlag, secondaryFlag));
					}
				}
				else if (text == ResourceStringDecoder.GetString(508089050))
				{
					if (array.Length == 4)
					{
						// Gives the floored length of a three-component vector, so 2, 3 and 6 give
						// 7.
						num = Math.Floor(Math.Sqrt(Math.Pow(EvaluateOperand(array[1], list, adjustments, size, primaryFlag, secondaryFlag), 2.0) + Math.Pow(EvaluateOperand(array[2], list, adjustments, size, primaryFlag, secondaryFlag), 2.0) + Math.Pow(EvaluateOperand(array[3], list, adjustments, size, primaryFlag, secondaryFlag), 2.0)));
					}
				}
				else if (text == ResourceStringDecoder.GetString(508089084))
				{
					// Unlike most branches, this one and the square root branch do not check the
					// token count. At least two tokens are guaranteed, so the first operand always
					// exists.
					num = Math.Abs(EvaluateOperand(array[1], list, adjustments, size, primaryFlag, secondaryFlag));
				}
				else if (text == ResourceStringDecoder.GetString(508089040))
				{
					if (array.Length == 3)
					{
						double num7 = EvaluateOperand(array[2], list, adjustments, size, primaryFlag, secondaryFlag);
						num7 = num7 / 65536.0 * (Math.PI / 180.0);
						num = Math.Floor(EvaluateOperand(array[1], list, adjustments, size, primaryFlag, secondaryFlag) * Math.Cos(num7));
					}
				}
				else if (text == ResourceStringDecoder.GetString(508170969))
				{
					if (array.Length == 3)
					{
						double rr = EvaluateOperand(array[2], list, adjustments, size, primaryFlag, secondaryFlag);
						rr = rr / 65536.0 * (Math.PI / 180.0);
						num = Math.Floor(EvaluateOperand(array[1], list, adjustments, size, primaryFlag, secondaryFlag) * Math.Tan(rr));
					}
				}
				else if (text == ResourceStringDecoder.GetString(508073196))
				{
					if (array.Length == 4)
					{
						num = EvaluateOperand(array[1], list, adjustments, size, primaryFlag, secondaryFlag) * EvaluateOperand(array[2], list, adjustments, size, primaryFlag, secondaryFlag) / EvaluateOperand(array[3], list, adjustments, size, primaryFlag, secondaryFlag);
						// Uses the default rounding, which sends halves to the even number: 10 × 3
						// / 4 = 7.5 becomes 8.
						num = Math.Round(num, 0);
					}
				}
				else if (text == ResourceStringDecoder.GetString(508073207))
				{
					if (array.Length == 3)
					{
						num = Math.Atan2(EvaluateOperand(array[2], list, adjustments, size, primaryFlag, secondaryFlag), EvaluateOperand(array[1], list, adjustments, size, primaryFlag, secondaryFlag));
						// The angle is turned back into 1/65536-degree units, so atan2(1, 1) gives
						// 45 × 65536 = 2949120.
						num = Math.Floor(num * (180.0 / Math.PI) * 65536.0);
					}
				}
				else if (text == ResourceStringDecoder.GetString(508073154))
				{
					if (array.Length == 4)
					{
						double num4 = EvaluateOperand(array[3], list, adjustments, size, primaryFlag, secondaryFlag);
						double num5 = EvaluateOperand(array[2], list, adjustments, size, primaryFlag, secondaryFlag);
						double num6 = EvaluateOperand(array[1], list, adjustments, size, primaryFlag, secondaryFlag);
						num4 = Math.Atan2(num4, num5);
						// Scales the first operand by the cosine of the angle formed by the other
						// two. Operands 10, 3 and 4 give floor(10 × 0.6) = 6.
						num = Math.Floor(num6 * Math.Cos(num4));
					}
				}
				else if (text == ResourceStringDecoder.GetString(508073165))
				{
					if (array.Length == 4)
					{
						num = Math.Atan2(EvaluateOperand(array[3], list, adjustments, size, primaryFlag, secondaryFlag), EvaluateOperand(array[2], list, adjustments, size, primaryFlag, secondaryFlag));
						// This is the sine counterpart of the previous branch: 10, 3 and 4 give
						// floor(10 × 0.8) = 8.
						num = Math.Floor(EvaluateOperand(array[1], list, adjustments, size, primaryFlag, secondaryFlag) * Math.Sin(num));
					}
				}
				else if (text == ResourceStringDecoder.GetString(508088984))
				{
					num = Math.Floor(Math.Sqrt(EvaluateOperand(array[1], list, adjustments, size, primaryFlag, secondaryFlag)));
				}
				else if (text == ResourceStringDecoder.GetString(508073176))
				{
					if (array.Length == 4)
					{
						double we = 65536.0;
						// The second and third operands are taken as whole units of 65536 before
						// they are added and subtracted. For example, 0, 1 and 0 give 65536.
						num = EvaluateOperand(array[1], list, adjustments, size, primaryFlag, secondaryFlag) + EvaluateOperand(array[2], list, adjustments, size, primaryFlag, secondaryFlag) * we - EvaluateOperand(array[3], list, adjustments, size, primaryFlag, secondaryFlag) * we;
					}
				}
				else if (text == ResourceStringDecoder.GetString(508073123))
				{
					if (array.Length == 4)
					{
						double num2 = EvaluateOperand(array[1], list, adjustments, size, primaryFlag, secondaryFlag);
						double num3 = EvaluateOperand(array[2], list, adjustments, size, primaryFlag, secondaryFlag);
						// Computes the third operand times sqrt(1 − (a/b)²). With a = 3, b = 5 and
						// a third operand of 10, this is floor(10 × 0.8) = 8.
						num = Math.Floor(EvaluateOperand(array[3], list, adjustments, size, primaryFlag, secondaryFlag) * Math.Sqrt(1.0 - Math.Pow(num2 / num3, 2.0)));
					}
				}
				else if (text == ResourceStringDecoder.GetString(508073134))
				{
					if (array.Length == 4)
					{
						// Picks the second operand when the first is positive and the third
						// otherwise, so a first operand of 0 selects the third.
						num = ((!(EvaluateOperand(array[1], list, adjustments, size, primaryFlag, secondaryFlag) > 0.0)) ? EvaluateOperand(array[3], list, adjustments, size, primaryFlag, secondaryFlag) : EvaluateOperand(array[2], list, adjustments, size, primaryFlag, secondaryFlag));
					}
				}
			}
			catch
			{
				num = 0.0;
			}
			// The result is truncated toward zero and appended. That position is the index a later
			// formula uses to read it back through EvaluateOperand.
			list.Add((int)num);
		}
		return list.ToArray();
	}

	/// <summary>
	/// Returns one slot per comma-separated entry, with null for blank or non-integer entries. For
	/// example, "5,,x,7" gives [5, null, null, 7], and a missing or blank attribute gives an empty
	/// array.
	/// </summary>
	private int?[] ParseNullableInts(XElement element)
	{
		string text = XmlValueReader.GetAttribute<string>(element, ResourceStringDecoder.GetString(508073143));
		if (string.IsNullOrWhiteSpace(text))
		{
			return new int?[0];
		}
		string[] array = text.Split(new char[1] { ',' });
		int?[] array2 = new int?[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			string s = array[i];
			// TryParse with its default style accepts surrounding whitespace, so an entry of " 5"
			// still parses to 5.
			if (!string.IsNullOrWhiteSpace(s) && int.TryParse(s, out var result))
			{
				array2[i] = result;
			}
			else
			{
				array2[i] = null;
			}
		}
		return array2;
	}
}
