/*
 * Runs a mail merge on a DocumentModel. Merge, DeleteMergeFields, ClearFields and
 * DeleteFieldElements change the document in place. Merge wraps the data object in an IPropertyBag
 * with ObjectSource.Wrap. With no region name it repeats the whole body once per record through
 * MergeRegion. With a region name, FindRegion locates that region's start and end markers.
 * MergeRegion cuts out the region's elements, clones them for each record and passes each copy to
 * MergeRange. MergeRange replaces field values and calls MergeRegion again for nested regions.
 * Region state is passed by ref through these calls: the open region name, its child source, the
 * record index and the sequence counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using PrivovanSoft.Document;

internal sealed partial class MergeEngine {
#region Fields hide


	/// <summary>
	/// The document every merge edits. New runs and breaks are created against it, and it is the
	/// sender passed to FieldMerging handlers.
	/// </summary>
	private DocumentModel document;
	/// <summary>
	/// Flags tested bitwise throughout. DeleteAbsentRows, RemoveUnused, DeleteAbsentColumns and
	/// RemovePagebreaks decide what happens to fields, tables, rows and region copies that get no
	/// value.
	/// </summary>
	private MergeOptions options;
	/// <summary>
	/// Name map used before data lookups. A field or region name found as a key is replaced by its
	/// mapped value; any other name is used as written.
	/// </summary>
	private MergeVariables variables;

	/// <summary>
	/// Marker text for region starts (variablePrefix) and region ends (expressionPrefix).
	/// ParseField recognises a marker as one of these followed by a separator token.
	/// </summary>
	private string variablePrefix;
	private string expressionPrefix;
	
	/// <summary>
	/// Multicast delegate for FieldMerging handlers. It is null while no handler is attached and is
	/// checked for null before each raise.
	/// </summary>
	private System.EventHandler<FieldMergingEventArgs> fieldMerging;

	/// <summary>
	/// Splits field code and IF text into tokens. It is built once and shared by ParseField and
	/// EvaluateIf.
	/// </summary>
	private Regex tokenRegex;
#endregion

#region Constructors
	internal MergeEngine(DocumentModel document)
	{
		this.document = document;
		// Both prefixes start from resource values. The property setters can replace them but keep
		// the two distinct.
		variablePrefix = ResourceStringDecoder.GetString(508129806);
		expressionPrefix = ResourceStringDecoder.GetString(508129823);
		variables = new MergeVariables();
		// Compiled and case-insensitive, so the pattern is built once per engine rather than once
		// per field.
		tokenRegex = new Regex(ResourceStringDecoder.GetString(508130030),
		                      RegexOptions.IgnoreCase | RegexOptions.Compiled);
		fieldMerging = null;
	}
#endregion

#region Properties hide

	/// <summary>
	/// Gets a Document that contains the merge fields.
	/// </summary>
	public DocumentModel Document
	{
		get { return document; }
	}

	/// <summary>
	/// Gets or sets a value that specifies the way the mail merge command behaves.
	/// </summary>
	public MergeOptions Options
	{
		get { return options; }
		set { options = value; }
	}

	/// <summary>
	/// Gets a IDictionary implementation that maps merge field names to data
	/// sources field names.
	/// </summary>
	public MergeVariables Variables
	{
		get { return variables; }
	}

	/// <summary>
	/// Gets or sets the text that marks the start of a merge region.
	/// </summary>
	public string VariablePrefix
	{
		get { return variablePrefix; }
		set
		{
			// A prefix must be non-blank, contain no ':' and differ from the other prefix ignoring
			// case; otherwise ArgumentException is thrown. ParseField tests the start prefix
			// before the end prefix, so equal prefixes would read every end marker as a start.
			if (string.IsNullOrWhiteSpace(value) || value.Contains(':') ||
			    string.Equals(value, ExpressionPrefix, StringComparison.OrdinalIgnoreCase))
				throw new ArgumentException(ResourceStringDecoder.GetString(508130012));

			variablePrefix = value;
		}
	}

	/// <summary>
	/// Gets or sets the text that marks the end of a merge region.
	/// </summary>
	public string ExpressionPrefix
	{
		get { return expressionPrefix; }
		set
		{
			// Same rule as VariablePrefix, checked against the start prefix.
			if (string.IsNullOrWhiteSpace(value) || value.Contains(':') ||
			    string.Equals(value, VariablePrefix, StringComparison.OrdinalIgnoreCase))
				throw new ArgumentException(ResourceStringDecoder.GetString(508129980));

			expressionPrefix = value;
		}
	}
#endregion

#region Events hide

	/// <summary>
	/// Adds a handler that is called before the value of a DOCVARIABLE or MERGEFIELD
	/// instance is inserted. It allows to change the inserted value, add or remove nodes.
	/// </summary>
	public void AddFieldMergingHandler(EventHandler<FieldMergingEventArgs> handler)
	{
		// Lock-free add. The loop combines the handler into the current delegate and stores the
		// result only if no other thread changed fieldMerging in the meantime; otherwise it
		// retries with the newer delegate.
		EventHandler<FieldMergingEventArgs> h = fieldMerging;
		EventHandler<FieldMergingEventArgs> a;
		do
		{
			a = h;
			EventHandler<FieldMergingEventArgs> v = (EventHandler<FieldMergingEventArgs>)Delegate.Combine(a, handler);
			h = System.Threading.Interlocked.CompareExchange(ref fieldMerging, v, a);
		}
		while (h != a);
	}

	/// <summary>
	/// Removes a handler added by AddFieldMergingHandler.
	/// </summary>
	public void RemoveFieldMergingHandler(EventHandler<FieldMergingEventArgs> handler)
	{
		// Lock-free remove, the same retry loop as the add. Removing a handler that is not
		// attached leaves the delegate unchanged.
		EventHandler<FieldMergingEventArgs> h = fieldMerging;
		EventHandler<FieldMergingEventArgs> a;
		do
		{
			a = h;
			EventHandler<FieldMergingEventArgs> v = (EventHandler<FieldMergingEventArgs>)Delegate.Remove(a, handler);
			h = System.Threading.Interlocked.CompareExchange(ref fieldMerging, v, a);
		}
		while (h != a);
	}
#endregion

#region Methods hide
	/// <summary>
	/// Reads a field's code and classifies it as None, Simple, NumberFormatted, TextFormatted,
	/// RegionStart or RegionEnd. A small state machine decides what each token means: state 1 or 2
	/// expects a format string and state 3 expects a culture word. The out values name, format and
	/// useFieldCulture are reset first, so callers get null and false when the code yields nothing.
	/// </summary>
	private MergeFieldKind ParseField(FieldElement field, out string name, out string format, out bool useFieldCulture)
	{
		name = null;
		format = null;
		useFieldCulture = false;

		// The plain text of the field code is tokenised. Blank code means there is nothing to
		// merge.
		string code = field.GetPlainText();
		if (string.IsNullOrWhiteSpace(code))
			return MergeFieldKind.None;

		MergeFieldKind kind = MergeFieldKind.Simple;
		int state = 0;
		// Each regex match is one token. Tokens are handled left to right, and a switch token only
		// changes how the following token is read.
		foreach (Match m in tokenRegex.Matches(code))
		{
			// Quotes and surrounding spaces are removed, so a quoted format string compares and
			// stores without its quotes.
			string p = m.Value.Trim('"').Trim();

			// The first two switch tokens mark a number format and a text format and set the kind.
			// The third marks a culture option.
			if (string.Equals(p, ResourceStringDecoder.GetString(508129946)))
			{
				state = 1;
				kind = MergeFieldKind.NumberFormatted;
			}
			else if (string.Equals(p, ResourceStringDecoder.GetString(508132707)))
			{
				state = 2;
				kind = MergeFieldKind.TextFormatted;
			}
			else if (string.Equals(p, ResourceStringDecoder.GetString(508132716)))
				state = 3;
			else if (state == 1 || state == 2)
			{
				// The token right after a format switch becomes the format. State returns to 0 so
				// that later tokens count as names again.
				format = p;
				state = 0;
			}
			else if (state == 3)
			{
				// Once set, useFieldCulture stays true. The comparison with the expected word
				// ignores case.
				useFieldCulture = useFieldCulture || string.Equals(p, ResourceStringDecoder.GetString(508132725), StringComparison.OrdinalIgnoreCase);
				state = 0;
			}
			else if (p.StartsWith(variablePrefix + ResourceStringDecoder.GetString(508184633)))
			{
				// Drops the prefix and the single character after it. The rest, trimmed, is the
				// region name, and an empty name makes the field None.
				p = p.Substring(variablePrefix.Length + 1).Trim();
				if (string.IsNullOrWhiteSpace(p))
					return MergeFieldKind.None;

				// Region markers must sit directly in a BlockCollection. Anywhere else the code
				// throws InvalidOperationException instead of guessing the region's extent.
				if (!(field.GetParent() is BlockCollection))
					throw new InvalidOperationException(ResourceStringDecoder.GetString(508132679));

				if (!variables.TryGetValue(p, out name))
					name = p;

				// A marker ends parsing at once, and any tokens after it are ignored.
				return MergeFieldKind.RegionStart;
			}
			else if (p.StartsWith(expressionPrefix + ResourceStringDecoder.GetString(508184633)))
			{
				p = p.Substring(expressionPrefix.Length + 1).Trim();
				if (string.IsNullOrWhiteSpace(p))
					return MergeFieldKind.None;

				if (!(field.GetParent() is BlockCollection))
					throw new InvalidOperationException(ResourceStringDecoder.GetString(508132679));

				if (!variables.TryGetValue(p, out name))
					name = p;

				return MergeFieldKind.RegionEnd;
			}
			else
			{
				// Any other token overwrites name, so the last free token is the field name.
				name = p;
				state = 0;
			}
		}

		// Without a name the field is None, even if format switches were found.
		return (!string.IsNullOrWhiteSpace(name)) ? kind : MergeFieldKind.None;
	}

	/// <summary>
	/// Turns text into runs and breaks, each with its own clone of the given formatting, and
	/// appends them to target. Characters 32 and above accumulate in a run. A tab, '\n' or '\f'
	/// flushes the run and adds a tab, line or page break; other control characters such as '\r'
	/// are dropped. For example, "A\tB\r\nC" gives run A, tab, run B, line break, run C.
	/// </summary>
	private void AppendText(string text, BodyResult format, IList<BlockElement> target)
	{
		// An empty or null value still gets one empty formatted run, so the field leaves a result
		// that carries its formatting.
		if (string.IsNullOrEmpty(text))
		{
			var empty = new TextElement2(document, String.Empty);
			empty.SetResult(format.Clone());
			target.Add(empty);
		}
		else
		{
			var t = text.ToCharArray();
			var b = new System.Text.StringBuilder();
			for (int i = 0; i < t.Length; ++i)
			{
				var sym = t[i];
				if (sym >= 32)
					b.Append(sym);
				else
				{
					if (sym == '\t')
					{
						if (b.Length > 0)
						{
							var run = new TextElement2(document, b.ToString());
							run.SetResult(format.Clone());
							target.Add(run);
							b.Clear();
						}
						var tab = new BreakElement(document, BreakKind.Tab);
						tab.SetResult(format.Clone());
						target.Add(tab);
					}
					else if (sym == '\n')
					{
						if (b.Length > 0)
						{
							var run = new TextElement2(document, b.ToString());
							run.SetResult(format.Clone());
							target.Add(run);
							b.Clear();
						}
						var line = new BreakElement(document, BreakKind.Line);
						line.SetResult(format.Clone());
						target.Add(line);
					}
					else if (sym == '\f')
					{
						if (b.Length > 0)
						{
							var run = new TextElement2(document, b.ToString());
							run.SetResult(format.Clone());
							target.Add(run);
							b.Clear();
						}
						var page = new BreakElement(document, BreakKind.Page);
						page.SetResult(format.Clone());
						target.Add(page);
					}
				}
			}
			// Flushes the text after the last control character.
			if (b.Length > 0)
			{
				var last = new TextElement2(document, b.ToString());
				last.SetResult(format.Clone());
				target.Add(last);
			}
		}
	}

	/// <summary>
	/// Same splitting without formatting: elements keep the document defaults. Empty text adds
	/// nothing.
	/// </summary>
	private void AppendText(string text, IList<BlockElement> target)
	{
		var t = text.ToCharArray();
		var b = new System.Text.StringBuilder();
		for (int i = 0; i < t.Length; ++i)
		{
			var sym = t[i];
			if (sym >= 32)
				b.Append(sym);
			else
			{
				if (sym == '\t')
				{
					if (b.Length > 0)
					{
						target.Add(new TextElement2(document, b.ToString()));
						b.Clear();
					}
					target.Add(new BreakElement(document, BreakKind.Tab));
				}
				else if (sym == '\n')
				{
					if (b.Length > 0)
					{
						target.Add(new TextElement2(document, b.ToString()));
						b.Clear();
					}
					target.Add(new BreakElement(document, BreakKind.Line));
				}
				else if (sym == '\f')
				{
					if (b.Length > 0)
					{
						target.Add(new TextElement2(document, b.ToString()));
						b.Clear();
					}
					target.Add(new BreakElement(document, BreakKind.Page));
				}
			}
		}
		if (b.Length > 0)
			target.Add(new TextElement2(document, b.ToString()));
	}

	/// <summary>
	/// Builds the replacement elements for a MERGEFIELD. It looks the mapped name up in source,
	/// formats the value and lets FieldMerging handlers edit the list. An empty list tells
	/// MergeRange that nothing was inserted.
	/// </summary>
	private IList<BlockElement> GetFieldValue(IPropertyBag source, string regionName, FieldElement field, string name,
	                      MergeFieldKind kind, string format, int recordIndex)
	{
		var t = new List<BlockElement>();

		object d;
		bool f = false;

		// Names are mapped here because ParseField maps only region names.
		if (!variables.TryGetValue(name, out string n))
			n = name;

		if (source.TryGetValue2(n, out d))
		{
			f = true;
			bool formatted = false;
			// Formatting applies only to a formatted kind that has a non-blank format and an
			// IFormattable value. The culture comes from the field's own result formatting.
			if ((kind == MergeFieldKind.TextFormatted || kind == MergeFieldKind.NumberFormatted) &&
			    !string.IsNullOrWhiteSpace(format) && d is IFormattable)
			{
				try
				{
					var fieldFormat = field.GetResult();
					AppendText((d as IFormattable).ToString(format, fieldFormat.GetCulture()), fieldFormat, t);
					formatted = true;
				}
				catch { /* Format exception */ }
			}

			// This fallback also runs after a failed format attempt, since formatted stays false.
			// Values that are neither formattable nor convertible, null included, give no
			// elements.
			if (!formatted && kind != MergeFieldKind.Hidden && d is IConvertible)
			{
				try
				{
					var fieldFormat = field.GetResult();
					AppendText((d as IConvertible).ToString(fieldFormat.GetCulture()), fieldFormat, t);
				}
				catch { /* Conversion exception */ }
			}
		}

		// Handlers receive the live list t and can add, remove or replace elements. f tells them
		// whether the source had the field, and d is the raw value.
		if (fieldMerging != null)
		{
		    var args = new FieldMergingEventArgs(document, field, name, t, f, regionName, recordIndex, d);
			fieldMerging(document, args);
			// Cancel clears the list only when the source had no value for the name.
			if (args.Cancel && !f)
				t.Clear();
		}

		return t;
	}

	/// <summary>
	/// Builds the replacement for a DOCVARIABLE field. The value comes from the variables
	/// dictionary reached through the document's numbering definitions, and the same FieldMerging
	/// step follows.
	/// </summary>
	private IList<BlockElement> GetVariableValue(string regionName, FieldElement field, string name, bool useFieldCulture, int recordIndex)
	{
		var t = new List<BlockElement>();

		var d = false;

		string v;
		// A missing name gives an empty list before the handlers run. With useFieldCulture the
		// text takes the field's result formatting; otherwise the runs carry no formatting.
		if (document.GetNumberingDefinitions().GetVariables().TryGetValue(name, out v))
		{
			try
			{
				d = true;
				if (useFieldCulture)
					AppendText(v, field.GetResult(), t);
				else
					AppendText(v, t);
			}
			catch
			{ /* Conversion exception */
			}
		}

		if (fieldMerging != null)
		{
			var args = new FieldMergingEventArgs(document, field, name, t, d, regionName, recordIndex, v);
			fieldMerging(document, args);
			if (args.Cancel && !d)
				t.Clear();
		}

		return t;
	}

	/// <summary>
	/// True for the integral, floating-point and decimal TypeCodes. Type.GetTypeCode returns an
	/// enum's underlying type code, so enum values count as numbers. Boolean, Char, DateTime and
	/// strings do not.
	/// </summary>
	private bool IsNumber(object value)
	{
		if (value == null)
			return false;

		var tc = Type.GetTypeCode(value.GetType());
		
		switch (tc)
		{
			case TypeCode.SByte:
			case TypeCode.Byte:
			case TypeCode.Int16:
			case TypeCode.Int32:
			case TypeCode.Int64:
			case TypeCode.UInt16:
			case TypeCode.UInt32:
			case TypeCode.UInt64:
			case TypeCode.Single:
			case TypeCode.Double:
			case TypeCode.Decimal:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Evaluates an IF field into one of its two result texts. Operands are collected in s in
	/// document order: the left value, the right value, the true text and the false text. The
	/// comparison is op, a code from 1 to 6. For example, s = [150.0, 100.0, "High", "Low"] with op
	/// 3 returns "High".
	/// </summary>
	private string EvaluateIf(IPropertyBag source, FieldElement field)
	{
		var s = new List<object>();
		int i;

		var cs = field.GetChildren();
		var text = new System.Text.StringBuilder();
		
		int op = 0;
		// Field children become single operands. Runs of text and break children are joined and
		// tokenised together.
		for (i = 0; i < cs.Count; ++i)
		{
			var child = cs[i] as FieldElement;
			if (child != null)
			{
				if (child.GetFieldType() == FieldType.If)
				{
					// A nested IF contributes its result string, so conditions can be chained.
					s.Add(EvaluateIf(source, child));
					continue;
				}

				if (child.GetFieldType() == FieldType.MergeField)
				{
					// The MERGEFIELD child is parsed only for its name and format. Its value comes
					// from the same source as the parent merge.
					var state = ParseField(child, out string val, out string format, out bool b);

					if (!variables.TryGetValue(val, out string os))
						os = val;

					object v;
					if (!source.TryGetValue2(os, out v))
					{
						s.Add(string.Empty);
						continue;
					}

					// Region markers and None fields give an empty operand. Formatted kinds try
					// their format first and fall through to the plain handling if the format
					// throws.
					if (state != MergeFieldKind.Simple)
					{
						if (state != MergeFieldKind.TextFormatted && state != MergeFieldKind.NumberFormatted)
						{
							s.Add(string.Empty);
							continue;
						}

						if (!string.IsNullOrWhiteSpace(format) && v is IFormattable)
						{
							try
							{
							    // With the culture option set, the field's culture is used;
							    // otherwise formatting uses the invariant culture.
							    s.Add(b ? (v as IFormattable).ToString(format, child.GetResult().GetCulture()) :
							                  (v as IFormattable).ToString(format, CultureInfo.InvariantCulture));
								continue;
							}
							catch { /* Format exception */ }
						}
					}

					// Numbers stay boxed so that CompareTo compares them as numbers and not as
					// text.
					if (IsNumber(v))
					{
						s.Add(v);
						continue;
					}
					else if (v is IConvertible)
					{
						try
						{
							s.Add(b ? (v as IConvertible).ToString(child.GetResult().GetCulture()) :
                                                   v.ToString());
							continue;
						}
						catch { /* Conversion failed */ }
					}

					s.Add(string.Empty);
					continue;
				}

				// A DOCVARIABLE resolves through the same variables dictionary as
				// GetVariableValue. A missing name gives an empty operand.
				if (child.GetFieldType() == FieldType.DocVariable)
				{
					ParseField(child, out string name, out _, out _);
					string dv;
					document.GetNumberingDefinitions().GetVariables().TryGetValue(name, out dv);

					s.Add(dv ?? string.Empty);
					continue;
				}

				s.Add(string.Empty);
				continue;
			}

			// Gathers consecutive text and break children. Breaks add no characters.
			int start = i;
			while (i < cs.Count && (cs[i] is TextElement2 || cs[i] is BreakElement))
			{
				if (cs[i] is TextElement2)
					text.Append(((TextElement2)cs[i]).GetText().ToString());
				++i;
			}
			// Steps back onto the last gathered child so that the for loop's ++i lands on the next
			// unread one. If the child is neither text nor a field, nothing is gathered and the
			// loop simply skips it.
			if (i > start)
				--i;

			// Quoted tokens become strings without quotes, the six operator tokens set op, numeric
			// tokens become doubles and anything else is kept as raw text. If several operators
			// appear, the last one wins.
			foreach (Match m in tokenRegex.Matches(text.ToString()))
			{
				if (m.Value.StartsWith(ResourceStringDecoder.GetString(508212304)) &&
				    m.Value.EndsWith(ResourceStringDecoder.GetString(508212304)))
					s.Add(m.Value.Trim('"'));
				else if (m.Value.Equals(ResourceStringDecoder.GetString(508188308)))
					op = 1;
				else if (m.Value.Equals(ResourceStringDecoder.GetString(508132623)))
					op = 2;
				else if (m.Value.Equals(ResourceStringDecoder.GetString(508186941)))
					op = 3;
				else if (m.Value.Equals(ResourceStringDecoder.GetString(508132632)))
					op = 4;
				else if (m.Value.Equals(ResourceStringDecoder.GetString(508132832)))
					op = 5;
				else if (m.Value.Equals(ResourceStringDecoder.GetString(508132841)))
					op = 6;
				else if (double.TryParse(m.Value, out double d))
					s.Add(d);
				else
					s.Add(m.Value);
			}

			text.Clear();
		}

		// An IF needs an operator and at least left, right and true-text operands, and the left
		// operand must be IComparable. Otherwise the result is empty.
		if (op == 0 || s.Count < 3 || !(s[0] is IComparable))
			return String.Empty;

        var x = s[0] as IComparable;
        var y = s[1];
        // The result texts count only when they are strings, and a missing false text means an
        // empty result for a false condition.
        var t = s[2] is String ? s[2].ToString() : String.Empty;
        var f = s.Count > 3 && s[3] is String ? s[3].ToString() : String.Empty;
        
        // CompareTo throws when the two operands are types it cannot compare. That is caught here
        // and gives an empty result.
        try {
            switch (op)
                {
                    case 1:
                        return (x.CompareTo(y) == 0) ? t : f; //=
                    case 2:
                        return (x.CompareTo(y) != 0) ? t : f; //<>
                    case 3:
                        return (x.CompareTo(y) > 0) ? t : f; //>
                    case 4:
                        return (x.CompareTo(y) < 0) ? t : f; //<
                    case 5:
                        return (x.CompareTo(y) >= 0) ? t : f; //>=
                    case 6:
                        return (x.CompareTo(y) <= 0) ? t : f; //<=
                }
            }
        catch
            {/* Conversion exception */ }

        return String.Empty;
	}

	/// <summary>
	/// Wraps the IF result in runs that carry the field's formatting. An empty result becomes a
	/// single empty run.
	/// </summary>
	private IList<BlockElement> EvaluateIfField(IPropertyBag source, string regionName, FieldElement field, int recordIndex)
	{
		var t = new List<BlockElement>();

		AppendText(EvaluateIf(source, field), field.GetResult(), t);

		return t;
	}

	/// <summary>
	/// Walks items in place and merges each element. Indices shift as fields are replaced, so i
	/// moves only past finished elements. s and e hold the first and last index of a region opened
	/// in this list. Region flags in the returned MergeResult tell the caller that a start or end
	/// was found deeper in the tree, so the caller can take the range at its own level.
	/// </summary>
	private MergeResult MergeRange(IList items, IPropertyBag source, ref string regionName, ref IPropertyBag regionSource,
	                               ref string openRegion, ref int recordIndex, ref int sequence)
	{
		MergeResult result = 0;

		int i = 0;
		int s = -1, e = -1;
		// Stopped comes from a NEXT field at the end of the data and ends the walk at once.
		while (i < items.Count && (result & MergeResult.Stopped) != MergeResult.Stopped)
		{
			var j = (ChildElement)items[i];

			if (j is FieldElement field)
			{
				switch (field.GetFieldType())
				{
					case FieldType.DocVariable:
					case FieldType.MergeField:
						// DOCVARIABLE and MERGEFIELD fields share parsing; None fields are left
						// untouched.
						MergeFieldKind kind = ParseField(field, out string name, out string format, out bool useFieldCulture);
						if (kind == MergeFieldKind.None)
						{
							++i;
							continue;
						}
						// With no region open, an end marker has no matching start and is an
						// error.
						if (openRegion == null)
						{
							if (kind == MergeFieldKind.RegionEnd)
								throw new InvalidOperationException(string.Format(ResourceStringDecoder.GetString(508132850), name));
							// A start marker opens the region and fetches its child data from the
							// current record. Only when that data exists is the marker removed and
							// the start index recorded; otherwise the marker stays.
							if (kind == MergeFieldKind.RegionStart)
							{
								openRegion = name;
								regionSource = source.Get(openRegion);
								if (regionSource != null)
								{
									items.RemoveAt(i);
									s = i;
								}
								else
									++i;

								result |= MergeResult.RegionStartFound;
								continue;
							}
						
							// Marks that a value was attempted. Containers use this flag with
							// ValuesInserted to spot tables and rows that got nothing.
							result |= MergeResult.FieldsProcessed;

							IList<BlockElement> values = field.GetFieldType() == FieldType.MergeField
							                     ? GetFieldValue(source, regionName, field, name, kind, format, recordIndex)
							                     : GetVariableValue(regionName, field, name, useFieldCulture, recordIndex);

							// The field is replaced by its values. Text runs take the formatting
							// found on the field, which overrides the formatting from
							// GetFieldValue.
							if (values.Count > 0)
							{
								var mp = (items[i] as BlockElement).FindResult();
								items.RemoveAt(i);

								foreach (var bf in values)
								{
									var eg = bf as TextElement2;
									if(eg != null)
										eg.SetResult(mp.Clone());
									
									items.Insert(i++, bf);
								}

								result |= MergeResult.ValuesInserted;
							}
							else if ((options & MergeOptions.DeleteAbsentRows) == MergeOptions.DeleteAbsentRows)
								items.RemoveAt(i);
							else
								++i;
							continue;
						}
						// Inside an open region, only a marker with the same name (ignoring case)
						// matters. Every other field is left for MergeRegion to merge once per
						// record.
						if ((kind == MergeFieldKind.RegionEnd || kind == MergeFieldKind.RegionStart) &&
						         string.Equals(openRegion, name, StringComparison.OrdinalIgnoreCase))
						{
							if (kind == MergeFieldKind.RegionStart)
								throw new InvalidOperationException(string.Format(ResourceStringDecoder.GetString(508132823), openRegion));
							else if (regionSource != null)
							{
								// Removing the end marker makes the element before it the last one
								// in the range.
								items.RemoveAt(i);
								e = i - 1;
							}
							else
								++i;

							result |= MergeResult.RegionEndFound;
							// Leaves the switch and goes to the region-completion check below.
							break;
						}
						++i;
						continue;
					case FieldType.If:
						// IF, MERGEREC, MERGESEQ and NEXT fields inside an open region wait for
						// the per-record pass.
						if (openRegion != null)
						{
							++i;
							continue;
						}

						result |= MergeResult.FieldsProcessed;

						var ifValues = EvaluateIfField(source, regionName, field, recordIndex);
							
						if (ifValues.Count > 0)
						{
							items.RemoveAt(i);
								
							foreach (var bf in ifValues)
							{
								items.Insert(i++, bf);
							}

							result |= MergeResult.ValuesInserted;
						}
						else if ((options & MergeOptions.DeleteAbsentRows) == MergeOptions.DeleteAbsentRows)
							items.RemoveAt(i);
						else
							++i;
						continue;
					// Replaced by the record index kept by MergeRegion, formatted like the field.
					case FieldType.MergeRec:
						if (openRegion != null)
						{
							++i;
							continue;
						}
						items.RemoveAt(i);
						var recordText = new TextElement2(document, recordIndex.ToString());
						recordText.SetResult(field.GetResult().Clone());
						items.Insert(i, recordText);
						continue;
					// Replaced by the sequence number, which MergeRegion increases only for
					// records that inserted values.
					case FieldType.MergeSeq:
						if (openRegion != null)
						{
							++i;
							continue;
						}
						items.RemoveAt(i);
						var sequenceText = new TextElement2(document, sequence.ToString());
						sequenceText.SetResult(field.GetResult().Clone());
						items.Insert(i, sequenceText);
						continue;
					// Advances the source to the next record within the same copy. At the end of
					// the data it sets Stopped.
					case FieldType.Next:
						if (openRegion != null)
						{
							++i;
							continue;
						}
						items.RemoveAt(i);
						if (!source.MoveNext()) //EOF
							result |= MergeResult.Stopped;
						continue;
					// Any other field type is searched for nested fields. Those share the current
					// region state.
					default:
						result |= MergeRange(field.GetChildren(), source, ref regionName, ref regionSource, ref openRegion, ref recordIndex, ref sequence);
						++i;
						continue;
				}
			}
			else if (j is ContainerNode2 container)
			{
				// Each part of a section is merged with its own region state, so a region cannot
				// cross parts. One left open throws.
				if (j is Section2)
				{
					var rows = (Section2)j;

					string ce = null;
					IPropertyBag zp = null;

					foreach (PartContainer br in rows.GetParts())
					{
						result |= MergeRange(br.GetContent(), source, ref regionName, ref zp, ref ce, ref recordIndex, ref sequence);

						if (ce != null)
							throw new InvalidOperationException(string.Format(ResourceStringDecoder.GetString(508132759), ce));

						if ((result & MergeResult.Stopped) == MergeResult.Stopped)
							return result;
					}
				}
				// Only the container's first collection is merged with the shared region state.
				var z = container.GetCollections().First();
				var result1 = MergeRange(z, source, ref regionName, ref regionSource, ref openRegion, ref recordIndex, ref sequence);
				result |= result1;

				if (openRegion == null)
				{
					// A container where fields were tried but nothing was inserted is removed.
					// Tables go when DeleteAbsentColumns is set and rows when RemovePagebreaks is
					// set.
					if ((result1 & MergeResult.FieldsProcessed) == MergeResult.FieldsProcessed &&
					    (result1 & MergeResult.ValuesInserted) != MergeResult.ValuesInserted)
					{
						switch (j.GetElementKind())
						{
							case ElementKind2.Table:
								if ((options & MergeOptions.DeleteAbsentColumns) == MergeOptions.DeleteAbsentColumns)
								{
									items.RemoveAt(i);
									continue;
								}
								break;
							case ElementKind2.Row:
								if ((options & MergeOptions.RemovePagebreaks) == MergeOptions.RemovePagebreaks)
								{
									items.RemoveAt(i);
									continue;
								}
								break;
						}
					}

					++i;
					continue;
				}

				// A region is open across this container. n is the step past it, and 0 means the
				// container was removed.
				int n = 1;

				if (regionSource != null)
				{
					if ((result1 & MergeResult.RegionStartFound) == MergeResult.RegionStartFound)
					{
						// A start or end found inside the child makes this container the range
						// boundary. An empty block left behind by removing its marker is deleted.
						s = i;
						if (j is BlockCollection && z.Count == 0)
						{
							items.RemoveAt(i);
							n = 0;
						}
					}
					if ((result1 & MergeResult.RegionEndFound) == MergeResult.RegionEndFound)
					{
						e = i;
						if (j is BlockCollection && z.Count == 0)
						{
							items.RemoveAt(i);
							e--;
							n = 0;
						}
					}
				}
                i += n;
			}
			else
			{
				++i;
				continue;
			}

			// delete Field range
			if ((result & MergeResult.RegionStartFound) == MergeResult.RegionStartFound &&
			    (result & MergeResult.RegionEndFound) == MergeResult.RegionEndFound)
			{
				// When the whole range spans from the first to the last item of its owner, the
				// loop breaks and keeps the region open. The enclosing level then takes the
				// container as the range, so the container itself is repeated.
				if (regionSource != null && e >= s)
				{
					var first = items[s] as ElementItem;
					var last = items[e] as ElementItem;

					if(first != null && last != null &&
					   first.GetOwner().GetItems().IndexOf(first) == 0 &&
					   last.GetOwner().GetItems().IndexOf(last) == last.GetOwner().GetItems().Count - 1)
						break;
					
					// MergeRegion replaces the range with one merged copy per record and moves i
					// past the copies.
					i = s;
					result |= MergeRegion(items, regionSource, openRegion, ref i, e - s + 1);
				}
   
				openRegion = null;
				regionSource = null;
				// Region flags are cleared so the next region starts fresh. An end found without a
				// start at this level breaks out instead, so the level holding the start can
				// finish the range.
				result &= (MergeResult.FieldsProcessed | MergeResult.ValuesInserted);
			}
			else if ((result & MergeResult.RegionEndFound) == MergeResult.RegionEndFound)
				break;
		}

		// A full pass leaves i at Count. Only elements left after an early exit are checked, and
		// those that still hold a MERGEFIELD are removed.
		if ((options & MergeOptions.RemovePagebreaks) == MergeOptions.RemovePagebreaks
		    && items is NodeSequence)
		{
			while (i < items.Count)
				if (((ArrayNode)items[i]).GetDescendants(true, ElementKind2.Field)
				             .Cast<FieldElement>().Any(k => k.GetFieldType() == FieldType.MergeField))
					items.RemoveAt(i);
				else
					++i;
		}

		return result;
	}

	/// <summary>
	/// Repeats items[index .. index+count-1] once per record of source and leaves index after the
	/// inserted copies. The first MoveNext moves to the first record. With no data the range is
	/// deleted if RemoveUnused is set and skipped otherwise.
	/// </summary>
	private MergeResult MergeRegion(IList items, IPropertyBag source, string regionName, ref int index, int count)
	{
		MergeResult result = 0;

		if (source == null || !source.MoveNext())
		{
			if ((options & MergeOptions.RemoveUnused) == MergeOptions.RemoveUnused)
				while (count-- > 0)
					items.RemoveAt(index);
			else
				index += count;
			return result;
		}

		// The range is cut out as a template. Every record gets a deep clone, so the template
		// itself is never merged.
		var rec = new List<ChildElement>(count);

		for (; count > 0; --count)
		{
			rec.Add((ChildElement)items[index]);
			items.RemoveAt(index);
		}

		string os = null;
		int i, n;
		IPropertyBag p = null;
		
		// i is the record index and n the sequence number. Both start at 1.
		i = 1;
		n = 1;

		do
		{
			var recClone = new List<ChildElement>(rec.Count);
			foreach (var br in rec)
				recClone.Add(br.Clone(true));

			// Fresh region state for every copy. A region opened inside a copy but never closed
			// throws.
			var b = MergeRange(recClone, source, ref regionName, ref p, ref os, ref i, ref n);

			if (os != null)
				throw new InvalidOperationException(
					string.Format(ResourceStringDecoder.GetString(508132477), os));

			result |= b;
			++i;

			// With RemoveUnused, a copy that inserted no values is dropped. The continue jumps to
			// the loop condition, so the next record is still read. Example with three records
			// where the second is empty: the copies kept show records 1 and 3 with sequence 1 and
			// 2.
			if ((b & MergeResult.FieldsProcessed) == MergeResult.FieldsProcessed &&
			    (b & MergeResult.ValuesInserted) == MergeResult.ValuesInserted)
				++n;
			else if ((options & MergeOptions.RemoveUnused) == MergeOptions.RemoveUnused)
			    continue;

			foreach (var br in recClone)
				items.Insert(index++, br);
		}
		while (((result & MergeResult.Stopped) != MergeResult.Stopped) && source.MoveNext());

		// Stopped and region flags are dropped so the calling MergeRange keeps walking.
		return result & (MergeResult.FieldsProcessed | MergeResult.ValuesInserted);
	}
	
	/// <summary>
	/// Searches for the first region whose name equals regionName, ignoring case, without merging
	/// anything else. Markers of other regions are tracked only to keep nesting balanced. The
	/// matching region is merged with the whole source through MergeRegion, and Stopped is returned
	/// to end the search.
	/// </summary>
	private MergeResult FindRegion(IList items, IPropertyBag source, ref string regionName, ref string openRegion, ref bool matched)
	{
		MergeResult result = 0;

		int i = 0;
		int s = -1, e = -1;
		for (; i < items.Count;)
		{
			var j = (ChildElement)items[i];

			if (j is FieldElement && ((FieldElement)j).GetFieldType() == FieldType.MergeField)
			{
				var field = (FieldElement)j;
                
				// Only region markers matter here. Plain merge fields are left for nothing to
				// replace.
				MergeFieldKind state = ParseField(field, out string val, out string format, out bool useFieldCulture);

				if (state != MergeFieldKind.RegionStart && state != MergeFieldKind.RegionEnd)
				{
					++i;
					continue;
				}

				if (openRegion == null)
				{
					if (state == MergeFieldKind.RegionEnd)
						throw new InvalidOperationException(string.Format(ResourceStringDecoder.GetString(508132850), val));
                    
					openRegion = val;
                    
					// Only the matching region's markers are removed, and matched is shared by ref
					// so nested levels see it.
					if (string.Equals(regionName, openRegion, StringComparison.OrdinalIgnoreCase))
					{
						items.RemoveAt(i);
						s = i;
						matched = true;
					}
					else
						++i;

					result |= MergeResult.RegionStartFound;
					continue;
				}
				else if (string.Equals(openRegion, val, StringComparison.OrdinalIgnoreCase))
				{
					// A second start of the same name inside itself is an error.
					if (state == MergeFieldKind.RegionStart)
						throw new InvalidOperationException(string.Format(ResourceStringDecoder.GetString(508132823), openRegion));

					if (matched)
					{
						items.RemoveAt(i);
						e = i - 1;
					}
					else
						++i;

					result |= MergeResult.RegionEndFound;
				}
				else
				{
					++i;
					continue;
				}
			}
			else if (j is ContainerNode2)
			{
				if (j is Section2)
				{
					var rows = (Section2)j;

					string ce = null;
					bool ca = false;

					// As in MergeRange, section parts keep their own state and cannot leave a
					// region open.
					foreach (PartContainer br in rows.GetParts())
					{
						result |= FindRegion(br.GetContent(), source, ref regionName, ref ce, ref ca);

						if (ce != null)
							throw new InvalidOperationException(string.Format(ResourceStringDecoder.GetString(508132759), ce));

						if ((result & MergeResult.Stopped) == MergeResult.Stopped)
							return result;
					}
				}
				var z = ((ContainerNode2)j).GetCollections().First();
				var result1 = FindRegion(z, source, ref regionName, ref openRegion, ref matched);
				// Stopped from a child means the region has already been merged, so it is passed
				// straight up.
				if ((result1 & MergeResult.Stopped) == MergeResult.Stopped)
					return result1;
				
				result |= result1;

				// While a region is open, the container's index is recorded as a boundary, but
				// only for the matched region.
				if (openRegion != null)
				{
					int n = 1;
					if (matched)
					{
						if ((result1 & MergeResult.RegionStartFound) == MergeResult.RegionStartFound)
						{
							s = i;
							if (j is BlockCollection && z.Count == 0)
							{
								items.RemoveAt(i);
								n = 0;
							}
						}
						if ((result1 & MergeResult.RegionEndFound) == MergeResult.RegionEndFound)
						{
							e = i;
							if (j is BlockCollection && z.Count == 0)
							{
								items.RemoveAt(i);
								e--;
								n = 0;
							}
						}
					}
                    i += n;
				}
				else
				{
					++i;
					continue;
				}
			}
			else
			{
				++i;
				continue;
			}

			// delete Field range
			if ((result & MergeResult.RegionStartFound) == MergeResult.RegionStartFound &&
			    (result & MergeResult.RegionEndFound) == MergeResult.RegionEndFound)
			{
				// Uses the same whole-owner check as MergeRange to leave the range to the
				// enclosing level. Whether or not the range is merged here, matching is complete
				// and Stopped is returned.
				if (matched)
				{
					if (e >= s)
					{
						var first = items[s] as ElementItem;
						var last = items[e] as ElementItem;
						
						if(first != null && last != null &&
						   first.GetOwner().GetItems().IndexOf(first) == 0 &&
						   last.GetOwner().GetItems().IndexOf(last) == last.GetOwner().GetItems().Count - 1)
							break;

						MergeRegion(items, source, openRegion, ref s, e - s + 1);
					}

					openRegion = null;
					return MergeResult.Stopped;
				}

				// A non-matching region is closed and forgotten, so the search goes on after it.
				openRegion = null;
				result = 0;
			}
			else if ((result & MergeResult.RegionEndFound) == MergeResult.RegionEndFound)
				break;
		}
		return result;
	}

	/// <summary>
	/// Collects fields depth first. MERGEFIELDs are added without looking inside them. Other fields
	/// are searched for nested ones and, with includeSpecial, MERGEREC, MERGESEQ, NEXT and IF
	/// fields are added too. Unlike MergeRange, every collection of a container is visited.
	/// </summary>
	private void CollectFields(IList<FieldElement> fields, IList items, bool includeSpecial)
	{
		foreach (var te in items)
		{
			if (te is FieldElement fs)
			{
				if (fs.GetFieldType() == FieldType.MergeField)
					fields.Add(fs);
				else
				{
					if (includeSpecial && (fs.GetFieldType() == FieldType.MergeRec ||
					          fs.GetFieldType() == FieldType.MergeSeq ||
					          fs.GetFieldType() == FieldType.Next ||
					          fs.GetFieldType() == FieldType.If))
						fields.Add(fs);
					CollectFields(fields, fs.GetChildren(), includeSpecial);
				}
			}
			else if (te is ContainerNode2)
			{
				foreach (var g in ((ContainerNode2) te).GetCollections())
					CollectFields(fields, g, includeSpecial);
			}
		}
	}

	/// <summary>
	/// Finds the region name implied by a data object. An empty result makes Merge use the whole
	/// body.
	/// </summary>
	private string GetDataSourceName(object dataSource)
	{
		if (dataSource is IPropertyBag)
			return (dataSource as IPropertyBag).GetName();

		if (dataSource is IDataReader)
		{
			var t = (dataSource as IDataReader).GetSchemaTable();
			return t != null ? t.TableName : String.Empty;
		}

		if (dataSource is DataSet)
			return (dataSource as DataSet).DataSetName;

		if (dataSource is DataTable)
			return (dataSource as DataTable).TableName;

		if (dataSource is ITypedList)
			return (dataSource as ITypedList).GetListName(null);

		return String.Empty;
	}

	/// <summary>
	/// Merges a source whose region name comes from the object itself.
	/// </summary>
	public void MergeData(object dataSource)
	{
		Merge(dataSource, GetDataSourceName(dataSource));
	}

	/// <summary>
	/// Throws ArgumentNullException for null data.
	/// </summary>
	public void Merge(object dataSource, string regionName)
	{
		if (dataSource == null)
			throw new ArgumentNullException();

		// Wrap picks an adapter by runtime type.
		IPropertyBag source = ObjectSource.Wrap(dataSource);
		if (string.IsNullOrWhiteSpace(regionName))
		{
			// With no region name, the whole body is one region and each record appends one full
			// copy.
			int index = 0;
			MergeRegion(document.GetBodySection(), source, regionName, ref index, document.GetBodySection().Count);
		}
		else
		{
			string openRegion = null;
			bool matched = false;
			// FindRegion leaves openRegion set only when a start marker had no matching end.
			FindRegion(document.GetBodySection(), source, ref regionName, ref openRegion, ref matched);
			if (openRegion != null)
				throw new InvalidOperationException(string.Format(ResourceStringDecoder.GetString(508132759), openRegion));
		}

		// When both DeleteAbsentRows and RemoveUnused are set, leftover MERGEFIELDs anywhere in
		// the document are removed after merging.
		if ((options & (MergeOptions.DeleteAbsentRows | MergeOptions.RemoveUnused)) ==
		    (MergeOptions.DeleteAbsentRows | MergeOptions.RemoveUnused))
			DeleteMergeFields(true, true);
	}

	public int DeleteMergeFields(bool includeNested, bool keepResults)
	{
		int count = 0;
		// The descendants are buffered and reversed before removal, so the sequence is not
		// enumerated while the tree changes. Returns how many fields were removed.
		foreach (FieldElement field in Enumerable.Reverse<ChildElement>(((ChildElement)document).GetDescendants(true, ElementKind2.Field)))
		{
			if (field.GetFieldType() == FieldType.MergeField)
			{
				field.GetParentCollection().Remove(field);
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Lists names in document order, one per field with duplicates kept. Region markers are listed
	/// as prefix, separator and mapped name, and None fields are skipped.
	/// </summary>
	public IEnumerable<string> GetFieldNames()
	{
		var fields = new List<FieldElement>();
		CollectFields(fields, document.GetBodySection(), false);

		var names = new List<string>();
		foreach (var field in fields)
		{
			switch (ParseField(field, out string name, out _, out _))
			{
				case MergeFieldKind.RegionStart:
					names.Add(string.Concat(variablePrefix, ResourceStringDecoder.GetString(508184633), name));
					break;
				case MergeFieldKind.RegionEnd:
					names.Add(string.Concat(expressionPrefix, ResourceStringDecoder.GetString(508184633), name));
					break;
				case MergeFieldKind.None:
					break;
				default:
					names.Add(name);
					break;
			}
		}
		return names;
	}

	public void ClearFields()
	{
		DeleteFieldElements(false);
	}

	/// <summary>
	/// The fields are collected first and then removed from their parent collections, so the
	/// traversal never runs over a changing tree.
	/// </summary>
	public void DeleteFieldElements(bool includeSpecial)
	{
		var fields = new List<FieldElement>();
		CollectFields(fields, document.GetBodySection(), includeSpecial);
		foreach (var field in fields)
			((IList)field.GetParentCollection()).Remove(field);
	}
	
	/// <summary>
	/// A single DataRowView as a one-record source. A missing column gives false. Get returns the
	/// child rows of the named relation as a table source, or null.
	/// </summary>
	private sealed class DataRowViewSource : IPropertyBag
	{
		private DataRowView row;
		private bool read = false;

		public DataRowViewSource(DataRowView row)
		{
			this.row = row;
		}

		/// <summary>
		/// Toggles between true and false. The first call reports the one record, the next ends the
		/// loop in MergeRegion, and a third would report it again.
		/// </summary>
		bool IPropertyBag.MoveNext()
		{
			read = !read;
			return read;
		}

		bool IPropertyBag.TryGetValue2(string name, out object value)
		{
			try
			{
				value = row[name];
				return true;
			}
			catch
			{
				value = null;
				return false;
			}
		}

		IPropertyBag IPropertyBag.Get(string name)
		{
			try
			{
				return row.Row.Table == null 
				       	 ? null 
				       	 : new DataTableSource(row.Row.Table.ChildRelations[name].ChildTable, row.Row.GetChildRows(name).GetEnumerator());
			}
			catch
			{
				return null;
			}
		}
		
		string IPropertyBag.GetName()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Reads values through the object's property descriptors, which are fetched once. Names are
	/// matched ignoring case, and it has no nested regions.
	/// </summary>
	private sealed class CustomTypeSource : IPropertyBag
	{
		private ICustomTypeDescriptor descriptor;
		private PropertyDescriptorCollection properties;
		private bool read = false;

		public CustomTypeSource(ICustomTypeDescriptor descriptor)
		{
			this.descriptor = descriptor;
			properties = descriptor.GetProperties();
		}

		bool IPropertyBag.MoveNext()
		{
			read = !read;
			return read;
		}

		bool IPropertyBag.TryGetValue2(string name, out object value)
		{
			var pd = properties.Find(name, true);
			if (pd == null)
			{
				value = null;
				return false;
			}

			// The value is read from the property owner reported for each descriptor.
			value = pd.GetValue(descriptor.GetPropertyOwner(pd));
			return true;
		}

		IPropertyBag IPropertyBag.Get(string name)
		{
			return null;
		}
		
		string IPropertyBag.GetName()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// A single IDataRecord looked up by column ordinal. Unknown names give false.
	/// </summary>
	private sealed class DataRecordSource : IPropertyBag
	{
		private IDataRecord record;
		private bool read = false;
		
		public DataRecordSource(IDataRecord record)
		{
			this.record = record;
		}

		bool IPropertyBag.MoveNext()
		{
			read = !read;
			return read;
		}

		bool IPropertyBag.TryGetValue2(string name, out object value)
		{
			try
			{
				var ord = record.GetOrdinal(name);
				value = record.GetValue(ord);
				return true;
			}
			catch
			{
				value = null;
				return false;
			}
		}

		IPropertyBag IPropertyBag.Get(string name)
		{
			return null;
		}
		
		string IPropertyBag.GetName()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// A plain object as a one-record source.
	/// </summary>
	private sealed class ObjectSource : IPropertyBag
	{
		private object item;
		private bool read = false;

		public ObjectSource(object item)
		{
			this.item = item;
		}

		bool IPropertyBag.MoveNext()
		{
			read = !read;
			return read;
		}

		bool IPropertyBag.TryGetValue2(string name, out object value)
		{
			try
			{
				// Properties are matched ignoring case, public or not, instance or static, but
				// only when declared on the object's own type.
				var p = item.GetType().GetProperty(name, BindingFlags.GetProperty |
				                                          BindingFlags.IgnoreCase |
				                                          BindingFlags.DeclaredOnly |
				                                          BindingFlags.Instance |
				                                          BindingFlags.Static |
				                                          BindingFlags.Public |
				                                          BindingFlags.NonPublic);
				if (p != null)
				{
					value = p.GetValue(item, null);
					return true;
				}
			}
			catch
			{ /* skip reflection exceptions */}
			value = null;
			return false;
		}

		/// <summary>
		/// A non-null property value is wrapped again, so collections or tables held in properties
		/// can drive nested regions.
		/// </summary>
		IPropertyBag IPropertyBag.Get(string name)
		{
			try
			{
				var p = item.GetType().GetProperty(name, BindingFlags.GetProperty |
				                                          BindingFlags.IgnoreCase |
				                                          BindingFlags.DeclaredOnly |
				                                          BindingFlags.Instance |
				                                          BindingFlags.Static |
				                                          BindingFlags.Public |
				                                          BindingFlags.NonPublic);
				if (p != null)
				{
					var v = p.GetValue(item, null);
					if (v != null)
						return Wrap(v);
				}
			}
			catch
			{ /* skip reflection exceptions */}
			return null;
		}
		
		/// <summary>
		/// Maps a data object to an adapter, and the order of checks matters. A KeyValuePair or an
		/// IEnumerable of pairs, such as a Dictionary&lt;string, object&gt;, is one record. An
		/// enumerable of dictionaries gives one record per dictionary. IDataReader is tested before
		/// IDataRecord, and plain IEnumerable and objects come last so the specific adapters win.
		/// </summary>
		public static IPropertyBag Wrap(object value)
		{
			if (value is KeyValuePair<String, Object>)
				return new KeyValuePairSource((KeyValuePair<String, Object>)value);
			if (value is IEnumerable<KeyValuePair<String, Object>>)
				return new KeyValueEnumerableSource((IEnumerable<KeyValuePair<String, Object>>)value);

			var dictionaries = value as IEnumerable<Dictionary<String, Object>>;
			if (dictionaries != null)
				return new DictionaryEnumerableSource(dictionaries);

			if (value is ICustomTypeDescriptor)
				return new CustomTypeSource((ICustomTypeDescriptor)value);
			if (value is DataRow)
				return new DataRowSource((DataRow)value);
			if (value is DataRowView)
				return new DataRowViewSource((DataRowView)value);
			if (value is DataSet)
				return new DataSetSource((DataSet)value);
			if (value is DataTable)
			{
				var d = (DataTable)value;
				return new DataTableSource(d, d.Rows.GetEnumerator());
			}
			if (value is DataView)
				return new DataViewSource((DataView)value);
			if (value is IDataReader)
				return new DataReaderSource((IDataReader)value);
			if (value is IDataRecord)
				return new DataRecordSource((IDataRecord)value);
			if (value is IPropertyBag)
				return (IPropertyBag)value;
			if (value is IEnumerable)
				return new EnumerableSource((IEnumerable)value);
			return new ObjectSource(value);
		}
		
		string IPropertyBag.GetName()
		{
			return string.Empty;
		}
	} 

	/// <summary>
	/// Rows are read through an enumerator passed in by the caller. Column and relation lookups
	/// ignore case and are built once. TryGetValue2 and Get read rows.Current, so MoveNext must
	/// come first.
	/// </summary>
	private sealed class DataTableSource : IPropertyBag
	{
		private Dictionary<string, DataColumn> columns;
		private Dictionary<string, DataRelation> relations;
		private IEnumerator rows;
		private string tableName;

		public DataTableSource(DataTable table, IEnumerator rows)
		{
			tableName = table.TableName;
			this.rows = rows;
			columns = new Dictionary<string, DataColumn>(StringComparer.InvariantCultureIgnoreCase);
			foreach (DataColumn i in table.Columns)
				columns.Add(i.ColumnName, i);

			relations = new Dictionary<string, DataRelation>(StringComparer.InvariantCultureIgnoreCase);
			// A relation can be reached by its own name or by the child table's name. If two
			// relations point at the same table, the first one keeps the table name.
			foreach (DataRelation r in table.ChildRelations)
			{
				relations.Add(r.RelationName, r);
				if (!relations.ContainsKey(r.ChildTable.TableName))
					relations.Add(r.ChildTable.TableName, r);
			}
		}

		bool IPropertyBag.MoveNext()
		{
			return rows.MoveNext();
		}

		bool IPropertyBag.TryGetValue2(string name, out object value)
		{
			if (columns.TryGetValue(name, out var c))
			{
				var r = (DataRow) rows.Current;
				value = r[c];
				return true;
			}
			value = null;
			return false;
		}

		IPropertyBag IPropertyBag.Get(string name)
		{
			if (relations.TryGetValue(name, out var r))
			{
				var row = (DataRow) rows.Current;

				// The child rows of the current row become a new source for the nested region.
				return new DataTableSource(r.ChildTable, row.GetChildRows(r).GetEnumerator());
			}
			return null;
		}
		
		string IPropertyBag.GetName()
		{
			return tableName;
		}
	}
	
	/// <summary>
	/// Like DataTableSource, but the rows are DataRowViews from the view, so its filter and sort
	/// order apply. Its name is empty.
	/// </summary>
	private sealed class DataViewSource : IPropertyBag
	{
		private Dictionary<string, DataColumn> columns;
		private Dictionary<string, DataRelation> relations;
		private IEnumerator rows;

		public DataViewSource(DataView view)
		{
			rows = view.GetEnumerator();

			var t = view.Table;
			
			columns = new Dictionary<string, DataColumn>(StringComparer.InvariantCultureIgnoreCase);
			foreach (DataColumn i in t.Columns)
				columns.Add(i.ColumnName, i);

			relations = new Dictionary<string, DataRelation>(StringComparer.InvariantCultureIgnoreCase);
			foreach (DataRelation r in t.ChildRelations)
			{
				relations.Add(r.RelationName, r);
				if (!relations.ContainsKey(r.ChildTable.TableName))
					relations.Add(r.ChildTable.TableName, r);
			}
		}

		bool IPropertyBag.MoveNext()
		{
			return rows.MoveNext();
		}

		bool IPropertyBag.TryGetValue2(string name, out object value)
		{
			if (columns.TryGetValue(name, out var c))
			{
				var r = (DataRowView) rows.Current;
				value = r.Row[c];
				return true;
			}
			value = null;
			return false;
		}

		IPropertyBag IPropertyBag.Get(string name)
		{
			if (relations.TryGetValue(name, out var r))
			{
				var rowView = (DataRowView) rows.Current;

				return new DataTableSource(r.ChildTable, rowView.Row.GetChildRows(r).GetEnumerator());
			}
			return null;
		}
		
		string IPropertyBag.GetName()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Each element of the sequence is one record. Properties are read by reflection on the current
	/// element's runtime type, with the same rules as ObjectSource.
	/// </summary>
	private sealed class EnumerableSource : IPropertyBag
	{
		private IEnumerator items;

		public EnumerableSource(IEnumerable items)
		{
			this.items = items.GetEnumerator();
		}

		bool IPropertyBag.MoveNext()
		{
			return items.MoveNext();
		}

		bool IPropertyBag.TryGetValue2(string name, out object value)
		{
			// A null element throws inside the try and is reported as a missing value.
			var t = items.Current;
			try
			{
				var p = t.GetType().GetProperty(name, BindingFlags.GetProperty |
				                                           BindingFlags.IgnoreCase |
				                                           BindingFlags.DeclaredOnly |
				                                           BindingFlags.Instance |
				                                           BindingFlags.Static |
				                                           BindingFlags.Public |
				                                           BindingFlags.NonPublic);
				if (p != null)
				{
					value = p.GetValue(t, null);
					return true;
				}
			}
			catch
			{ /* skip reflection exceptions */}
			value = null;
			return false;
		}

		IPropertyBag IPropertyBag.Get(string name)
		{
			var t = items.Current;
			try
			{
				var p = t.GetType().GetProperty(name, BindingFlags.GetProperty |
				                                           BindingFlags.IgnoreCase |
				                                           BindingFlags.DeclaredOnly |
				                                           BindingFlags.Instance |
				                                           BindingFlags.Static |
				                                           BindingFlags.Public |
				                                           BindingFlags.NonPublic);
				if (p != null)
				{
					var v = p.GetValue(t, null);
					if (v != null)
						return ObjectSource.Wrap(v);
				}
			}
			catch
			{ /* skip reflection exceptions */}
			return null;
		}
		
		string IPropertyBag.GetName()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// A sequence of pairs as a single record. Each lookup scans the pairs and uses the first key
	/// that matches ignoring case.
	/// </summary>
	private sealed class KeyValueEnumerableSource : IPropertyBag
	{
		private readonly IEnumerable<KeyValuePair<String, Object>> pairs;
		private bool read = false;

		public KeyValueEnumerableSource(IEnumerable<KeyValuePair<String, Object>> pairs)
		{
			this.pairs = pairs;
		}

		bool IPropertyBag.MoveNext()
		{
			read = !read;
			return read;
		}

		bool IPropertyBag.TryGetValue2(string name, out object value)
		{
			foreach (var i in pairs)
			{
				if (string.Equals(i.Key, name, StringComparison.OrdinalIgnoreCase))
				{
					value = i.Value;
					return true;
				}
			}
			value = null;
			return false;
		}

		IPropertyBag IPropertyBag.Get(string name)
		{
			foreach (var i in pairs)
			{
				if (string.Equals(i.Key, name, StringComparison.OrdinalIgnoreCase))
					return i.Value != null ? ObjectSource.Wrap(i.Value) : null;
			}
			return null;
		}
		
		string IPropertyBag.GetName()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Each dictionary is one record. Lookups use that dictionary's own key comparer.
	/// </summary>
	private sealed class DictionaryEnumerableSource : IPropertyBag
	{
		private readonly IEnumerator<Dictionary<String, Object>> items;

		public DictionaryEnumerableSource(IEnumerable<Dictionary<string, object>> items)
		{
			this.items = items.GetEnumerator();
		}

		bool IPropertyBag.MoveNext()
		{
			return items.MoveNext();
		}

		bool IPropertyBag.TryGetValue2(string name, out object value)
		{
			if (items.Current.TryGetValue(name, out value))
				return true;

			value = null;
			return false;
		}

		IPropertyBag IPropertyBag.Get(string name)
		{
			if (!items.Current.TryGetValue(name, out object an))
				return null;

			return an == null ? null : ObjectSource.Wrap(an);
		}
		
		string IPropertyBag.GetName()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// A single key/value pair as a one-record source that knows only that key.
	/// </summary>
	private sealed class KeyValuePairSource : IPropertyBag
	{
		private KeyValuePair<String, Object> pair;
		private bool read = false;

		public KeyValuePairSource(KeyValuePair<String, Object> pair)
		{
			this.pair = pair;
		}

		bool IPropertyBag.MoveNext()
		{
			read = !read;
			return read;
		}

		bool IPropertyBag.TryGetValue2(string name, out object value)
		{
			if (string.Equals(pair.Key, name, StringComparison.OrdinalIgnoreCase))
			{
				value = pair.Value;
				return true;
			}
			
			value = null;
			return false;
		}

		IPropertyBag IPropertyBag.Get(string name)
		{
			return null;
		}
		
		string IPropertyBag.GetName()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Each Read is one record. Ordinals are cached by name ignoring case, and a failed lookup is
	/// not cached, so it is tried again on the next call.
	/// </summary>
	private sealed class DataReaderSource : IPropertyBag
	{
		private IDataReader reader;
		private Dictionary<string, int> ordinals;

		public DataReaderSource(IDataReader reader)
		{
			this.reader = reader;
			ordinals = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);
		}

		bool IPropertyBag.MoveNext()
		{
			return reader.Read();
		}

		bool IPropertyBag.TryGetValue2(string name, out object value)
		{
			if (!ordinals.TryGetValue(name, out var ord))
				try
				{
					ord = reader.GetOrdinal(name);
					ordinals.Add(name, ord);
				}
				catch
				{
					value = null;
					return false;
				}
			
			// Database nulls come back as the DBNull value, which GetFieldValue turns into empty
			// text.
			value = reader.GetValue(ord);
			return true;
		}

		IPropertyBag IPropertyBag.Get(string name)
		{
			return null;
		}
		
		string IPropertyBag.GetName()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// A single DataRow. Values and child relations are looked up by name, and failures give false
	/// or null.
	/// </summary>
	private sealed class DataRowSource : IPropertyBag
	{
		private DataRow row;
		private bool read = false;

		public DataRowSource(DataRow row)
		{
			this.row = row;
		}

		bool IPropertyBag.MoveNext()
		{
			read = !read;
			return read;
		}

		bool IPropertyBag.TryGetValue2(string name, out object value)
		{
			try
			{
				value = row[name];
				return true;
			}
			catch
			{
				value = null;
				return false;
			}
		}

		IPropertyBag IPropertyBag.Get(string name)
		{
			try
			{
				return row.Table == null 
				       	 ? null 
				       	 : new DataTableSource(row.Table.ChildRelations[name].ChildTable, row.GetChildRows(name).GetEnumerator());
			}
			catch
			{
				return null;
			}
		}
		
		string IPropertyBag.GetName()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// A DataSet as a one-record source with no field values. Get returns the named table as a
	/// nested region, and GetName returns the data set name, which MergeData uses as the region to
	/// find.
	/// </summary>
	private sealed class DataSetSource : IPropertyBag
	{
		private DataSet dataSet;
		private bool read = false;

		public DataSetSource(DataSet dataSet)
		{
			this.dataSet = dataSet;
		}

		bool IPropertyBag.MoveNext()
		{
			read = !read;
			return read;
		}

		bool IPropertyBag.TryGetValue2(string name, out object value)
		{
			value = null;
			return false;
		}

		IPropertyBag IPropertyBag.Get(string name)
		{
			if (dataSet.Tables.Contains(name))
			{
				var r = dataSet.Tables[name];
				return new DataTableSource(r, r.Rows.GetEnumerator());
			}
			return null;
		}
		
		string IPropertyBag.GetName()
		{
			return dataSet.DataSetName;
		}
	}
#endregion
}
