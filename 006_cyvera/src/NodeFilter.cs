/// <summary>
/// Matches an element by its position counted from the end among the parent's children sharing its
/// name. It matches when that position minus Offset is zero, or has Index's sign and is a multiple
/// of Index. Example: Index 2, Offset 1 matches positions 1, 3, 5 from the end. With Index 0 only
/// delta zero matches, since the sign test fails first. Parentless elements never match.
/// </summary>
internal sealed class NodeFilter : OffsetReference, IFilter {
    public NodeFilter(int index, int offset, IFilter next) : base(RuleKind.NthLastOfType, index, offset, next) {}
    public bool IsDescendantOf(IElement element, IElement scope) {
        int position;
        IElement parent = ((Container)element).Parent;
        if (parent != null) {
            int count;
            IElement sibling;
            int delta;
            int step = System.Math.Sign(Index());
            count = 0;
            for (position = ((Container)parent).Children.Count - 1; position >= 0; position--)
                if ((sibling = ((Container)parent).Children[position] as IElement) != null && IntConverter.NamesEqual(((Container)sibling).Name, ((Container)element).Name)) {
                    count++;
                    if (sibling == element) {
                        delta = count - Offset();
                        return delta == 0 || System.Math.Sign(delta) == step && delta % Index() == 0;
                    }
                }
        }
        return false;
    }
}
