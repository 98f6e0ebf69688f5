/*
 * Arranges a node's column children and walks them. ArrangeItems adds one TreeNode child per
 * column or band and lays them side by side. ApplyStyle evaluates the inner SelectorMatcher
 * against a neutralised context and then sizes it. Apply draws the inner layout and then the base
 * content under a transform offset by this node's position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

abstract class TreeNodeBase : NodeBase
{
    protected SelectorMatcher innerLayout;
    public TreeNodeBase(NodeBase parent)
        : base(parent)
    {
        innerLayout = new SelectorMatcher(this);
    }
    public override ChildElement GetLength
    {
        get { return ((BaseNode)GetOwner()).GetLength; }
    }
    /// <summary>
    /// Items are visited last to first, and each column is yielded before its own nested columns,
    /// so the walk is depth first; all picks AllItems over Items.
    /// </summary>
    public IEnumerable<XQ> Children(bool all)
    {
        foreach (XQ column in (all ? innerLayout.AllItems.OfType<XQ>() : innerLayout.Items.OfType<XQ>()).Reverse())
        {
            yield return column;
            if (column is TreeNodeBase node)
                foreach (XQ child in node.Children(all))
                    yield return child;
        }
    }
    public override void Dispose()
    {
        if (GetLayout() != null)
            GetLayout().Dispose();
        ((BaseNode)this).UnlinkPrevious();
        UnlinkNext();
    }
    protected void ApplyStyle(ArrangeContext context, ElementStack icon)
    {
        // Flags are reset on the result of Copy, so the inner layout sees a detached, unselected,
        // filtered state with the given icon.
        ArrangeContext copy = context.Copy();
        copy.Parent = null;
        copy.TreeEditMode = false;
        copy.Bold = false;
        copy.IsSelected = false;
        copy.IsExpanded = false;
        copy.IsFilterPerformed = true;
        copy.DoSelect = false;
        copy.Icon = icon;
        // After evaluation the inner layout takes this node's width and a height reaching the
        // bottom edge of PreviousSameOwner, or zero when it has no items.
        innerLayout.Evaluate(copy);
        ((BaseNode)innerLayout).SetExtent(new Bounds(0, 0, ((BaseNode)this).GetExtent().Width, innerLayout.HasItems ? innerLayout.PreviousSameOwner().GetExtent().Bottom : 0));
    }
    protected void ArrangeItems(Section2 section, StreamOptions options)
    {
        var columns = section.GetOptions().KeyColumns;
        // Quality 0 follows the section's key columns; any other value creates that many equal
        // bands separated by the columns' spacing.
        if (options.GetQuality() == 0)
        {
            if (columns.HasEqualWidth())
            {
                // Width 500, spacing 20 and three columns give (500 - 40) / 3 ≈ 153.3 each, placed
                // at offsets 0, 173.3 and 346.7.
                double width = (((BaseNode)this).GetExtent().Width - columns.Spacing * (columns.Count - 1)) / columns.Count;
                double offset = 0;
                for (int i = 0; i < columns.Count; i++)
                {
                    TreeNode node = new TreeNode(this);
                    OnAdd((BaseNode)node);
                    ((BaseNode)node).SetExtent(new Bounds(offset, 0, width, 0));
                    offset += width + columns.Spacing;
                }
            }
            else
            {
                double offset = 0;
                foreach (Padding column in columns)
                {
                    TreeNode node = new TreeNode(this);
                    OnAdd((BaseNode)node);
                    ((BaseNode)node).SetExtent(new Bounds(offset, 0, column.Bottom, 0));
                    // Bottom serves as the column width and Top as the gap before the next column.
                    offset += column.Bottom + column.Top;
                }
            }
        }
        else
        {
            double spacing = columns.Spacing;
            int bandCount = options.GetQuality();
            double bandWidth = (((BaseNode)this).GetExtent().Width - spacing * (bandCount - 1)) / bandCount;
            double offset = 0;
            for (int j = 0; j < bandCount; j++)
            {
                TreeNode node = new TreeNode(this);
                OnAdd((BaseNode)node);
                ((BaseNode)node).SetExtent(new Bounds(offset, 0, bandWidth, 0));
                offset += bandWidth + spacing;
            }
        }
    }
    public override void Apply(IAudioRenderer renderer, ParserState state, AffineMatrix2 transform)
    {
        // Nothing is drawn, not even base content, when there are no direct column children.
        if (!Children(false).Any()) return;

        transform = transform.Copy();
        transform.Translate(((BaseNode)this).GetExtent().X, ((BaseNode)this).GetExtent().Y);
        innerLayout.Apply(renderer, state, transform);
        base.Apply(renderer, state, transform);
    }
}
