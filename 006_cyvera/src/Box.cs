/*
 * Box reads a rectangle from a four-number PDF array, with x values at indices 0 and 2 and y
 * values at 1 and 3, taken in either order. Every getter re-reads the array, so min, max, width
 * and height come out normalised. The factory methods build such arrays and route through
 * FromGeometry, which ties the Box to its array via GetOrCreate. Equality and hashing use the
 * normalised edges.
 */
using System;

// Object containing 4 double, to describe a 2D box.
internal sealed partial class Box : ObjectBase, IEquatable<Box>
{
  private Box(PdfArray array)
  {
    // Marks the array read-only; the getters read it on every call, so its values define the box.
    this.source = array;
    ((ChangeTracker)array).SetReadOnly(true);
  }

  internal override ObjectOwner Source()
  {
    return this.source;
  }

  public double GetMinX()
  {
    // Each read requires a Number at that index. Example: [10, 5, 2, 8] gives MinX 2, MaxX 10,
    // MinY 5, MaxY 8, so width 8 and height 3.
    return Math.Min(((LiteralParser)ArrayAccess.C(NodeExtensions.ToBa((ObjectBase)this), 0, new ObjectKind[] { ObjectKind.Number })).Z(), ((LiteralParser)ArrayAccess.C(NodeExtensions.ToBa((ObjectBase)this), 2, new ObjectKind[] { ObjectKind.Number })).Z());
  }

  public double GetMinY()
  {
    return Math.Min(((LiteralParser)ArrayAccess.C(NodeExtensions.ToBa((ObjectBase)this), 1, new ObjectKind[] { ObjectKind.Number })).Z(), ((LiteralParser)ArrayAccess.C(NodeExtensions.ToBa((ObjectBase)this), 3, new ObjectKind[] { ObjectKind.Number })).Z());
  }

  public double GetMaxX()
  {
    return Math.Max(((LiteralParser)ArrayAccess.C(NodeExtensions.ToBa((ObjectBase)this), 2, new ObjectKind[] { ObjectKind.Number })).Z(), ((LiteralParser)ArrayAccess.C(NodeExtensions.ToBa((ObjectBase)this), 0, new ObjectKind[] { ObjectKind.Number })).Z());
  }

  public double GetMaxY()
  {
    return Math.Max(((LiteralParser)ArrayAccess.C(NodeExtensions.ToBa((ObjectBase)this), 3, new ObjectKind[] { ObjectKind.Number })).Z(), ((LiteralParser)ArrayAccess.C(NodeExtensions.ToBa((ObjectBase)this), 1, new ObjectKind[] { ObjectKind.Number })).Z());
  }

  public double GetWidth()
  {
    return this.GetMaxX() - this.GetMinX();
  }

  public double GetHeight()
  {
    return this.GetMaxY() - this.GetMinY();
  }

  public override string ToString()
  {
    return string.Format(ResourceStringDecoder.GetString(508450506), new object[]
    {
      this.GetMinX(),
      this.GetMinY(),
      this.GetMaxX(),
      this.GetMaxY()
    });
  }

  public bool Equals(Box other)
  {
    // Compares normalised edges, so [10, 5, 2, 8] equals [2, 5, 10, 8].
    return !object.ReferenceEquals(other, null) && (this.GetMinX() == other.GetMinX() && this.GetMinY() == other.GetMinY() && this.GetMaxX() == other.GetMaxX()) && this.GetMaxY() == other.GetMaxY();
  }

  public override bool Equals(object obj)
  {
    Box other = obj as Box;
    return !object.ReferenceEquals(other, null) && this.Equals(other);
  }

  public override int GetHashCode()
  {
    // Hashes the same normalised edges that Equals compares.
    return HashCombiner.HashOf(new int[]
    {
      this.GetMinX().GetHashCode(),
      this.GetMinY().GetHashCode(),
      this.GetMaxX().GetHashCode(),
      this.GetMaxY().GetHashCode()
    });
  }

  internal static Box FromGeometry(PdfArray source)
  {
    return NodeExtensions.GetOrCreate<Box>((ObjectOwner)source, () => new Box(source));
  }

  /// <summary>
  /// Edges go into the array in left, bottom, right, top order.
  /// </summary>
  internal static Box FromEdges(double left, double bottom, double right, double top)
  {
    return Box.FromGeometry(PdfArray.u<LiteralParser>(new LiteralParser[]
    {
      LiteralParser.hml(left),
      LiteralParser.hml(bottom),
      LiteralParser.hml(right),
      LiteralParser.hml(top)
    }));
  }

  /// <summary>
  /// Example: x 1, y 2 and a 3 by 4 size give the array [1, 2, 4, 6].
  /// </summary>
  internal static Box FromOriginSize(double x, double y, Dimensions size)
  {
    return Box.FromGeometry(PdfArray.u<LiteralParser>(new LiteralParser[]
    {
      LiteralParser.hml(x),
      LiteralParser.hml(y),
      LiteralParser.hml(x + size.Width()),
      LiteralParser.hml(y + size.Height())
    }));
  }

  internal static Box FromSize(Dimensions size)
  {
    return Box.FromGeometry(PdfArray.u<LiteralParser>(new LiteralParser[]
    {
      LiteralParser.hml(0.0),
      LiteralParser.hml(0.0),
      LiteralParser.hml(size.Width()),
      LiteralParser.hml(size.Height())
    }));
  }
}
