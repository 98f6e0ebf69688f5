/*
 * A filter that matches when an element's value for the rule's full name equals a fixed string,
 * compared ordinally and optionally ignoring case.
 */
using System;

internal sealed class TextMatchRule : FontName, IFilter
{
	private readonly string expectedValue;

	private readonly StringComparison comparison;

	public TextMatchRule(string name, string value, string prefix = null, bool ignoreCase = false) : base(name, prefix)
	{
		this.expectedValue = value;
		this.comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
	}

	public string Kind()
	{
		return ResourceStringDecoder.GetString(508184617) + this.GetQualifiedName() + ResourceStringDecoder.GetString(508186981) + IntConverter.b(this.expectedValue) + ResourceStringDecoder.GetString(508184625);
	}

	public void WriteTo(IWriter2 writer)
	{
		writer.h2FgZ(this.GetQualifiedName(), ResourceStringDecoder.GetString(508186981), this.expectedValue);
	}

	/// <summary>
	/// A null or empty expected value never matches. A missing element value becomes an empty
	/// string before IntConverter.hte and the comparison.
	/// </summary>
	public bool Evaluate(IElement element, IElement scope)
	{
		return !string.IsNullOrEmpty(this.expectedValue) && IntConverter.Z(IntConverter.hte(element.G0FgZ(this.GetFullName()) ?? string.Empty), this.expectedValue, this.comparison);
	}
}
