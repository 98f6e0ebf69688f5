/*
 * A filter that matches when an element's attribute, read by full name, equals a fixed value under
 * ordinal comparison, case-insensitive when requested.
 */
using System;

internal sealed class StringMatchRule : FontName, IFilter
{
    private readonly string value;
    private readonly StringComparison comparison;

    public StringMatchRule(string path, string value, string prefix = null, bool ignoreCase = false) : base(path, prefix)
    {
        this.value = value;
        this.comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
    }

    public string GetDescription()
    {
        return ResourceStringDecoder.GetString(508184617) + this.GetQualifiedName() + ResourceStringDecoder.GetString(508188316) + IntConverter.b(this.value) + ResourceStringDecoder.GetString(508184625);
    }

    public void Render(IWriter2 writer)
    {
        writer.h2FgZ(this.GetQualifiedName(), ResourceStringDecoder.GetString(508188316), this.value);
    }

    public bool Matches(IElement selection, IElement node)
    {
        // string.Equals treats two nulls as equal. The attribute is read by GetFullName, while the
        // description and Render use GetQualifiedName.
        return string.Equals(selection.G0FgZ(this.GetFullName()), this.value, this.comparison);
    }
}
