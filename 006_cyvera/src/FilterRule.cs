/*
 * Adapts a predicate and a pattern string to IFilter. The kind is always NodeKind.t, the text is
 * RuleKind.L followed by the pattern, and writing emits only the pattern.
 */
using System;

internal sealed class FilterRule : IFilter {
	private readonly Predicate<IElement> predicate;
	private readonly String pattern;

	public FilterRule(Predicate<IElement> predicate, String pattern) {
		this.predicate = predicate;
		this.pattern = pattern;
	}

	public NodeKind GetKind() {
        return NodeKind.t;
    }

	public string GetText() {
        return RuleKind.L + pattern;
    }

	public void WriteTo(IWriter2 writer) {
        writer.h2Fgy(pattern);
    }

	/// <summary>
	/// The scope argument is ignored, so only the predicate decides the match.
	/// </summary>
	public bool Matches(IElement element, IElement scope) {
        return predicate(element);
    }
}
