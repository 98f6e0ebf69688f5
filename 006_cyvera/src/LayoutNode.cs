/*
 * A tree node whose children are ILayoutItem values, with a kind derived from its shape and values
 * that TiFgZ folds from its children through the base setters Z, y, C, u and their uint forms.
 * Queries filter children by an isz() range [from, to) and a QuadBounds box, SplitIntoGroups
 * clusters children by proximity into new nodes, and the SortBy methods reorder the list in place.
 * Adding, inserting, replacing or removing children does not refresh the folded values; call
 * TiFgZ, RecalculateBounds or RecomputeExtent afterwards, while ClearChildren does so itself.
 */
using System;
using System.Collections.Generic;

internal class LayoutNode : ILayoutItem
{
    /// <summary>
    /// The constructor sets this from the shape; SetShape alone leaves it unchanged, so SetKind
    /// must also be called if the kind should follow a new shape.
    /// </summary>
    private NodeKind2 kind;

    private ShapeType3 shape;

    private LayoutNode parent;

    /// <summary>
    /// GetChildren returns this list itself, so edits made by callers change the node directly.
    /// </summary>
    private List<ILayoutItem> children;

    /// <summary>
    /// The link is one-way: this node is not added to parent's children.
    /// </summary>
    public LayoutNode(LayoutNode parent, ShapeType3 shape)
    {
        this.SetParent(parent);
        this.SetShape(shape);
        this.SetKind(KindOf(shape));
        this.SetChildren(new List<ILayoutItem>());
    }

    public LayoutNode()
        : this(null, default(ShapeType3))
    {
    }

    public NodeKind2 GetKind()
    {
        return kind;
    }

    public void SetKind(NodeKind2 kind)
    {
        this.kind = kind;
    }

    public ShapeType3 GetShape()
    {
        return shape;
    }

    public void SetShape(ShapeType3 shape)
    {
        this.shape = shape;
    }

    public LayoutNode GetParent()
    {
        return parent;
    }

    public void SetParent(LayoutNode parent)
    {
        this.parent = parent;
    }

    public List<ILayoutItem> GetChildren()
    {
        return children;
    }

    public void SetChildren(List<ILayoutItem> children)
    {
        this.children = children;
    }

    /// <summary>
    /// Shapes 4, 7 and 8 map to kind 1, shapes 3 and 5 to kind 2, and all others to kind 0, so the
    /// default shape 0 used by the parameterless constructor gives kind 0.
    /// </summary>
    private static NodeKind2 KindOf(ShapeType3 shape)
    {
        switch ((int)shape)
        {
            case 4:
            case 7:
            case 8:
                return (NodeKind2)1;
            case 3:
            case 5:
                return (NodeKind2)2;
            default:
                return (NodeKind2)0;
        }
    }

    public bool HasNoChildren()
    {
        return GetChildren().Count == 0;
    }

    /// <summary>
    /// Returns null on an empty list instead of throwing.
    /// </summary>
    public ILayoutItem FirstChild()
    {
        if (GetChildren().Count <= 0)
        {
            return null;
        }
        return GetChildren()[0];
    }

    public ILayoutItem LastChild()
    {
        if (GetChildren().Count <= 0)
        {
            return null;
        }
        return GetChildren()[GetChildren().Count - 1];
    }

    public int ChildCount()
    {
        return GetChildren().Count;
    }

    /// <summary>
    /// Exposed as Z to other .NET languages; an index outside 0 to ChildCount()-1 throws
    /// ArgumentOutOfRangeException from List.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("Z")]
    public ILayoutItem this[int index]
    {
        get
        {
            return GetChildren()[index];
        }
    }

    /// <summary>
    /// The descending comparers negate the ascending result; List.Sort is not stable, so children
    /// with equal keys may change places under any SortBy call.
    /// </summary>
    private static int CompareByU(ILayoutItem first, ILayoutItem second)
    {
        return first.u().CompareTo(second.u());
    }

    private static int CompareByUDescending(ILayoutItem first, ILayoutItem second)
    {
        return -first.u().CompareTo(second.u());
    }

    private static int CompareByZ(ILayoutItem first, ILayoutItem second)
    {
        return first.Z().CompareTo(second.Z());
    }

    private static int CompareByZDescending(ILayoutItem first, ILayoutItem second)
    {
        return -first.Z().CompareTo(second.Z());
    }

    private static int CompareByC(ILayoutItem first, ILayoutItem second)
    {
        return first.C().CompareTo(second.C());
    }

