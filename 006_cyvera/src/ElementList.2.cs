/// <summary>
/// Holds paragraph, block and table level items and, while empty, wraps loose incoming content in a
/// container of the accepted type before adding it. A TreeNode goes into a ResultNode, reusing its
/// current ResultNode parent through Unwrap when it has one. A TableRef becomes the single cell of
/// a FieldRef inside a GridNode, and a FieldRef goes straight into a GridNode. Once the list has
/// items it defers to the base class, and content of any other type goes to the owner.
/// </summary>
internal sealed class ElementList : NodeCollection<ImageRef> {
private static readonly ItemKind[] DefaultKinds;

internal ElementList(Entity owner, params ItemKind[] kinds) : base(owner, kinds.Length == 0 ? DefaultKinds : kinds) {}
static ElementList() {
    DefaultKinds = new ItemKind[] {
        ItemKind.Paragraph,
        ItemKind.Block,
        ItemKind.Table
    };
}
internal override Result AddContent(Entity content, Context context) {
    if (Count > 0)
        return base.AddContent(content, context);
    if (content is ImageRef) {
        Add((ImageRef)content);
        return content.ToResult();
    }
    if (content is TreeNode) {
        if (content.GetParentNode() is ResultNode) {
            ResultNode node = ((ResultNode)content.GetParentNode()).Unwrap(false);
            content.SetParentList(null);
            node.Unwrap().Add((TreeNode)content);
            Add(node);
        }
        else {
            content.SetParentList(null);
            Add(new ResultNode(content.GetDocument(), new TreeNode[] { (TreeNode)content }));
        }
        return content.ToResult();
    }
    if (content is TableRef) {
        if (content.GetParentNode() is FieldRef && ((FieldRef)content.GetParentNode()).GetGrid() != null) {
            FieldRef field = (FieldRef)content.GetParentNode();
            GridNode grid = field.GetGrid();
            GridNode gridCopy = grid.Copy(false);
            // Copy(false) is followed by adding each source column, so the copy keeps the source
            // grid's columns but holds only the one new row built here.
            foreach (GridColumn column in grid.GetColumns())
                gridCopy.GetColumns().Add(column);
            FieldRef fieldCopy = field.Copy(false);
            gridCopy.GetRows().Add(fieldCopy);
            content.SetParentList(null);
            fieldCopy.GetCells().Add((TableRef)content);
            Add(gridCopy);
        }
        else {
            content.SetParentList(null);
            // With no enclosing grid, the TableRef becomes the only cell of a new one-row
            // GridNode.
            Add(new GridNode(content.GetDocument(), new FieldRef[] { new FieldRef(content.GetDocument(), new TableRef[] { (TableRef)content }) }));
        }
        return content.ToResult();
    }
    if (content is FieldRef) {
        if (content.GetParentNode() is GridNode) {
            GridNode grid = (GridNode)content.GetParentNode();
            GridNode gridCopy = grid.Copy(false);
            foreach (GridColumn column in grid.GetColumns())
                gridCopy.GetColumns().Add(column);
            content.SetParentList(null);
            gridCopy.GetRows().Add((FieldRef)content);
            Add(gridCopy);
        }
        else {
            content.SetParentList(null);
            Add(new GridNode(content.GetDocument(), new FieldRef[] { (FieldRef)content }));
        }
        return content.ToResult();
    }
    return GetOwner().InsertContent(content, context);
}
}
