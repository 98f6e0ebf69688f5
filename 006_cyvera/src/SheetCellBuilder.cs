/*
 * Builds the label nodes for one list block. The constructor advances shared per-palette counters
 * chosen by the block's state and resolves nine level numbers. It then appends one label, or, when
 * tracking changes and the numbering differs, a label for the previous numbers followed by one for
 * the current numbers. AppendLabel formats each level, fills the level template, and may add a tab
 * or space node. IDocumentContext lookups go to the format's profile, then the tail node, then the
 * trailing node.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class SheetCellBuilder : IDocumentContext
{
	/// <summary>
	/// Nine resolved counters, one per level, exposed by GetValues.
	/// </summary>
	private int[] levelNumbers;

	private BlockCollection block;

	internal SheetCellBuilder(BlockCollection block, Dictionary<ColorPalette, int?[]>[] numberSets, bool trackChanges)
	{
		cellList = new NodeList2(block, ElementKind2.Text, ElementKind2.Tab, ElementKind2.Break, ElementKind2.Field, ElementKind2.Symbol);
		this.block = block;
		ColorPalette palette = block.GetTailNode().ieg();
		StyleProperties style = block.GetTailNode().ief();
		int?[] current;
		int?[] previous = null;
		// Pending or collapsed blocks advance only set 0, and active or finished blocks only set
		// 1. Any other state advances both, which gives the previous numbering to compare with.
		// ComputeLevelNumbers changes the shared dictionary arrays, so builders must be
		// constructed in block order.
		if (block.IsPending() || block.IsCollapsed())
		{
			current = ComputeLevelNumbers(numberSets[0]);
		}
		else if (block.IsActive() || block.IsFinished())
		{
			current = ComputeLevelNumbers(numberSets[1]);
		}
		else
		{
			previous = ComputeLevelNumbers(numberSets[0]);
			current = ComputeLevelNumbers(numberSets[1]);
		}
		levelNumbers = new int[9];
		for (int i = 0; i < 9; i++)
		{
			// A level with no counter yet takes its start from palette.iid()[i].Columns().
			levelNumbers[i] = ((!current[i].HasValue) ? palette.iid()[i].Columns() : current[i].Value);
		}
		// Numbering is compared element by element on the nullable counters. If they match, a
		// single label is produced.
		if (trackChanges && previous != null && !current.SequenceEqual(previous))
		{
			int[] array2 = new int[9];
			for (int j = 0; j < 9; j++)
			{
				array2[j] = ((!previous[j].HasValue) ? palette.iid()[j].Columns() : previous[j].Value);
			}
			// Both labels use this colour. Only the previous label sets Autoload, and only the
			// current one sets Layout Single and Fallback.
			ArgbColor s = new ArgbColor(0, 120, 212);
			BodyResult r = style.Borders().Copy();
			r.DefaultMode(s);
			r.Autoload(true);
			AppendLabel(array2, r, true);
			BodyResult r2 = style.Borders().Copy();
			r2.DefaultMode(s);
			r2.Layout(LayoutKind.Single);
			r2.Fallback(s);
			AppendLabel(levelNumbers, r2, false);
		}
		else
		{
			AppendLabel(levelNumbers, style.Borders(), false);
		}
	}

	public NodeList2 Items()
	{
		return cellList;
	}

	public IList<int> GetValues()
	{
		return levelNumbers;
	}

	public BlockCollection GetOwner()
	{
		return block;
	}

	/// <summary>
	/// Replaces the decoded prefix followed by the level number 1 to 9 with values[i]. values must
	/// hold at least nine entries.
	/// </summary>
	internal static string ReplaceColumnNames(string template, string[] values)
	{
		for (int i = 0; i < 9; i++)
		{
			template = template.Replace(ResourceStringDecoder.GetString(508195112) + (i + 1), values[i]);
		}
		return template;
	}

	/// <summary>
	/// Gets or creates the counter array for the tail's palette and returns that same array, so the
	/// changes below persist across blocks.
	/// </summary>
	private int?[] ComputeLevelNumbers(Dictionary<ColorPalette, int?[]> numberSets)
	{
		ColorPalette palette = block.GetTailNode().ieg();
		int level = block.GetTailNode().iee();
		StyleProperties style = block.GetTailNode().ief();
		if (!numberSets.TryGetValue(palette, out var value))
		{
			value = new int?[9];
			numberSets.Add(palette, value);
		}
		// Ancestor levels that have no value yet start at their palette Columns().
		for (int i = 0; i < level; i++)
		{
			if (!value[i].HasValue)
			{
				value[i] = palette.iid()[i].Columns();
			}
		}
		// Clears a deeper level j when its nonzero Indent() lies in [level+1, j], so it restarts
		// after this item.
		for (int j = level + 1; j < 9; j++)
		{
			int num = palette.iid()[j].Indent();
			if (num != 0 && num >= level + 1 && num < j + 1)
			{
				value[j] = null;
			}
		}
		// Increments an existing counter unless style.Z().D has a value. Otherwise it resets to
		// style.Columns(). Example: with Columns() 1 at level 1, counters [3, null] become [3, 1],
		// and the next call gives [3, 2].
		if (value[level].HasValue && !style.Z().D.HasValue)
		{
			value[level]++;
		}
		else
		{
			value[level] = style.Columns();
		}
		return value;
	}

	private void AppendLabel(int[] numbers, BodyResult format, bool deleted)
	{
		string[] array = new string[9];
		for (int i = 0; i < 9; i++)
		{
			StyleProperties candidate;
			// The current level uses the tail node's own style. Other levels prefer tail.Z()[i]
			// and fall back to the palette's entry, and a level with neither gets an empty string.
			if (i != block.GetTailNode().iee())
			{
				candidate = block.GetTailNode().Z()?[i] ?? block.GetTailNode().ieg()?.iid()?[i];
			}
			else
			{
				candidate = block.GetTailNode().ief();
			}
			StyleProperties levelStyle = candidate;
			if (levelStyle == null)
			{
				array[i] = string.Empty;
				continue;
			}
			switch (levelStyle.Alignment())
			{
			case ParagraphStyle.Bullet:
				array[i] = levelStyle.FontName();
				break;
			case ParagraphStyle.Decimal:
				array[i] = numbers[i].ToString();
				break;
			case ParagraphStyle.UpperLetter:
			case ParagraphStyle.LowerLetter:
			{
				// 1 gives a, 26 gives z, 27 gives aa, and 28 gives bb (the letter repeats). Values
				// of 0 or below are treated as 1.
				short num = 26;
				int num2 = Math.Max(0, numbers[i] - 1);
				string text = new string((char)(97 + num2 % num), num2 / num + 1);
				if (levelStyle.Alignment() == ParagraphStyle.UpperLetter)
				{
					text = text.ToUpperInvariant();
				}
				array[i] = text;
				break;
			}
			case ParagraphStyle.UpperRoman:
			case ParagraphStyle.LowerRoman:
			{
				// Italic() makes the roman, ordinal and word forms fall back to plain digits.
				if (levelStyle.Italic())
				{
					array[i] = numbers[i].ToString();
					break;
				}
				string text = ((levelStyle.Alignment() == ParagraphStyle.LowerRoman) ? NumberWords.ToLowerRoman(numbers[i]) : NumberWords.ToRoman(numbers[i]));
				array[i] = text;
				break;
			}
			case ParagraphStyle.Ordinal:
			{
				if (levelStyle.Italic())
				{
					array[i] = numbers[i].ToString();
					break;
				}
				string text = NumberWords.ToOrdinalNumber(numbers[i]);
				array[i] = text;
				break;
			}
			case ParagraphStyle.OrdinalText:
			{
				if (levelStyle.Italic())
				{
					array[i] = numbers[i].ToString();
					break;
				}
				string text = NumberWords.ToOrdinalWords(numbers[i]);
				array[i] = text;
				break;
			}
			case ParagraphStyle.CardinalText:
			{
				if (levelStyle.Italic())
				{
					array[i] = numbers[i].ToString();
					break;
				}
				string text = NumberWords.ToCardinal(numbers[i]);
				array[i] = text;
				break;
			}
			default:
				array[i] = string.Empty;
				break;
			}
		}
		StyleProperties ief = block.GetTailNode().ief();
		// The copy carries Fallback, Layout and Mode explicitly. Visible and Highlight are carried
		// only when the current level is Bullet or None.
		BodyResult r = format.Copy();
		r.Fallback(format.Fallback());
		r.Layout(format.Layout());
		r.Mode(format.Mode());
		ParagraphStyle kind = ief.Alignment();
		if (kind == ParagraphStyle.Bullet || kind == ParagraphStyle.None)
		{
			r.Visible(format.Visible());
			r.Highlight(format.Highlight());
		}
		// The template is the current level's FontName(), filled with all nine level strings.
		string labelText = ReplaceColumnNames(block.GetTailNode().ief().FontName(), array);
		NodeList2 items = Items();
		TextElement2 pc = new TextElement2(((ChildElement)block).Z(), labelText);
		pc.Z(r);
		pc.Z(block.GetParentLink()?.lee());
		items.Add(pc);
		((CacheKey)r).Z((IDocumentContext)null);
		((CacheKey)r).Z((IDocumentContext)this);
		// A separator is added only for a label that is not the deleted one, after at least one
		// item, and when the justification is not Nothing. Tab adds a BreakElement and Space adds
		// a one-space text node.
		if (!(deleted || Items().Count == 0 || ief.Justification() == ParagraphAlignment.Nothing))
		{
			r = r.Copy();
			r.Compact(format.Compact());
			r.Autoload(format.Autoload());
			switch (ief.Justification())
			{
			case ParagraphAlignment.Tab:
			{
				NodeList2 items2 = Items();
				BreakElement n = new BreakElement(((ChildElement)block).Z(), BreakKind.Tab);
				n.Attach(r);
				n.Z(block.GetParentLink()?.lee());
				items2.Add(n);
				break;
			}
			case ParagraphAlignment.Space:
			{
				NodeList2 items3 = Items();
				TextElement2 pc2 = new TextElement2(((ChildElement)block).Z(), ' ');
				pc2.Z(r);
				pc2.Z(block.GetParentLink()?.lee());
				items3.Add(pc2);
				break;
			}
			}
			((CacheKey)r).Z((IDocumentContext)null);
			((CacheKey)r).Z((IDocumentContext)this);
		}
	}

	/// <summary>
	/// The key is treated as a BodyResult. Its profile is tried first, then the tail node, and the
	/// trailing node answers last.
	/// </summary>
	T IDocumentContext.ResolveValue<T>(CacheKey key, ContentResolver<T> resolver, object[] args)
	{
		if ((key as BodyResult).Profile() != null && (key as BodyResult).Profile().W8Fgu<T>(key, resolver, out var value, args))
		{
			return value;
		}
		if (block.GetTailNode().u<T>(key, resolver, out value, args))
		{
			return value;
		}
		return block.GetTrailingNode().Z<T>(resolver, args);
	}

	bool? IDocumentContext.ResolveValue(CacheKey key, ContentResolver<bool?> resolver, object[] args)
	{
		return ((IDocumentContext)this).ResolveValue<bool?>(key, resolver, args);
	}

	DocumentModel IDocumentContext.ResolveValue()
	{
		return ((ChildElement)block).Z();
	}
}
