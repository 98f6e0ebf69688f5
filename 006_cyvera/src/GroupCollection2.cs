/// <summary>
/// Holds aqs nodes (kind 6). While the collection is empty, an aqs is detached with jxs(null) and
/// added directly. An ElementNode, SyntaxItem or ge is wrapped in a new aqs built from node.jxs()
/// and placed through its erl. Other nodes go to the owner's erl, and a non-empty collection defers
/// to the base class.
/// </summary>
internal sealed class GroupCollection2 : TypedCollection<aqs>
{
    internal GroupCollection2(TreeNode owner) : base(owner, (bji)6)
    {
    }

    internal override ReferenceResolver ResolveInsertion(TreeNode node, cgh position)
    {
        if (Count > 0)
        {
            return base.ResolveInsertion(node, position);
        }
        else
        {
            if (node is aqs)
            {
                node.jxs((NodeCollection)null);
                Add((aqs)node);
                return node.jxr();
            }
            else
            {
                if (node is ElementNode || node is SyntaxItem || node is ge)
                {
                    aqs group = new aqs(node.jxs());
                    Add(group);
                    return group.erl(node, group.jxr().exz());
                }

                return GetOwner().erl(node, position);
            }
        }
    }
}
