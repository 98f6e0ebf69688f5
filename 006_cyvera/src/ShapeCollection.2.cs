/// <summary>
/// Holds aaz nodes of kinds 14, 15 and 16. Any aaz going through InsertNode whose acqn() is not a
/// vi gets a new vi built from new dcf(0, 0) and the old value's afgi(). While the collection is
/// empty, an aaz is detached with jxs(null) and added directly, and other nodes go to the owner's
/// erl. Once items exist, the base class resolves insertion.
/// </summary>
internal sealed class ShapeCollection : TypedCollection<aaz>
{
    internal ShapeCollection(TreeNode owner) : base(owner, (bji)14, (bji)15, (bji)16)
    {
    }

    protected override void InsertNode(int index, TreeNode node)
    {
        if (node is aaz && !((node as aaz).acqn() is vi))
        {
            aaz shape = (aaz)node;
            shape.izz((cwv)new vi(new dcf(0d, 0d), shape.acqn().afgi()));
        }

        base.InsertNode(index, node);
    }

    internal override ReferenceResolver ResolveInsertion(TreeNode node, cgh position)
    {
        if (Count > 0)
        {
            return base.ResolveInsertion(node, position);
        }
        else
        {
            if (node is aaz)
            {
                node.jxs((NodeCollection)null);
                Add((aaz)node);
                return node.jxr();
            }
            else
            {
                return GetOwner().erl(node, position);
            }
        }
    }
}
