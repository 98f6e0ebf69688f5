/*
 * Builds figures on the writer from a geometry XML element. Load first clears the operand cache
 * and registers the named formula entries in document order. It then creates each figure, sets its
 * flags and replays its commands, and last sets the writer's extent. Every operand is resolved the
 * same way, in this order: integer literal, writer property, latest earlier named entry, then a
 * built-in token computed from the current width and height. Width and height are reset for each
 * figure, so resolved values depend on which figure is being read. ReadConstants is a separate
 * static path that stores integers without evaluating anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

internal sealed class ModelXmlReader
{
	/// <summary>
	/// Consulted first for named properties during operand resolution, and the only receiver of
	/// created figures and of the final extent.
	/// </summary>
	private readonly ColorSpaceWriter writer;

	/// <summary>
	/// Maps an entry name to its (index, formula) pairs. The index counts only accepted entries, so
	/// each list stays in ascending index order, which ResolveOperand relies on when it takes the
	/// last match below a limit.
	/// </summary>
	private readonly Dictionary<string, List<object[]>> ГруппыGuid;

	/// <summary>
	/// Memoized operand values keyed by formula index and token text. Load and each figure in
	/// ReadFigures clear it.
	/// </summary>
	private readonly Dictionary<string, double> КэшФормул;

	// Ширина базовой графической плоскости.
	private double width;

	// Высота базовой графической плоскости.
	private double height;

	public ModelXmlReader(ColorSpaceWriter writer)
	{
		this.writer = writer;
		ГруппыGuid = new Dictionary<string, List<object[]>>();
		КэшФормул = new Dictionary<string, double>();
	}

	/// <summary>
	/// Registers each child entry that has both a non-empty name and a formula; an entry missing
	/// either is skipped and uses no index. Example: entries A, B without a formula, C, A get
	/// indexes 0, none, 1, 2, and A maps to [(0, …), (2, …)].
	/// </summary>
	private void ReadEntries(XElement element)
	{
		int num = 0;
		foreach (XElement item in from entry in element.Elements()
			where entry.Name.LocalName == ResourceStringDecoder.GetString(508088872)
			select entry)
		{
			string? text = XmlValueReader.b<string>(item, ResourceStringDecoder.GetString(508172591));
			string? text2 = XmlValueReader.b<string>(item, ResourceStringDecoder.GetString(508088854));
			if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(text2))
			{
				if (!ГруппыGuid.ContainsKey(text))
				{
					List<object[]> list = new List<object[]>();
					list.Add(new object[2] { num, text2 });
					ГруппыGuid.Add(text, list);
				}
				else
				{
					ГруппыGuid[text].Add(new object[2] { num, text2 });
				}
				num++;
			}
		}
	}

	/// <summary>
	/// The first space-separated token picks the operation and up to three more tokens become
	/// operands a, b and c. Each operand is resolved with index as the limit, so a formula can only
	/// see entries defined before it. An operand that is not present stays 0. An empty formula or
	/// an unknown operator yields 0.
	/// </summary>
	private double EvaluateFormula(int index, string formula)
	{
		string[] array = formula.Split(new char[1] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (array.Length == 0)
		{
			return 0.0;
		}
		double[] array2 = new double[3];
		// Tokens beyond the third operand are ignored. With only an operator token the loop does
		// not run and all operands stay 0.
		for (int i = 0; i < Math.Min(3, array.Length - 1); i++)
		{
			string text = array[i + 1];
			string key = index + " " + text;
			if (!КэшФормул.TryGetValue(key, out var value))
			{
				value = ResolveOperand(index, text);
				// The value is cached by index and token, so a later formula with the same index
				// using the same token reuses it without re-evaluating.
				КэшФормул[key] = value;
			}
			array2[i] = value;
		}
		double num = array2[0];
		double num2 = array2[1];
		double num3 = array2[2];
		string text2 = array[0];
		if (text2 != null)
		{
			string text3 = text2;
			// Operator matching first branches on length and first character, and only then
			// compares the full string.
			switch (text3.Length)
			{
			case 2:
				switch (text3[0])
				{
				case '*':
					if (text3 == ResourceStringDecoder.GetString(508184697))
					{
						// Computes a*b/c, e.g. 10, 3, 5 gives 6. A zero c gives infinity or NaN
						// under double division instead of an exception.
						return num * num2 / num3;
					}
					break;
				case '+':
					if (text3 == ResourceStringDecoder.GetString(508089057))
					{
						return num + num2 - num3;
					}
					if (text3 == ResourceStringDecoder.GetString(508089066))
					{
						return (num + num2) / num3;
					}
					break;
				case '?':
					if (text3 == ResourceStringDecoder.GetString(508089075))
					{
						// Returns b when a is positive and c otherwise. A NaN in a is not
						// positive, so it picks c.
						if (!(num > 0.0))
						{
							return num3;
						}
						return num2;
					}
					break;
				}
				break;
			case 3:
				switch (text3[0])
				{
				case 'a':
					if (text3 == ResourceStringDecoder.GetString(508089084))
					{
						return Math.Abs(num);
					}
					if (text3 == ResourceStringDecoder.GetString(508089030))
					{
						// Angle of the point (a, b) in degrees times 60000, e.g. a=1, b=1 gives
						// 45*60000 = 2700000.
						return Math.Atan2(num2, num) * 180.0 / Math.PI * 60000.0;
					}
					break;
				case 'c':
					if (text3 == ResourceStringDecoder.GetString(508089040))
					{
						// b is read as an angle in 60000ths of a degree. For example, a=10 with
						// b=5400000 is a 90 degree angle, so the cosine product is about 0.
						return num * Math.Cos(num2 / 60000.0 * Math.PI / 180.0);
					}
					break;
				case 'm':
					if (text3 == ResourceStringDecoder.GetString(508167209))
					{
						return Math.Max(num, num2);
					}
					if (text3 == ResourceStringDecoder.GetString(508167263))
					{
						return Math.Min(num, num2);
					}
					if (text3 == ResourceStringDecoder.GetString(508089050))
					{
						// Euclidean length of (a, b, c). With two operands c is 0, so it is the 2D
						// length.
						return Math.Sqrt(num * num + num2 * num2 + num3 * num3);
					}
					break;
				case 'p':
					if (text3 == ResourceStringDecoder.GetString(508088996))
					{
						// Clamps b into [a, c], e.g. a=0, b=15, c=10 gives 10. When a > c, the
						// order of the tests returns a for any b below a.
						if (!(num2 < num))
						{
							if (!(num2 > num3))
							{
								return num2;
							}
							return num3;
						}
						return num;
					}
					break;
				case 's':
					if (text3 == ResourceStringDecoder.GetString(508089006))
					{
						return num * Math.Sin(num2 / 60000.0 * Math.PI / 180.0);
					}
					break;
				case 't':
					if (text3 == ResourceStringDecoder.GetString(508170969))
					{
						return num * Math.Tan(num2 / 60000.0 * Math.PI / 180.0);
					}
					break;
				case 'v':
					if (text3 == ResourceStringDecoder.GetString(508089016))
					{
						return num;
					}
					break;
				}
				break;
			case 4:
				switch (text3[0])
				{
				case 'c':
					if (text3 == ResourceStringDecoder.GetString(508088962))
					{
						// Scales a along the direction of (b, c), e.g. a=10, b=3, c=4 gives 10*0.6
						// = 6. The sine branch below gives 8 for the same input.
						return num * Math.Cos(Math.Atan2(num3, num2));
					}
					break;
				case 's':
					if (text3 == ResourceStringDecoder.GetString(508088973))
					{
						return num * Math.Sin(Math.Atan2(num3, num2));
					}
					if (text3 == ResourceStringDecoder.GetString(508088984))
					{
						// Square root of a. A negative a gives NaN.
						return Math.Sqrt(num);
					}
					break;
				}
				break;
			}
		}
		return 0.0;
	}

	/// <summary>
	/// The lookup order decides precedence: a writer property or a named entry spelled like a
	/// built-in token hides that built-in, and a token that matches nothing resolves to 0. limit
	/// only restricts which named entries are visible.
	/// </summary>
	private double ResolveOperand(int limit, string token)
	{
		// Only whole-number literals are parsed here. A text such as a decimal falls through to
		// the name lookups.
		if (int.TryParse(token, out var result))
		{
			return result;
		}
		if (writer.Properties().ContainsKey(token))
		{
			return writer.Properties()[token];
		}
		if (ГруппыGuid.ContainsKey(token))
		{
			// Takes the last definition with an index below limit. A formula at index 2 that names
			// the entry defined at 0 and 2 therefore gets the one at 0, so self-reference reaches
			// an earlier definition instead of recursing forever.
			object[] array = ГруппыGuid[token].LastOrDefault((object[] entry) => (int)entry[0] < limit);
			if (array == null)
			{
				// A name with no definition before limit resolves to 0.
				return 0.0;
			}
			return EvaluateFormula((int)array[0], (string)array[1]);
		}
		if (token != null)
		{
			// Built-in tokens are split by length and then by one distinguishing character. Single
			// letters map to the full width, the full height, or 0.
			switch (token.Length)
			{
			case 1:
				switch (token[0])
				{
				case 'r':
				case 'w':
					return width;
				case 'b':
				case 'h':
					return height;
				case 'l':
				case 't':
					return 0.0;
				}
				break;
			case 2:
				switch (token[0])
				{
				case 'h':
					if (token == ResourceStringDecoder.GetString(508091747))
					{
						return width / 2.0;
					}
					break;
				case 'v':
					if (token == ResourceStringDecoder.GetString(508091756))
					{
						return height / 2.0;
					}
					break;
				case 's':
					if (token == ResourceStringDecoder.GetString(508091765))
					{
						return Math.Min(width, height);
					}
					break;
				case 'l':
					if (token == ResourceStringDecoder.GetString(508091774))
					{
						return Math.Max(width, height);
					}
					break;
				}
				break;
			case 3:
				// Three-character tokens are grouped by their third character, which matches the
				// divisor each branch applies to width or height.
				switch (token[2])
				{
				case '2':
					if (token == ResourceStringDecoder.GetString(508091719))
					{
						return width / 2.0;
					}
					if (token == ResourceStringDecoder.GetString(508091729))
					{
						return height / 2.0;
					}
					if (token == ResourceStringDecoder.GetString(508091739))
					{
						return 10800000.0;
					}
					break;
				case '3':
					if (token == ResourceStringDecoder.GetString(508091685))
					{
						return width / 3.0;
					}
					if (token == ResourceStringDecoder.GetString(508091695))
					{
						return height / 3.0;
					}
					if (token == ResourceStringDecoder.GetString(508091705))
					{
						return 7200000.0;
					}
					break;
				case '4':
					if (token == ResourceStringDecoder.GetString(508091651))
					{
						return width / 4.0;
					}
					if (token == ResourceStringDecoder.GetString(508091661))
					{
						return height / 4.0;
					}
					if (token == ResourceStringDecoder.GetString(508091671))
					{
						return 5400000.0;
					}
					break;
				case '5':
					if (token == ResourceStringDecoder.GetString(508091873))
					{
						return width / 5.0;
					}
					if (token == ResourceStringDecoder.GetString(508091883))
					{
						return height / 5.0;
					}
					break;
				case '6':
					if (token == ResourceStringDecoder.GetString(508091893))
					{
						return width / 6.0;
					}
					if (token == ResourceStringDecoder.GetString(508091903))
					{
						return height / 6.0;
					}
					break;
				case '8':
					if (token == ResourceStringDecoder.GetString(508091849))
					{
						return width / 8.0;
					}
					if (token == ResourceStringDecoder.GetString(508091859))
					{
						return height / 8.0;
					}
					if (token == ResourceStringDecoder.GetString(508091869))
					{
						return 2700000.0;
					}
					break;
				}
				break;
			// Four-character tokens are grouped by their first character. The width and height
			// ones divide by 10 or 32, and the last group divides the smaller side.
			case 4:
				switch (token[0])
				{
				case 'w':
					if (token == ResourceStringDecoder.GetString(508091815))
					{
						return width / 10.0;
					}
					if (token == ResourceStringDecoder.GetString(508091826))
					{
						return width / 32.0;
					}
					break;
				case 'h':
					if (token == ResourceStringDecoder.GetString(508091837))
					{
						return height / 10.0;
					}
					if (token == ResourceStringDecoder.GetString(508091784))
					{
						return height / 32.0;
					}
					break;
				case '3':
					if (token == ResourceStringDecoder.GetString(508091795))
					{
						return 16200000.0;
					}
					if (token == ResourceStringDecoder.GetString(508091806))
					{
						return 8100000.0;
					}
					break;
				case '5':
					if (token == ResourceStringDecoder.GetString(508091497))
					{
						return 13500000.0;
					}
					break;
				case '7':
					if (token == ResourceStringDecoder.GetString(508091508))
					{
						return 18900000.0;
					}
					break;
				case 's':
					if (token == ResourceStringDecoder.GetString(508091519))
					{
						return Math.Min(width, height) / 2.0;
					}
					if (token == ResourceStringDecoder.GetString(508091466))
					{
						return Math.Min(width, height) / 4.0;
					}
					if (token == ResourceStringDecoder.GetString(508091477))
					{
						return Math.Min(width, height) / 6.0;
					}
					if (token == ResourceStringDecoder.GetString(508091424))
					{
						return Math.Min(width, height) / 8.0;
					}
					break;
				}
				break;
			case 5:
				// Five-character tokens are grouped by their last character and return the smaller
				// side divided by 10, 16 or 32.
				switch (token[4])
				{
				case '0':
					if (token == ResourceStringDecoder.GetString(508091435))
					{
						return Math.Min(width, height) / 10.0;
					}
					break;
				case '6':
					if (token == ResourceStringDecoder.GetString(508091447))
					{
						return Math.Min(width, height) / 16.0;
					}
					break;
				case '2':
					if (token == ResourceStringDecoder.GetString(508091395))
					{
						return Math.Min(width, height) / 32.0;
					}
					break;
				}
				break;
			}
		}
		return 0.0;
	}

	/// <summary>
	/// Resolves both coordinates of each matching child with no index limit, so a name gives its
	/// latest definition, and passes each value through UnitConverter.Z.
	/// </summary>
	private Point2D[] ReadPoints(XElement element)
	{
		IEnumerable<XElement> source = from point in element.Elements()
			where point.Name.LocalName == ResourceStringDecoder.GetString(508193664)
			select point;
		// The array is sized from every matching child. A child missing a coordinate is skipped
		// and the array is trimmed to the points read, since callers test its Length.
		int num = source.Count();
		if (num == 0)
		{
			return new Point2D[0];
		}
		Point2D[] array = new Point2D[num];
		int num2 = 0;
		foreach (XElement item in source)
		{
			string? text = XmlValueReader.b<string>(item, ResourceStringDecoder.GetString(508256986));
			string? text2 = XmlValueReader.b<string>(item, ResourceStringDecoder.GetString(508091407));
			if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(text2))
			{
				double num3 = UnitConverter.Z(ResolveOperand(int.MaxValue, text), LengthUnit.Emu);
				double num4 = UnitConverter.Z(ResolveOperand(int.MaxValue, text2), LengthUnit.Emu);
				array[num2++] = new Point2D(num3, num4);
			}
		}
		if (num2 < num)
		{
			Array.Resize(ref array, num2);
		}
		return array;
	}

	/// <summary>
	/// Each child is matched by local name to one PathData call. A command whose point count is
	/// wrong, or whose name matches none of the branches, adds nothing.
	/// </summary>
	private void ReadCommands(XElement element, PathData path)
	{
		foreach (XElement item in element.Elements())
		{
			string name = item.Name.LocalName;
			if (name == ResourceStringDecoder.GetString(508091415))
			{
				path.u();
			}
			else if (name == ResourceStringDecoder.GetString(508091619))
			{
				Point2D[] array = ReadPoints(item);
				// Both single-point commands require exactly one point.
				if (array.Length == 1)
				{
					path.Z(array[0]);
				}
			}
			else if (name == ResourceStringDecoder.GetString(508091632))
			{
				Point2D[] array = ReadPoints(item);
				if (array.Length == 1)
				{
					path.u(array[0]);
				}
			}
			else if (name == ResourceStringDecoder.GetString(508091643))
			{
				string text3 = XmlValueReader.b<string>(item, ResourceStringDecoder.GetString(508091560));
				string text4 = XmlValueReader.b<string>(item, ResourceStringDecoder.GetString(508091569));
				string text5 = XmlValueReader.b<string>(item, ResourceStringDecoder.GetString(508091578));
				string text6 = XmlValueReader.b<string>(item, ResourceStringDecoder.GetString(508091526));
				// All four attributes must be present, otherwise the element is skipped.
				if (string.IsNullOrEmpty(text3) || string.IsNullOrEmpty(text4) || string.IsNullOrEmpty(text5) || string.IsNullOrEmpty(text6))
				{
					continue;
				}
				// The two angle-like values are only divided by 60000 (5400000 becomes 90), while
				// the two length values go through UnitConverter.Z. text4 is passed before text3.
				double num3 = ResolveOperand(int.MaxValue, text5) / 60000.0;
				double num4 = ResolveOperand(int.MaxValue, text6) / 60000.0;
				path.Z(UnitConverter.Z(ResolveOperand(int.MaxValue, text4), LengthUnit.Emu), num3, num4, UnitConverter.Z(ResolveOperand(int.MaxValue, text3), LengthUnit.Emu));
			}
			else if (name == ResourceStringDecoder.GetString(508091591))
			{
				Point2D[] array = ReadPoints(item);
				// Exactly two points are required here and exactly three in the next branch.
				if (array.Length == 2)
				{
					path.Z(array[0], array[1]);
				}
			}
			else if (name == ResourceStringDecoder.GetString(508091607))
			{
				Point2D[] array = ReadPoints(item);
				if (array.Length == 3)
				{
					path.Z(array[0], array[1], array[2]);
				}
			}
		}
	}

	/// <summary>
	/// Width and height are set before the figure is created, so every operand resolved while
	/// reading its commands uses this figure's size.
	/// </summary>
	private void ReadFigures(XElement element)
	{
		foreach (XElement item in from figureElement in element.Elements()
			where figureElement.Name.LocalName == ResourceStringDecoder.GetString(508088881)
			select figureElement)
		{
			string text = XmlValueReader.b<string>(item, ResourceStringDecoder.GetString(508089839));
			string text2 = XmlValueReader.b<string>(item, ResourceStringDecoder.GetString(508091538));
			if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(text2))
			{
				// Without both size attributes, the size falls back to the page dimensions
				// converted from points. With no page, it is one point in each direction.
				if (((IColorSpaceHandler)writer).Page() != null)
				{
					width = UnitConverter.Z(((IColorSpaceHandler)writer).Page().jza().ihb().u(), LengthUnit.Point, LengthUnit.Emu);
					height = UnitConverter.Z(((IColorSpaceHandler)writer).Page().jza().ihb().Z(), LengthUnit.Point, LengthUnit.Emu);
				}
				else
				{
					width = (height = UnitConverter.Z(1.0, LengthUnit.Point, LengthUnit.Emu));
				}
			}
			else
			{
				// These sizes resolve through ResolveOperand while width and height still hold the
				// previous figure's values, so a built-in token here refers to that earlier size.
				width = ResolveOperand(int.MaxValue, text);
				height = ResolveOperand(int.MaxValue, text2);
			}
			КэшФормул.Clear();
			PathData figure = writer.CreateFigure(new ColorRange(UnitConverter.Z(width, LengthUnit.Emu), UnitConverter.Z(height, LengthUnit.Emu)));
			// The attribute is looked up without a namespace first, then under
			// XmlNamespaces.KeyNamespace. It defaults to true when both are absent.
			bool? num = XmlValueReader.b<bool?>(item, ResourceStringDecoder.GetString(508184863));
			if (!num.HasValue)
			{
				num = XmlValueReader.U<bool?>(item, XmlNamespaces.KeyNamespace, ResourceStringDecoder.GetString(508184863));
			}
			figure.Z(num.GetValueOrDefault(true));
			// Same two-step lookup, defaulting to LineStyle.Normal.
			LineStyle? obj = XmlValueReader.b<LineStyle?>(item, ResourceStringDecoder.GetString(508185775));
			if (!obj.HasValue)
			{
				obj = XmlValueReader.U<LineStyle?>(item, XmlNamespaces.KeyNamespace, ResourceStringDecoder.GetString(508185775));
			}
			figure.Z(obj.GetValueOrDefault(LineStyle.Normal));
			ReadCommands(item, figure);
		}
	}

	public void Load(XElement element)
	{
		// Clearing the cache keeps values from an earlier Load, computed with other sizes, from
		// being reused, and clearing the entries keeps an earlier document's names out.
		КэшФормул.Clear();
		ГруппыGuid.Clear();
		XElement xElement = element.Elements().FirstOrDefault((XElement child) => child.Name.LocalName == ResourceStringDecoder.GetString(508088892));
		if (xElement != null)
		{
			// Entries are registered before figures so figure operands can refer to them. Only the
			// first matching child of each kind is read.
			ReadEntries(xElement);
		}
		XElement xElement2 = element.Elements().FirstOrDefault((XElement child) => child.Name.LocalName == ResourceStringDecoder.GetString(508088840));
		if (xElement2 != null)
		{
			ReadFigures(xElement2);
		}
		XElement xElement3 = element.Elements().FirstOrDefault((XElement child) => child.Name.LocalName == ResourceStringDecoder.GetString(508195904));
		if (xElement3 != null)
		{
			// The extent is read last, so any built-in token here uses the last figure's width and
			// height.
			double num = UnitConverter.Z(ResolveOperand(int.MaxValue, XmlValueReader.b<string>(xElement3, ResourceStringDecoder.GetString(508091546))), LengthUnit.Emu);
			double num2 = UnitConverter.Z(ResolveOperand(int.MaxValue, XmlValueReader.b<string>(xElement3, ResourceStringDecoder.GetString(508277652))), LengthUnit.Emu);
			double num3 = UnitConverter.Z(ResolveOperand(int.MaxValue, XmlValueReader.b<string>(xElement3, ResourceStringDecoder.GetString(508039493))), LengthUnit.Emu);
			double num4 = UnitConverter.Z(ResolveOperand(int.MaxValue, XmlValueReader.b<string>(xElement3, ResourceStringDecoder.GetString(508180416))), LengthUnit.Emu);
			// The third and fourth Bounds values are differences, e.g. 10, 20, 110, 70 gives 10,
			// 20, 100, 50.
			writer.SetExtent(new Bounds(num, num2, num3 - num, num4 - num2));
		}
	}

	/// <summary>
	/// Evaluates nothing. When the second space-separated token parses as an integer it is stored
	/// directly: a formula whose second token is 50000 stores 50000, and one whose second token is
	/// 1.5, or that has one token, stores nothing. Without overwrite, an existing property keeps
	/// its value.
	/// </summary>
	public static void ReadConstants(XElement element, IColorSpaceHandler handler, bool overwrite)
	{
		foreach (XElement item in from entry in element.Elements()
			where entry.Name.LocalName == ResourceStringDecoder.GetString(508088872)
			select entry)
		{
			string? text = XmlValueReader.b<string>(item, ResourceStringDecoder.GetString(508172591));
			string? text2 = XmlValueReader.b<string>(item, ResourceStringDecoder.GetString(508088854));
			if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(text2) && (overwrite || !handler.Properties().ContainsKey(text)))
			{
				// The split keeps empty tokens, so a double space makes the second token empty and
				// the entry is skipped.
				IList<string> list = text2.Split(new char[1] { ' ' });
				if (list.Count >= 2 && int.TryParse(list[1], out var result))
				{
					handler.Properties()[text] = result;
				}
			}
		}
	}
}
