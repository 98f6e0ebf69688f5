/*
 * Collects all TemplateNode records reachable from a list of root entries, renumbers them and
 * rewrites their references. Build reads each root from the DocumentReader, lets it add itself and
 * its dependencies to nodesByKey, and records the root ids in nodeList. AssignIndices then sorts
 * the collected nodes with RecordComparer and gives them consecutive indices from firstIndex.
 * Every node is finally resolved against that map. Each Build replaces source, nodeList,
 * nodesByKey and indexMap, and the progress delegate is invoked once per root before it is read.
 */
using System;
using System.Collections;
using System.Threading;

internal sealed class TreeBuilder
{
	internal Hashtable nodesByKey;

	internal ArrayList nodeList;

	internal Hashtable indexMap;

	internal DocumentReader source;

	private ProgressHandler progressHandler;

	internal TreeBuilder()
	{
		// Starts with a no-op handler so Build can invoke the delegate without a null check.
		this.progressHandler = new ProgressHandler(this.OnProgress);
	}

	private void OnProgress(int current, int total)
	{
	}

	public void AddChangeHandler(ProgressHandler handler)
	{
		ProgressHandler current = this.progressHandler;
		// Compare-and-swap loop: if another thread changed the delegate between the read and the
		// exchange, the combine is retried on the newer value, so no handler is lost.
		for (;;)
		{
			ProgressHandler expected = current;
			ProgressHandler combined = (ProgressHandler)Delegate.Combine(expected, handler);
			current = Interlocked.CompareExchange<ProgressHandler>(ref this.progressHandler, combined, expected);
			if (current == expected)
			{
				break;
			}
		}
	}

	public void RemoveChangeHandler(ProgressHandler handler)
	{
		ProgressHandler current = this.progressHandler;
		for (;;)
		{
			ProgressHandler expected = current;
			ProgressHandler remaining = (ProgressHandler)Delegate.Remove(expected, handler);
			current = Interlocked.CompareExchange<ProgressHandler>(ref this.progressHandler, remaining, expected);
			if (current == expected)
			{
				break;
			}
		}
	}

	internal void Build(DocumentReader reader, int[] entryIds, int firstIndex)
	{
		this.source = reader;
		this.nodeList = new ArrayList();
		this.nodesByKey = new Hashtable();
		int count = entryIds.Length;
		int index = 0;
		foreach (int entryId in entryIds)
		{
			// Reports the index before each root is processed. For three roots the calls are
			// (0,3), (1,3) and (2,3), and (3,3) is never sent.
			this.progressHandler(index, count);
			TemplateNode node = reader.ReadItems()[entryId] as TemplateNode;
			node.Collect(reader, this.nodesByKey);
			this.nodeList.Add(node.EntryId);
			index++;
		}
		// Indices can only be assigned once every reachable node has been collected, and
		// references resolved only after that.
		this.indexMap = this.AssignIndices(firstIndex);
		foreach (object value in this.nodesByKey.Values)
		{
			((TemplateNode)value).Resolve(this.indexMap);
		}
	}

	private Hashtable AssignIndices(int firstIndex)
	{
		Hashtable indices = new Hashtable();
		ArrayList arrayList = new ArrayList();
		foreach (object obj in this.nodesByKey.Values)
		{
			TemplateNode value = (TemplateNode)obj;
			arrayList.Add(value);
		}
		arrayList.Sort(new RecordComparer());
		int index = firstIndex;
		foreach (object obj in arrayList)
		{
			TemplateNode node = (TemplateNode)obj;
			// For example, firstIndex 5 and three collected nodes give 5, 6 and 7 in comparer
			// order. A duplicate EntryId would make Hashtable.Add throw.
			indices.Add(node.EntryId, index);
			index++;
		}
		return indices;
	}
}
