/*
 * Base for page elements that carry shape options, a level byte and flags, and that compute their
 * layout rectangle with margins. ComputeLayoutRect pads the raw extent from base.GetExtent() by
 * the size of the options' U value. It always pads above and below. It pads a side only where the
 * nearest neighbouring element with GetLength() true, skipping AlignmentArranger, is missing, has
 * a different U, or differs in the low bit of the level.
 */
using System.Linq;

// Base class of elements that are laid out and rendered on a page
internal abstract class ShapeElement : BaseNode
{
  private readonly byte level;
  private readonly ElementFlags2 flags;
  private ShapeOptions options;
  public ShapeElement(NodeBase owner, ShapeOptions options, byte level, ElementFlags2 flags)
      : base(owner)
  {
    this.options = options;
    this.flags = flags;
    this.level = level;
  }
  public virtual bool IsSpecial()
  {
    return false;
  }
  public virtual bool IsHidden()
  {
    return false;
  }
  public virtual bool IsStaticScope()
  {
    return false;
  }
  public virtual bool IsExternal()
  {
    // With GetLength returning true here, this is false unless a subclass overrides either method.
    return !((BaseNode)this).GetLength();
  }
  public virtual bool IsPrivateScope()
  {
    return false;
  }
  public byte GetExtent()
  {
    return this.level;
  }
  /// <summary>
  /// Low bit of the level byte; ComputeLayoutRect compares it with neighbours.
  /// </summary>
  public bool HasByteFlagOne()
  {
    return (this.GetExtent() & 1) != 0;
  }
  public bool HasEnumFlagFour()
  {
    return (this.flags & ElementFlags2.aaz) == ElementFlags2.aaz;
  }
  public bool HasEnumFlagTwo()
  {
    return (this.flags & ElementFlags2.C) == ElementFlags2.C;
  }
  public bool HasEnumFlagOne()
  {
    return (this.flags & ElementFlags2.Z) == ElementFlags2.Z;
  }
  public bool HasEnumFlagEight()
  {
    return (this.flags & ElementFlags2.u) == ElementFlags2.u;
  }
  public override bool GetLength()
  {
    return true;
  }
  public Bounds ComputeLayoutRect()
  {
    // Arrangers and private-scope elements get their raw extent without margins.
    if (this is AlignmentArranger || IsPrivateScope())
    {
      return base.GetExtent();
    }
    ShapeElement previous = this.EnumeratePreviousValued(false).Cast<ShapeElement>().FirstOrDefault(element => element.GetLength() && !(element is AlignmentArranger));
    ShapeElement next = this.EnumerateNextValued(false).Cast<ShapeElement>().FirstOrDefault(element => element.GetLength() && !(element is AlignmentArranger));
    double leftMargin = 0d;
    if (previous == null || GetOwner2().U != previous.GetOwner2().U || this.HasByteFlagOne() != previous.HasByteFlagOne())
    {
      leftMargin = GetOwner2().U.Value.ComputeSize();
    }
    double rightMargin = 0d;
    if (next == null || GetOwner2().U != next.GetOwner2().U || this.HasByteFlagOne() != next.HasByteFlagOne())
    {
      rightMargin = GetOwner2().U.Value.ComputeSize();
    }
    // Example: extent x 10, y 20, width 30, height 5, size 2 and no neighbours give x 8, y 18,
    // width 34, height 9.
    return new Bounds(base.GetExtent().X() - leftMargin, base.GetExtent().Y() - GetOwner2().U.Value.ComputeSize(), base.GetExtent().Width() + leftMargin + rightMargin, base.GetExtent().Height() + GetOwner2().U.Value.ComputeSize() * 2d);
  }
  public ShapeOptions GetOwner2()
  {
    return this.options;
  }
  public virtual FontSettings GetFontSettings()
  {
    return this.options.j8FgZ();
  }
  public override string ToString()
  {
    return string.Format(ResourceStringDecoder.GetString(508133205), base.GetType(), (object)this.GetExtent());
  }
}
