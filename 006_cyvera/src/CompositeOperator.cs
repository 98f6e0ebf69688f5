/// <summary>
/// Pairs two INamed operands under the operator string Keywords2.k. GetLabel builds its text by
/// passing that operator, both operands and a decoded resource string to CollectionHelper.u and
/// IntConverter.htg.
/// </summary>
internal sealed class CompositeOperator : ExpressionBase, INamed
{
    private readonly INamed first;

    private readonly INamed second;

    public CompositeOperator(INamed first, INamed second)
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

    public string GetOperator()
    {
        return Keywords2.k;
    }

    public INamed[] GetOperands()
    {
        return new INamed[2] { first, second };
    }

    public string GetLabel()
    {
        return IntConverter.htg(GetOperator(), CollectionHelper.u<INamed>(GetOperands(), ResourceStringDecoder.GetString(508184828)));
    }
}
