/*
 * Read-only list view over a sequence of style sheets. Indexing and Count go through LINQ on the
 * wrapped sequence, so a lazy sequence is enumerated again on each call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal sealed class ItemList : IStyleSheetList, IEnumerable<IStyleSheet>, IEnumerable
{
	private readonly IEnumerable<IStyleSheet> sheets;

	public IStyleSheet this[int index] =>
		sheets.Skip(index).FirstOrDefault();

	public int Count
	{
		get
		{
			return sheets.Count();
		}
	}

	internal ItemList(IEnumerable<IStyleSheet> sheets)
	{
		this.sheets = sheets;
	}

	public IEnumerator<IStyleSheet> GetEnumerator()
	{
		return sheets.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
