/*
 * Lazily yields the element itself when includeSelf is set, then each element reached through
 * iis()?.Z() until null.
 */
using System.Collections.Generic;

internal abstract partial class Element2
{
	public IEnumerable<Element2> EnumerateAncestors(bool includeSelf)
	{
		if (includeSelf)
		{
			yield return this;
		}
		Element2 current = iis()?.Z();
		while (current != null)
		{
			yield return current;
			current = current.iis()?.Z();
		}
	}
}
