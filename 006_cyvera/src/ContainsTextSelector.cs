/*
 * An attribute selector that matches when an element's attribute value contains the given text,
 * compared ordinally with or without case. Kind and WriteTo both describe the selector as text;
 * Kind escapes the search text, while WriteTo passes it raw.
 */
using System;

internal sealed class ContainsTextSelector : FontName, IFilter {
	private readonly string text;

	private readonly StringComparison comparison;

	public ContainsTextSelector(string name, string text, string prefix = null, bool ignoreCase = false) : base(name, prefix) {
		this.text = text;
		this.comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
	}

	public string Kind {
		get {
			return ResourceStringDecoder.GetString(508184617) + this.GetQualifiedName() + ResourceStringDecoder.GetString(508186953) + IntConverter.Escape(this.text) + ResourceStringDecoder.GetString(508184625);
		}
	}

	public void WriteTo(IWriter2 writer) {
		writer.WriteSelector(this.GetQualifiedName(), ResourceStringDecoder.GetString(508186953), this.text);
	}

	public bool Matches(IElement element, IElement scope) {
		if (!string.IsNullOrEmpty(this.text)) {
			// A missing attribute counts as empty; null or empty search text never matches.
			return (element.GetAttribute(this.GetFullName()) ?? string.Empty).IndexOf(this.text, this.comparison) != -1;
		}

		return false;
	}
}
