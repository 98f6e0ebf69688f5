/// <summary>
/// Holds two INamed parts, reports the fixed name Keywords2.p, and returns the parts in
/// first-then-second order.
/// </summary>
internal sealed class CombinedSelector : ExpressionBase, INamed
{
    private readonly INamed first;
    private readonly INamed second;

    public CombinedSelector(INamed first, INamed second)
    {
        this.first = first;
        this.second = second;
    }

    public INamed GetSecond()
    {
        return second;
    }

    public INamed GetFirst()
    {
        return first;
    }

    public string GetName()
    {
        return Keywords2.p;
    }

    public INamed[] GetParts()
    {
        return new INamed[] { first, second };
    }

    /// <summary>
    /// Built by IntConverter.htg from that name and from CollectionHelper.u applied to both parts
    /// together with a decoded resource string.
    /// </summary>
    public string GetLabel()
    {
        return IntConverter.htg(GetName(), CollectionHelper.u<INamed>(GetParts(), ResourceStringDecoder.GetString(508184828)));
    }
}
