/*
 * Holds a kind, a unit, a size and an extent, where size and extent may not be negative, and
 * derives a size that depends on the kind. Equality and hashing use all four fields. IsSameKind
 * ignores the unit. CompareTo ranks values by size scaled by the kind's numeric value.
 */
using System;

internal struct Dimension : IEquatable<Dimension>, IComparable
{
	/// <summary>
	/// Kind None with zero size and zero extent; CompareTo sorts it before any other value.
	/// </summary>
	public static readonly Dimension Empty = new Dimension(LineJoin2.None, ArgbColor.q, 0.0, 0.0);

	private LineJoin2 kind;

	private ArgbColor unit;

	private double size;

	private double extent;

	/// <summary>
	/// Throws ArgumentException when size or extent is negative; zero is accepted for both.
	/// </summary>
	public Dimension(LineJoin2 kind, ArgbColor unit, double size, double extent)
	{
		this.kind = kind;
		this.unit = unit;
		if (size < 0.0)
		{
			throw new ArgumentException();
		}
		this.size = size;
		if (extent < 0.0)
		{
			throw new ArgumentException();
		}
		this.extent = extent;
	}

	public Dimension(LineJoin2 kind, ArgbColor unit, double size)
		: this(kind, unit, size, 0.0)
	{
	}

	public LineJoin2 GetKind()
	{
		return this.kind;
	}

	public ArgbColor GetUnit()
	{
		return this.unit;
	}

	public double GetSize()
	{
		return this.size;
	}

	/// <summary>
	/// Applies a fixed formula per kind. For size 10 it gives 11.2 for PostscriptType1FD, 50 for
	/// OpenTypeCFF and 23 for OpenTypeTTVariant. None yields 0, and kinds not listed return the
	/// size unchanged.
	/// </summary>
	internal double ComputeSize()
	{
		switch (this.kind)
		{
		case LineJoin2.None:
			return 0.0;
		case LineJoin2.PostscriptType1FD:
		case LineJoin2.PostscriptType2FD:
			return this.size + 2.0 - 0.8;
		case LineJoin2.OpenTypeCFF:
			return this.size * 5.0;
		case LineJoin2.CFF:
			return this.size * 3.0;
		case LineJoin2.OpenTypeTT:
			return this.size + 4.0 - 1.0;
		case LineJoin2.PostscriptType1FDVariant:
		case LineJoin2.PostscriptType2FDVariant:
			return this.size * 2.0;
		case LineJoin2.OpenTypeCFFVariant:
			return this.size * 3.0;
		case LineJoin2.PostscriptType1Font:
		case LineJoin2.PostscriptType2FF:
			return this.size + 3.0 - 0.8;
		case LineJoin2.OpenTypeTTVariant:
			return this.size * 2.0 + 4.0 - 1.0;
		case LineJoin2.PostscriptType1CFF:
			return this.size * 2.0 + 1.5;
		case LineJoin2.PostscriptType2CFF:
			return this.size * 2.0 + 1.5;
		default:
			return this.size;
		}
	}

	public double GetExtent()
	{
		return this.extent;
	}

	public void SetExtent(double value)
	{
		if (value < 0.0)
		{
			throw new ArgumentException();
		}
		this.extent = value;
	}

	/// <summary>
	/// Kinds whose numeric value is at or below None report no extent, whatever value is stored.
	/// </summary>
	internal double GetEffectiveExtent()
	{
		if (this.GetKind() <= LineJoin2.None)
		{
			return 0.0;
		}
		return this.extent;
	}

	/// <summary>
	/// Never matches when this value is None or Unknown, even against an identical value; the unit
	/// is not compared.
	/// </summary>
	internal bool IsSameKind(Dimension other)
	{
		if (this.GetKind() == LineJoin2.None || this.GetKind() == LineJoin2.Unknown)
		{
			return false;
		}
		return this.GetKind() == other.GetKind() && this.GetSize() == other.GetSize() && this.GetExtent() == other.GetExtent();
	}

	public static bool operator ==(Dimension left, Dimension right)
	{
		return left.GetKind() == right.GetKind() && left.GetUnit() == right.GetUnit() && left.GetSize() == right.GetSize() && left.GetExtent() == right.GetExtent();
	}

	public static bool operator !=(Dimension left, Dimension right)
	{
		return !(left == right);
	}

	public override bool Equals(object obj)
	{
		if (obj is Dimension)
		{
			return this.Equals((Dimension)obj);
		}
		return false;
	}

	public bool Equals(Dimension other)
	{
		return this == other;
	}

	public override int GetHashCode()
	{
		return HashCombiner.Z(new int[] { this.kind.GetHashCode(), this.unit.GetHashCode(), this.size.GetHashCode(), this.extent.GetHashCode() });
	}

	/// <summary>
	/// A left value that is Empty, None or Unknown sorts first; after that, such a right value
	/// sorts last. Otherwise the key is size × 8 × kind value. Sizes 3 and 2 with kind values 2 and
	/// 3 both give 48, so the larger kind value decides. The argument must be a Dimension, because
	/// the unboxing cast fails otherwise.
	/// </summary>
	public int CompareTo(object obj)
	{
		Dimension first = this;
		Dimension second = (Dimension)obj;
		if (first == Empty || first.GetKind() == LineJoin2.None || first.GetKind() == LineJoin2.Unknown)
		{
			return -1;
		}
		if (second == Empty || second.GetKind() == LineJoin2.None || second.GetKind() == LineJoin2.Unknown)
		{
			return 1;
		}
		double num = first.GetSize() * 8.0 * (int)first.GetKind();
		double num2 = second.GetSize() * 8.0 * (int)second.GetKind();
		if (num > num2)
		{
			return 1;
		}
		if (num < num2)
		{
			return -1;
		}
		if ((int)first.GetKind() > (int)second.GetKind())
		{
			return 1;
		}
		if ((int)first.GetKind() < (int)second.GetKind())
		{
			return -1;
		}
		return 0;
	}
}
