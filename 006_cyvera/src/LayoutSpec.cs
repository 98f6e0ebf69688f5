/*
 * Immutable value holding Glyph segments, their int indices, a RunMetrics style, a flags word, a
 * weight and an optional offset. The arrays are stored as given, not copied. The single-glyph
 * constructor wraps its values in one-element arrays. The indices-only constructor uses an empty
 * segment array with zero flags and weight, so IsEmpty, which looks only at segments, reports it
 * empty even when indices are present.
 */
using System;
using System.Linq;

internal readonly struct LayoutSpec
{
	private readonly Glyph[] segments;

	private readonly int[] indices;

	private readonly RunMetrics style;

	private readonly int flags;

	private readonly double weight;

	private readonly double offset;

	public LayoutSpec(Glyph[] segments, int[] indices, RunMetrics style, int flags, double weight, double offset = 0.0)
	{
		this.segments = segments;
		this.indices = indices;
		this.style = style;
		this.flags = flags;
		this.weight = weight;
		this.offset = offset;
	}

	public LayoutSpec(Glyph segment, int index, RunMetrics style, int flags, double weight, double offset = 0.0)
		: this(new Glyph[1] { segment }, new int[1] { index }, style, flags, weight, offset)
	{
	}

	public LayoutSpec(int[] indices, RunMetrics style)
		: this(Array.Empty<Glyph>(), indices, style, 0, 0.0)
	{
	}

	public Glyph[] GetSegments()
	{
		return segments;
	}

	public int[] GetIndices()
	{
		return indices;
	}

	public bool IsEmpty()
	{
		return GetSegments().Length == 0;
	}

	public bool IsSingle()
	{
		// True only when both arrays hold exactly one element.
		if (GetIndices().Length == 1)
		{
			return GetSegments().Length == 1;
		}
		return false;
	}

	public int GetFirstIndex()
	{
		// Throws IndexOutOfRangeException on an empty array; for the indices-only form,
		// GetFirstSegment always throws.
		return GetIndices()[0];
	}

	public Glyph GetFirstSegment()
	{
		return GetSegments()[0];
	}

	public RunMetrics GetStyle()
	{
		return style;
	}

	public int GetFlags()
	{
		return flags;
	}

	public bool IsFlagged()
	{
		// Only bit 0 counts: flags 3 gives true, flags 2 gives false.
		return (GetFlags() & 1) != 0;
	}

	public double GetWeight()
	{
		return weight;
	}

	public double GetOffset()
	{
		return offset;
	}

	public override string ToString()
	{
		// The offset part is added only when the offset is nonzero; the indices are turned into
		// characters through CharClass2.Z.
		return string.Format(ResourceStringDecoder.GetString(508157288), new string(CharClass2.Z(GetIndices()).ToArray()), (GetOffset() != 0.0) ? string.Format(ResourceStringDecoder.GetString(508157273), GetOffset()) : string.Empty, GetWeight(), GetStyle(), IsFlagged() ? ResourceStringDecoder.GetString(508157232) : ResourceStringDecoder.GetString(508157222), GetFlags());
	}
}
