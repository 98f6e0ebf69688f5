/*
 * Case-insensitive dictionary of merge fields that accepts an entry only when both key and value
 * contain non-whitespace text.
 */
using System;

internal sealed class MergeVariables : ValidatedDictionary<string, string>
{
    internal MergeVariables() : base(false, StringComparer.OrdinalIgnoreCase)
    {
    }

    protected override bool IsEntryValid(string key, string value)
        => !string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(value);

    public void Insert(string key, string value) => Add(key, value);
}
