/*
 * An immutable value holding four corner points as Mode values. It is built from explicit corners,
 * from min/max coordinates, or from an origin plus a size; the last two give corners in the order
 * (minX,minY), (maxX,minY), (maxX,maxY), (minX,maxY). Extents are taken over all four corners, so
 * they hold for corners given in any order. Equality and hashing compare the corners by position,
 * so the same rectangle listed from a different starting corner is not equal.
 */
using System;

internal struct QuadBounds : IEquatable<QuadBounds>
{
	public QuadBounds(Mode first, Mode second, Mode third, Mode fourth)
	{
		this.first = first;
		this.second = second;
		this.third = third;
		this.fourth = fourth;
	}

	/// <summary>
	/// Example: (0, 0, 4, 2) gives the corners (0,0), (4,0), (4,2), (0,2).
	/// </summary>
	public QuadBounds(double minX, double minY, double maxX, double maxY)
	{
		this.first = new Mode(minX, minY);
		this.second = new Mode(maxX, minY);
		this.third = new Mode(maxX, maxY);
		this.fourth = new Mode(minX, maxY);
	}

	public readonly Mode FirstCorner()
	{
		return this.first;
	}

	public readonly Mode SecondCorner()
	{
		return this.second;
	}

	public readonly Mode ThirdCorner()
	{
		return this.third;
	}

	public readonly Mode FourthCorner()
	{
		return this.fourth;
	}

	/// <summary>
	/// Takes the smallest X over all four corners rather than reading one corner, because the
	/// explicit-corner constructor accepts them in any order.
	/// </summary>
	public double MinX()
	{
		return Math.Min(Math.Min(this.FirstCorner().X(), this.SecondCorner().X()), Math.Min(this.ThirdCorner().X(), this.FourthCorner().X()));
	}

	public double MinY()
	{
		return Math.Min(Math.Min(this.FirstCorner().Y(), this.SecondCorner().Y()), Math.Min(this.ThirdCorner().Y(), this.FourthCorner().Y()));
	}

	public double MaxX()
	{
		return Math.Max(Math.Max(this.FirstCorner().X(), this.SecondCorner().X()), Math.Max(this.ThirdCorner().X(), this.FourthCorner().X()));
	}

	public double MaxY()
	{
		return Math.Max(Math.Max(this.FirstCorner().Y(), this.SecondCorner().Y()), Math.Max(this.ThirdCorner().Y(), this.FourthCorner().Y()));
	}

	/// <summary>
	/// Width and height recompute the extents on every call; for the corners (0,0), (4,0), (4,2),
	/// (0,2) they are 4 and 2. FromCoordinates(0, 0, -4, 2) still gives a width of 4, because the
	/// minimum and maximum are taken.
	/// </summary>
	public double Width()
	{
		return this.MaxX() - this.MinX();
	}

	public double Height()
	{
		return this.MaxY() - this.MinY();
	}

	public override string ToString()
	{
		return string.Format(ResourceStringDecoder.GetString(508157777), new object[]
		{
			this.FirstCorner(),
			this.SecondCorner(),
			this.ThirdCorner(),
			this.FourthCorner()
		});
	}

	public bool Equals(QuadBounds other)
	{
		return this.FirstCorner().Equals(other.FirstCorner()) && this.SecondCorner().Equals(other.SecondCorner()) && this.ThirdCorner().Equals(other.ThirdCorner()) && this.FourthCorner().Equals(other.FourthCorner());
	}

	public override bool Equals(object obj)
	{
		if (obj is QuadBounds)
		{
			QuadBounds quadBounds = (QuadBounds)obj;
			return this.Equals(quadBounds);
		}
		return false;
	}

	public override int GetHashCode()
	{
		// Combines the four corner hashes in order, matching Equals, which also compares the
		// corners by position.
		return HashCombiner.Combine(new int[]
		{
			this.FirstCorner().GetHashCode(),
			this.SecondCorner().GetHashCode(),
			this.ThirdCorner().GetHashCode(),
			this.FourthCorner().GetHashCode()
		});
	}

	public static bool operator ==(QuadBounds left, QuadBounds right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(QuadBounds left, QuadBounds right)
	{
		return !left.Equals(right);
	}

	internal static QuadBounds FromRect(Box box)
	{
		return QuadBounds.FromCoordinates(box.X(), box.Y(), box.Width(), box.Height());
	}

	/// <summary>
	/// Adds the width and height to the origin to get the far corners; x 1, y 2, width 3, height 4
	/// gives (1,2), (4,2), (4,6), (1,6).
	/// </summary>
	internal static QuadBounds FromCoordinates(double x, double y, double width, double height)
	{
		return new QuadBounds(new Mode(x, y), new Mode(x + width, y), new Mode(x + width, y + height), new Mode(x, y + height));
	}

	private readonly Mode first;

	private readonly Mode second;

	private readonly Mode third;

	private readonly Mode fourth;
}
