/// <summary>
/// Stores two immutable values. Equality compares both parts with each type's default comparer, and
/// the hash code combines them in order. Text output comes from a resource format string.
/// </summary>
internal sealed class Pair<T0, T1> {
    [System.Diagnostics.DebuggerHidden]
    public Pair(T0 first, T1 second) {
        this.first = first;
        this.second = second;
    }
    public T0 First() => first;
    public T1 Second() => second;
    /// <summary>
    /// The same instance matches at once. Otherwise obj must be a Pair with the same type
    /// arguments, and both parts must be equal.
    /// </summary>
    [System.Diagnostics.DebuggerHidden]
    public override bool Equals(object obj) =>
        this == obj as Pair<T0, T1> || obj is Pair<T0, T1> other &&
                           System.Collections.Generic.EqualityComparer<T0>.Default.Equals(first, other.first) &&
                           System.Collections.Generic.EqualityComparer<T1>.Default.Equals(second, other.second);
    /// <summary>
    /// The first hash is folded into a constant and multiplied before the second is added, so
    /// swapped values usually hash differently. Overflow wraps under the default unchecked context.
    /// </summary>
    [System.Diagnostics.DebuggerHidden]
    public override int GetHashCode() =>
        (1901095618 + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(first)) * -1521134295 +
        System.Collections.Generic.EqualityComparer<T1>.Default.GetHashCode(second);
    /// <summary>
    /// A null part is passed as null, which string.Format renders as empty text.
    /// </summary>
    [System.Diagnostics.DebuggerHidden]
    public override string ToString() =>
        string.Format((System.IFormatProvider)null, ResourceStringDecoder.GetString(508187999), first?.ToString(), second?.ToString());
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T0 first;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T1 second;
}
