/// <summary>
/// Joins two named values. The label is Keyword.EA when the first label matches Keyword.xA and the
/// second Keyword.dA (by IntConverter.u), and Keyword.vA for the reverse pair. Two identical labels
/// return that label once. Any other pair is joined with a decoded separator.
/// </summary>
internal sealed class BlendedName : KeyBase, INamed
{
    private readonly INamed first;

    private readonly INamed second;

    public BlendedName(INamed first, INamed second)
    {
        this.first = first;
        this.second = second;
    }

    public INamed First()
    {
        return first;
    }

    public INamed Second()
    {
        return second;
    }

    public string GetLabel()
    {
        string firstLabel = first.GetLabel();
        string secondLabel = second.GetLabel();
        if (IntConverter.u(firstLabel, Keyword.xA) && IntConverter.u(secondLabel, Keyword.dA))
        {
            return Keyword.EA;
        }

        if (IntConverter.u(secondLabel, Keyword.xA) && IntConverter.u(firstLabel, Keyword.dA))
        {
            return Keyword.vA;
        }

        if (firstLabel == secondLabel)
        {
            return firstLabel;
        }

        return firstLabel + ResourceStringDecoder.GetString(508186923) + secondLabel;
    }
}
