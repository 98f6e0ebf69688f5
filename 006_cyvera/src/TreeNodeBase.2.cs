/*
 * Lazily yields the layouts of every child node from hht: all of them, or with leavesOnly only
 * those that pass uQFgZ.
 */
using System.Collections.Generic;
using System.Linq;

internal abstract partial class TreeNodeBase : NodeBase
{
    internal IEnumerable<RectangleLayout> EnumerateLayouts(bool leavesOnly)
    {
       if (leavesOnly)
       {
          foreach (TreeNode node in hht())
          {
             foreach (RectangleLayout layout in node.hht())
             {
                // The layout matching node.Z(), under the node matching this tree's Z(), is
                // replaced by the last entry of its y(false) when it fails uQFgZ.
                if (ReferenceEquals(node, Z()) && ReferenceEquals(layout, node.Z()) && !((BaseNode)layout).uQFgZ())
                {
                   yield return (RectangleLayout)layout.y(false).Last();
                }
                else if (((BaseNode)layout).uQFgZ())
                {
                   yield return layout;
                }
             }
          }
       }
       else
       {
          foreach (TreeNode node in hht())
          {
             foreach (RectangleLayout layout in node.hht())
             {
                yield return layout;
             }
          }
       }
    }
}
