/// <summary>
/// Holds cbb nodes (kind 1). While the collection is empty, an inserted cbb is added as it is. An
/// ElementNode, SyntaxItem, ge or aqs is wrapped in a new cbb built from node.jxs() and placed into
/// it through erl. Anything else goes to the owner's erl, and once items exist the base class
/// resolves insertion.
/// </summary>
internal sealed class BlockCollection2 : TypedCollection<cbb>
{
    internal BlockCollection2(TreeNode owner) : base(owner, (bji)1)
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
            if (node is cbb)
            {
                Add((cbb)node);
                return node.jxr();
            }
            else
            {
                if (node is ElementNode || node is SyntaxItem || node is ge || node is aqs)
                {
                    cbb block = new cbb(node.jxs());
                    Add(block);
                    return block.erl(node, block.jxr().exz());
                }

                return GetOwner().erl(node, position);
            }
        }
    }
}
