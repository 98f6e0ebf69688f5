/// <summary>
/// Accepts only Row-kind items as FieldRef entries. While the list is empty, a FieldRef is added
/// directly, while a TreeNode, ImageRef or TableRef first gets a new FieldRef added and is then
/// inserted into it with that FieldRef's own context.
/// </summary>
internal sealed class RootList : NodeCollection<FieldRef> {
    internal RootList(Entity owner) : base(owner, new ItemKind[]{ItemKind.Row}) { }

    internal override Result AddContent(Entity content, Context context) {
        if (Count > 0)
            return base.AddContent(content, context);
        if (content is FieldRef) {
            content.SetParentList(null);
            Add((FieldRef)content);
            return content.ToResult();
        }
        if (content is TreeNode || content is ImageRef || content is TableRef) {
            var newLayer = new FieldRef(content.GetDocument());
            Add(newLayer);
            return newLayer.InsertContent(content, newLayer.ToResult().GetContext());
        }
        return GetOwner().InsertContent(content, context);
    }
}
