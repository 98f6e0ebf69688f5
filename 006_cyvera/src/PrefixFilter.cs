/*
 * Filters elements by whether a named attribute's value starts with a given prefix, compared
 * ordinally with or without case. The filter can also describe itself as text or hand its name,
 * operator and prefix to a writer.
 */
using System;

internal sealed class PrefixFilter : FontName, IFilter
{
	private readonly string prefix;

	private readonly StringComparison comparison;

	public PrefixFilter(string name, string prefix, string ns = null, bool ignoreCase = false)
		: base(name, ns)
	{
		this.prefix = prefix;
		comparison = (ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
	}

	public new string Kind
	{
		get
		{
			return $"{ResourceStringDecoder.GetString(508184617)}{GetQualifiedName()}{ResourceStringDecoder.GetString(508186999)}{IntConverter.b(prefix)}{ResourceStringDecoder.GetString(508184625)}";
		}
	}

	public void Apply(IWriter2 writer)
	{
		writer.h2FgZ(GetQualifiedName(), ResourceStringDecoder.GetString(508186999), prefix);
	}

	public bool Matches(IElement element, IElement scope)
	{
		if (!string.IsNullOrEmpty(prefix))
		{
			// A null or empty prefix never matches. A null result from FindClosest becomes an
			// empty string, which no non-empty prefix starts, so that case fails too.
			return (element.FindClosest(GetFullName()) ?? string.Empty).StartsWith(prefix, comparison);
		}
		return false;
	}
}
