/*
 * A string dictionary whose IsEntryValid rejects null, empty or whitespace keys. Values are never
 * checked.
 */
using System.Collections.Generic;

sealed class NonBlankStore : ValidatedDictionary<string, string>
{
    internal NonBlankStore() : base(false, (IEqualityComparer<string>)null)
    {
    }

    protected override bool IsEntryValid(string key, string value)
    {
        return !string.IsNullOrWhiteSpace(key);
    }
}
