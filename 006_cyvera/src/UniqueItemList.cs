/*
 * Holds cuk items and rejects any insert whose key is already present, which it checks through the
 * key indexer.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
internal sealed partial class UniqueItemList : TypedCollection<cuk>
{
	[IndexerName("ItemByKey")]
	public cuk this[tg key]
	{
		get
		{
			KeyFilter filter = new KeyFilter();
			filter.ebn = key;
			// Returns the first item the filter accepts, or null when none does.
			return this.FirstOrDefault(filter.ebo);
		}
	}

	internal UniqueItemList(TreeNode owner)
		: base(owner, new bji[1]
		{
			(bji)2
		})
	{
	}

	protected override void InsertNode(int index, TreeNode node)
	{
		cuk item = node as cuk;
		if (this[item.afdx()] != null)
		{
			throw new InvalidOperationException(bsb.rku(56277955));
		}
		base.InsertNode(index, node);
	}
}