    private static int CompareByCDescending(ILayoutItem first, ILayoutItem second)
    {
        return -first.C().CompareTo(second.C());
    }

    private static int CompareByUPos(ILayoutItem first, ILayoutItem second)
    {
        return first.U().CompareTo(second.U());
    }

    private static int CompareByM(ILayoutItem first, ILayoutItem second)
    {
        return first.M().CompareTo(second.M());
    }

    private static int CompareByT(ILayoutItem first, ILayoutItem second)
    {
        return first.t().CompareTo(second.t());
    }

    private static int CompareByIsz(ILayoutItem first, ILayoutItem second)
    {
        return first.isz().CompareTo(second.isz());
    }

    /// <summary>
    /// With no children every folded value is set to 0 and TiFgu is skipped; otherwise the values
    /// are seeded, folded over all children, and then TiFgu runs.
    /// </summary>
    public override void TiFgZ()
    {
        if (ChildCount() == 0)
        {
            double zero = 0.0;
            this.U(zero);
            base.y(zero);
            base.u(zero);
            base.C(zero);
            base.Z(zero);
            base.u(0u);
            base.Z(0u);
            return;
        }
        // The seeds let the first child win. Z and y start at double.MaxValue and take minimums,
        // while C and u start at double.MinValue and take maximums. So children with Z 3 and 5
        // give Z 3, and children with C 7 and 9 give C 9.
        base.Z(double.MaxValue);
        base.y(double.MaxValue);
        base.C(double.MinValue);
        base.u(double.MinValue);
        base.Z(0u);
        base.u(uint.MaxValue);
        foreach (ILayoutItem value in GetChildren())
        {
            base.Z(Math.Min(base.Z(), value.Z()));
            base.y(Math.Min(base.y(), value.y()));
            base.C(Math.Max(base.C(), value.C()));
            base.u(Math.Max(base.u(), value.u()));
            // The uint forms fold each child's isz(): Z keeps the larger of isz() and the child's
            // value, and u keeps the smaller of itb() and the child's value, starting from 0 and
            // uint.MaxValue.
            base.Z(Math.Max(isz(), value.isz()));
            base.u(Math.Min(itb(), value.isz()));
        }
        TiFgu();
    }

    /// <summary>
    /// Works post-order. A node of nonzero kind recalculates every LayoutNode child before folding
    /// itself, so its children are current. Kind-0 nodes are not descended into and refold only
    /// when skipLeaves is false.
    /// </summary>
    public void RecalculateBounds(bool skipLeaves)
    {
        if (this.GetKind() != 0)
        {
            foreach (ILayoutItem item in GetChildren())
            {
                LayoutNode node = item as LayoutNode;
                if (node != null)
                {
                    node.RecalculateBounds(skipLeaves);
                }
            }
            TiFgZ();
        }
        else if (!skipLeaves)
        {
            TiFgZ();
        }
    }

    /// <summary>
    /// Refolds only the uint pair and leaves the double values alone; with no children it leaves 0
    /// and uint.MaxValue, whereas TiFgZ sets both to 0.
    /// </summary>
    public void RecomputeExtent()
    {
        base.Z(0u);
        base.u(uint.MaxValue);
        foreach (ILayoutItem item in GetChildren())
        {
            base.Z(Math.Max(isz(), item.isz()));
            base.u(Math.Min(itb(), item.isz()));
        }
    }

    public void AddChild(ILayoutItem child)
    {
        GetChildren().Add(child);
    }

    public void AppendChildren(LayoutNode source)
    {
        GetChildren().AddRange(source.GetChildren());
    }

    public void AddChildRange(LayoutNode source, int index, int count)
    {
        // GetRange throws when index or count falls outside source; the items are shared with
        // source, not moved out of it.
        GetChildren().AddRange(source.GetChildren().GetRange(index, count));
    }

    public void InsertChild(ILayoutItem child, int index)
    {
        GetChildren().Insert(index, child);
    }

    public void ReplaceChild(ILayoutItem child, int index)
    {
        GetChildren()[index] = child;
    }

    public void RemoveChildAt(int index)
    {
        GetChildren().RemoveAt(index);
    }

