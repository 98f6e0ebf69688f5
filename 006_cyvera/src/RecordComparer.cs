/*
 * Sorts TemplateNode objects into ascending order by comparing their EntryId values.
 */
using System;
using System.Collections;

internal sealed class RecordComparer : IComparer
{
	public RecordComparer()
	{
	}

	public int Compare(object x, object y)
	{
		TemplateNode first = x as TemplateNode;
		TemplateNode second = y as TemplateNode;
		return first.EntryId.CompareTo(second.EntryId);
	}
}
