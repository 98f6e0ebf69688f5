/// <summary>
/// Mutable holder that pairs a ChildElement with an integer index and has no behaviour of its own.
/// </summary>
internal sealed class IndexedValue
{
public ChildElement Source;
public int Index;
}
