/*
 * Stores one optional border Dimension per side chosen by a BorderSides mask, in a values array
 * kept parallel to sideTypes, which the constructor builds from the mask in enum order. Writes
 * through Apply, Set, ClearSides and SetOwnValue touch only this object's own values. Reads
 * through the indexer, GetValue, ToValueArray and enumeration defer entirely to parent when one is
 * attached, so own values are then ignored. An unset side reads as Dimension.Empty through the
 * indexer but as null through GetValue and GetOwnValue.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using PrivovanSoft.Document;

internal sealed class BorderCollection : IEnumerable
{
	internal BorderCollection(BorderSides borderedTable)
	{
		sides = borderedTable;
		// values[i] belongs to sideTypes[i]; a mask with three bits set gives three slots.
		sideTypes = SidesOf(borderedTable).ToArray();
		values = new Dimension?[sideTypes.Length];
		Reset();
	}

	[IndexerName("Z")]
	public Dimension this[PrivovanSoft.Document.SingleBorderType borderType]
	{
		get
		{
			if (parent != null)
			{
				return parent.tZFgZ(borderType) ?? Dimension.Empty;
			}
			return GetOwnValue(borderType) ?? Dimension.Empty;
		}
	}

	/// <summary>
	/// Looks only at own values, so a collection that gets all its sides from parent can still
	/// report false.
	/// </summary>
	internal bool HasAnyValue()
	{
		Dimension?[] array35 = values;
		for (int i = 0; i < array35.Length; i++)
		{
			if (array35[i].HasValue)
			{
				return true;
			}
		}
		return false;
	}

	internal Dimension? GetOwnValue(PrivovanSoft.Document.SingleBorderType borderType)
	{
		// Sides outside the mask return null here; without this check Array.IndexOf would give -1
		// and the array access would throw.
		if (sides.HasFlag((BorderSides)(1 << (int)borderType)))
		{
			return values[Array.IndexOf(sideTypes, borderType)];
		}
		return null;
	}

	internal void SetOwnValue(PrivovanSoft.Document.SingleBorderType borderType, Dimension value)
	{
		// There is no mask check here, so the side must be one of Sides(); otherwise the index is
		// -1 and the access throws.
		values[Array.IndexOf(sideTypes, borderType)] = new Dimension?(value);
	}

	internal Dimension? GetValue(PrivovanSoft.Document.SingleBorderType borderType)
	{
		// Unlike the indexer, this reports unset or out-of-mask sides as null, and it checks the
		// mask before asking parent.
		if (sides.HasFlag((BorderSides)(1 << (int)borderType)))
		{
			if (parent != null)
			{
				return parent.tZFgZ(borderType);
			}
			return GetOwnValue(borderType);
		}
		return null;
	}

	internal Dimension[] ToValueArray()
	{
		Dimension[] array = new Dimension[sideTypes.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = this[sideTypes[i]];
		}
		return array;
	}

	public IEnumerable<PrivovanSoft.Document.SingleBorderType> Sides()
	{
		return sideTypes;
	}

	public void Set(BorderSides applyBorders, LineJoin2 style, ArgbColor color, double tableBorderWidthMultiplicity, double normalBorderWidthMultiplicity)
	{
		Apply(applyBorders, style, color, tableBorderWidthMultiplicity, normalBorderWidthMultiplicity);
	}

	/// <summary>
	/// Leaves the normal width multiplicity at 0.0.
	/// </summary>
	public void Set(BorderSides applyBorders, LineJoin2 style, ArgbColor color, double tableBorderWidthMultiplicity)
	{
		Apply(applyBorders, style, color, tableBorderWidthMultiplicity, 0.0);
	}

	public void Reset()
	{
		ClearSides(BorderSides.All);
	}

	/// <summary>
	/// Only sides present both in this collection and in applyBorders are cleared; extra bits in
	/// applyBorders are ignored.
	/// </summary>
	public void ClearSides(BorderSides applyBorders)
	{
		for (int i = 0; i < sideTypes.Length; i++)
		{
			BorderSides bpq = (BorderSides)(1 << (int)sideTypes[i]);
			if ((applyBorders & bpq) == bpq)
			{
				values[i] = null;
			}
		}
	}

	/// <summary>
	/// Each matching side gets its own Dimension built from the same arguments, replacing any
	/// earlier value; sides outside this collection are skipped.
	/// </summary>
	public void Apply(BorderSides applyBorders, LineJoin2 style, ArgbColor color, double tableBorderWidthMultiplicity, double normalBorderWidthMultiplicity)
	{
		for (int i = 0; i < sideTypes.Length; i++)
		{
			BorderSides bpq = (BorderSides)(1 << (int)sideTypes[i]);
			if ((applyBorders & bpq) == bpq)
			{
				values[i] = new Dimension?(new Dimension(style, color, tableBorderWidthMultiplicity, normalBorderWidthMultiplicity));
			}
		}
	}

	public void Apply(BorderSides applyBorders, LineJoin2 style, ArgbColor color, double tableBorderWidthMultiplicity)
	{
		Apply(applyBorders, style, color, tableBorderWidthMultiplicity, 0.0);
	}

	public static IEnumerable<PrivovanSoft.Document.SingleBorderType> SidesOf(BorderSides value)
	{
		List<PrivovanSoft.Document.SingleBorderType> list = new List<PrivovanSoft.Document.SingleBorderType>();
		Array types = Enum.GetValues(typeof(PrivovanSoft.Document.SingleBorderType));
		// Enum.GetValues returns members sorted by value, which fixes the order of sideTypes and
		// so of ToValueArray and enumeration.
		foreach (PrivovanSoft.Document.SingleBorderType item36 in types)
		{
			if (value.HasFlag((BorderSides)(1 << (int)item36)))
			{
				list.Add(item36);
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Enumerates a snapshot of effective values, so changes made during enumeration are not seen.
	/// </summary>
	public IEnumerator GetEnumerator()
	{
		Dimension[] array = new Dimension[sideTypes.Length];
		for (int i = 0; i < sideTypes.Length; i++)
		{
			array[i] = this[sideTypes[i]];
		}
		return array.GetEnumerator();
	}

	/// <summary>
	/// The copy keeps the mask and its own values but starts with no parent, so its reads come from
	/// its own values.
	/// </summary>
	internal BorderCollection Clone()
	{
		return new BorderCollection(sides)
		{
			values = (Dimension?[])values.Clone()
		};
	}

	internal IBorderSource parent;

	private BorderSides sides;

	private PrivovanSoft.Document.SingleBorderType[] sideTypes;

	private Dimension?[] values;
}
