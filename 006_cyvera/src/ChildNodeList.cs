/*
 * Keeps the owner document's table of named range pairs in step with this child list. Inserting a
 * RangeStart or RangeEnd finds or creates the pair with that name in the document's links and
 * attaches the marker to it. Removing a marker detaches it and drops the pair once neither end
 * remains. An element whose format is a SharedFormat gets a LocalFormat built from a clone of it
 * on insert. AddContent places content directly only while the list is empty.
 */
using System.Collections.Generic;

internal sealed class ChildNodeList : NodeCollection<TreeNode> {
private static readonly ItemKind[] DefaultKinds;

/// <summary>
/// An empty kinds argument falls back to DefaultKinds, so new ChildNodeList(owner) accepts the
/// eleven kinds set in the static constructor.
/// </summary>
internal ChildNodeList(Entity owner, params ItemKind[] kinds) : base(owner, kinds.Length == 0 ? DefaultKinds : kinds) {}
static ChildNodeList() {
    DefaultKinds = new ItemKind[] {
        ItemKind.Text,
        ItemKind.Run,
        ItemKind.Break,
        ItemKind.Field,
        ItemKind.Picture,
        ItemKind.Bookmark,
        ItemKind.Comment,
        ItemKind.Hyperlink,
        ItemKind.Shape,
        ItemKind.Element,
        ItemKind.Note
    };
}
protected override void RemoveItem(int index) {
    Entity item = this[index];
    RangePair pair;
    Document document;
    if (item is RangeStart) {
        RangeStart start = (RangeStart)item;
        document = GetOwner().GetDocument();
        pair = document.GetLinks().Find(start.GetName());
        if (pair != null) {
            pair.SetStart(null);
            // The pair stays in the links while its other marker is still present. For example,
            // removing a start whose end remains only clears the start.
            if (pair.GetEnd() == null)
                document.GetLinks().Remove(pair);
        }
    }
    else if (item is RangeEnd) {
        RangeEnd end = (RangeEnd)item;
        document = GetOwner().GetDocument();
        pair = document.GetLinks().Find(end.GetName());
        if (pair != null) {
            pair.SetEnd(null);
            if (pair.GetStart() == null)
                document.GetLinks().Remove(pair);
        }
    }
    base.RemoveItem(index);
}
protected override void InsertItem(int index, Entity item) {
    RangePair pair;
    RangeStart start;
    RangeEnd end;
    if (item is RangeStart) {
        start = (RangeStart)item;
        Document document = GetOwner().GetDocument();
        pair = document.GetLinks().Find(start.GetName());
        // Lookup by name makes a start and an end with the same name share one pair, whichever of
        // them is inserted first.
        if (pair == null) {
            pair = new RangePair(start.GetName());
            ((ICollection<RangePair>)document.GetLinks()).Add(pair);
        }
        pair.SetStart(start);
    }
    else if (item is RangeEnd) {
        end = (RangeEnd)item;
        Document document = GetOwner().GetDocument();
        pair = document.GetLinks().Find(end.GetName());
        if (pair == null) {
            pair = new RangePair(end.GetName());
            ((ICollection<RangePair>)document.GetLinks()).Add(pair);
        }
        pair.SetEnd(end);
    }
    else if (item is XElementItem && ((XElementItem)item).GetFormat() is SharedFormat) {
        XElementItem element = (XElementItem)item;
        element.SetFormat(new LocalFormat(element.GetFormat().Clone()));
    }
    base.InsertItem(index, item);
}
internal override Result AddContent(Entity content, Context context) {
    if (Count > 0)
        return base.AddContent(content, context);
    if (content is TreeNode) {
        content.SetParentList(null);
        Add((TreeNode)content);
        return content.ToResult();
    }
    // Content that is not a TreeNode goes to the owner's InsertContent instead of into this list.
    return GetOwner().InsertContent(content, context);
}
}