    /// <summary>
    /// Returns the first child with from &lt;= isz() &lt; to that passes the box test, or null.
    /// With overlap true, [TiFgD, TiFgb] must strictly overlap [MinY, MaxY] and [Z, C] must
    /// strictly overlap [MinX, MaxX]; with false, the child must lie strictly inside the box. For X
    /// bounds 0 to 10, a child spanning 2 to 8 passes both tests, and one spanning -1 to 5 passes
    /// only the overlap test.
    /// </summary>
    public ILayoutItem FindChildInRange(uint from, uint to, QuadBounds bounds, bool overlap)
    {
        if (overlap)
        {
            using (List<ILayoutItem>.Enumerator enumerator = GetChildren().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ILayoutItem current = enumerator.Current;
                    if (current.isz() < from || current.isz() >= to || current.TiFgb() <= bounds.MinY() || current.TiFgD() >= bounds.MaxY() || current.Z() >= bounds.MaxX() || current.C() <= bounds.MinX())
                    {
                        continue;
                    }
                    return current;
                }
            }
        }
        else
        {
            using (List<ILayoutItem>.Enumerator enumerator = GetChildren().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ILayoutItem current = enumerator.Current;
                    if (current.isz() < from || current.isz() >= to || current.TiFgb() >= bounds.MaxY() || current.TiFgD() <= bounds.MinY() || current.Z() <= bounds.MinX() || current.C() >= bounds.MaxX())
                    {
                        continue;
                    }
                    return current;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// On each axis a child passes if it lies inside the box with touching edges allowed, or, when
    /// that axis's flag is set, if it strictly overlaps the box; &amp;&amp; binds before ||, so
    /// containment is always accepted. For X bounds 0 to 10, a child spanning 8 to 12 passes only
    /// with overlapHorizontally true. Returns the number of children added to the cleared result.
    /// </summary>
    public int CollectInRange(List<ILayoutItem> result, uint from, uint to, QuadBounds bounds, bool overlapVertically, bool overlapHorizontally)
    {
        if (result == null)
        {
            result = new List<ILayoutItem>();
        }
        else
        {
            result.Clear();
        }
        foreach (ILayoutItem item in GetChildren())
        {
            if (item.isz() < from || item.isz() >= to)
            {
                continue;
            }
            if ((overlapVertically && item.TiFgb() > bounds.MinY() && item.TiFgD() < bounds.MaxY() || item.TiFgb() <= bounds.MaxY() && item.TiFgD() >= bounds.MinY()) && (overlapHorizontally && item.Z() < bounds.MaxX() && item.C() > bounds.MinX() || item.Z() >= bounds.MinX() && item.C() <= bounds.MaxX()))
            {
                result.Add(item);
            }
        }
        return result.Count;
    }

    public int CollectIntersecting(List<ILayoutItem> result, QuadBounds bounds)
    {
        // The range [0, uint.MaxValue) excludes a child whose isz() equals uint.MaxValue.
        return this.CollectInRange(result, 0u, uint.MaxValue, bounds, true, true);
    }

    public int CollectIntersecting(List<ILayoutItem> result, QuadBounds bounds, bool overlapVertically, bool overlapHorizontally)
    {
        return this.CollectInRange(result, 0u, uint.MaxValue, bounds, overlapVertically, overlapHorizontally);
    }

    /// <summary>
    /// Overlapping children must also cover enough of their own extent. The vertical shared length
    /// is divided by TiFgb - TiFgD, and the horizontal one by M(). A child spanning 0 to 10 against
    /// Y bounds 5 to 20 shares 5, a ratio of 0.5, so it passes when minVerticalShare is at most
    /// 0.5. Contained children skip the ratio.
    /// </summary>
    public int CollectIntersecting(List<ILayoutItem> result, uint from, uint to, QuadBounds bounds, bool overlapVertically, bool overlapHorizontally, double minVerticalShare, double minHorizontalShare)
    {
        if (result == null)
        {
            result = new List<ILayoutItem>();
        }
        else
        {
            result.Clear();
        }
        foreach (ILayoutItem item in GetChildren())
        {
            if (item.isz() < from || item.isz() >= to)
            {
                continue;
            }
            if ((overlapVertically && item.TiFgb() > bounds.MinY() && item.TiFgD() < bounds.MaxY() && (Math.Min(item.TiFgb(), bounds.MaxY()) - Math.Max(item.TiFgD(), bounds.MinY())) / (item.TiFgb() - item.TiFgD()) >= minVerticalShare || item.TiFgb() <= bounds.MaxY() && item.TiFgD() >= bounds.MinY()) && (overlapHorizontally && item.Z() < bounds.MaxX() && item.C() > bounds.MinX() && (Math.Min(item.C(), bounds.MaxX()) - Math.Max(item.Z(), bounds.MinX())) / item.M() >= minHorizontalShare || item.Z() >= bounds.MinX() && item.C() <= bounds.MaxX()))
            {
                result.Add(item);
            }
        }
        return result.Count;
    }

    public int CollectIntersecting(List<ILayoutItem> result, QuadBounds bounds, bool overlapVertically, bool overlapHorizontally, double minVerticalShare, double minHorizontalShare)
    {
        return this.CollectIntersecting(result, 0u, uint.MaxValue, bounds, overlapVertically, overlapHorizontally, minVerticalShare, minHorizontalShare);
    }

    public void RemoveChildren(List<ILayoutItem> items)
    {
        foreach (ILayoutItem item in items)
        {
            GetChildren().Remove(item);
        }
    }

    public void RemoveChildrenInRange(uint from, uint to, QuadBounds bounds, bool overlap)
    {
        List<ILayoutItem> list = new List<ILayoutItem>();
        // Matches are gathered first because removing children while CollectInRange enumerates
        // them would throw; the single overlap flag is applied to both axes.
        if (this.CollectInRange(list, from, to, bounds, overlap, overlap) > 0)
        {
            this.RemoveChildren(list);
        }
    }

    /// <summary>
    /// Moves every child into new groups and returns a fresh node holding them, which leaves this
    /// node empty. A group starts from the first remaining child and keeps pulling in any remaining
    /// child whose Z(bounds, distance) is true for some member's isy(), so chains join: if A is
    /// near B and B is near C, all three share a group. Neither the groups nor the returned node
    /// get a parent.
    /// </summary>
    public LayoutNode SplitIntoGroups(double distance)
    {
        LayoutNode groups = new LayoutNode();
        while (GetChildren().Count > 0)
        {
            LayoutNode group = new LayoutNode();
            groups.AddChild(group);
            group.AddChild(GetChildren()[0]);
            RemoveChildAt(0);
            int start = 0;
            do
            {
                int end = group.ChildCount();
                for (int member = start; member < end; member++)
                {
                    int candidate = 0;
                    QuadBounds bounds = group[member].isy();
                    // candidate advances only when nothing was removed, because RemoveAt shifts
                    // the next child into the same index.
                    while (candidate < GetChildren().Count)
                    {
                        if (GetChildren()[candidate].Z(bounds, distance))
                        {
                            group.AddChild(GetChildren()[candidate]);
                            RemoveChildAt(candidate);
                        }
                        else
                        {
                            candidate++;
                        }
                    }
                }
                // Members added in this pass sit between start and ChildCount() and are checked in
                // the next pass; the loop ends when a pass adds none or no children remain.
                start = end;
            }
            while (start < group.ChildCount() && GetChildren().Count > 0);
            group.TiFgZ();
        }
        return groups;
    }

    public void ClearChildren()
    {
        GetChildren().Clear();
        TiFgZ();
    }

    /// <summary>
    /// The search starts at the parent and moves upward without testing this node itself; it
    /// returns null once the root is passed.
    /// </summary>
    public LayoutNode FindAncestorOfKind(NodeKind2 kind)
    {
        if (GetParent() == null)
        {
            return null;
        }
        if (GetParent().GetKind() == kind)
        {
            return GetParent();
        }
        return GetParent().FindAncestorOfKind(kind);
    }

    public void SortByU(bool ascending)
    {
        if (ascending)
        {
            GetChildren().Sort(new Comparison<ILayoutItem>(CompareByU));
        }
        else
        {
            GetChildren().Sort(new Comparison<ILayoutItem>(CompareByUDescending));
        }
    }

    public void SortByZ(bool ascending)
    {
        if (ascending)
        {
            GetChildren().Sort(new Comparison<ILayoutItem>(CompareByZ));
        }
        else
        {
            GetChildren().Sort(new Comparison<ILayoutItem>(CompareByZDescending));
        }
    }

    public void SortByC(bool ascending)
    {
        if (ascending)
        {
            GetChildren().Sort(new Comparison<ILayoutItem>(CompareByC));
        }
        else
        {
            GetChildren().Sort(new Comparison<ILayoutItem>(CompareByCDescending));
        }
    }

    public void SortByUPos()
    {
        GetChildren().Sort(CompareByUPos);
    }

    public void SortByM()
    {
        GetChildren().Sort(new Comparison<ILayoutItem>(CompareByM));
    }

    public void SortByT()
    {
        GetChildren().Sort(new Comparison<ILayoutItem>(CompareByT));
    }

    public void SortByIsz()
    {
        GetChildren().Sort(CompareByIsz);
    }

    public override string ToString()
    {
        return string.Empty;
    }
}
