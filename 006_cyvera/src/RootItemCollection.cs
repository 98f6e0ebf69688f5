/// <summary>
/// Holds ge items for an owner node. While empty, it adds a ge directly, or wraps an ElementNode,
/// SyntaxItem or aqs in a new ge; otherwise insertion goes to the base or owner.
/// </summary>
internal sealed class RootItemCollection : TypedCollection<ge>
{
	internal RootItemCollection(TreeNode owner)
		: base(owner, new bji[1]
		{
			(bji)7
		})
	{
	}

	internal override ReferenceResolver ResolveInsertion(TreeNode node, cgh context)
	{
		if (Count > 0)
		{
			return base.ResolveInsertion(node, context);
		}
		if (node is ge)
		{
			node.jxs(null);
			Add((ge)node);
			return node.jxr();
		}
		if (node is ElementNode || node is SyntaxItem || node is aqs)
		{
			ge item = new ge(node.jxs());
			Add(item);
			return item.erl(node, item.jxr().exz());
		}
		return GetOwner().erl(node, context);
	}
}
