/*
 * Checks whether an element's 1-based position among its qualifying siblings fits Index·n +
 * Offset; a null Container.U gives false.
 */
using System;

internal sealed class SiblingOrderRule : OffsetReference, IFilter
{
  public SiblingOrderRule(int index, int offset, IFilter next)
    : base(RuleKind.W, index, offset, next)
  {
  }

  public bool IsMatchingOrdinal(IElement element, IElement scope)
  {
    IElement parent = ((Container) element).U;
    if (parent == null)
      return false;
    int direction = Math.Sign(this.Index());
    int position = 0;
    for (int index = 0; index < ((Container) parent).C.u; ++index)
    {
      IElement sibling = ((Container) parent).C[index] as IElement;
      if (sibling != null && IntConverter.Z(((Container) sibling).u, ((Container) element).u))
      {
        ++position;
        if (sibling == element)
        {
          // A distance of 0 always matches; otherwise the distance needs Index's sign and must
          // divide by Index. For example, Index 2 with Offset 1 accepts position 3 but not
          // position 2. Index 0 matches only position Offset, and the sign test keeps % 0 from
          // running.
          int distance = position - this.Offset();
          return distance == 0 || Math.Sign(distance) == direction && distance % this.Index() == 0;
        }
      }
    }
    return false;
  }
}
