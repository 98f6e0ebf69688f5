/// <summary>
/// Sealed LayoutVisitor subclass whose body declares no members of its own.
/// </summary>
internal sealed class TextMatcher : LayoutVisitor
{
}
