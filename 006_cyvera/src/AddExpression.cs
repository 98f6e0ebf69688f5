/// <summary>
/// Binary sum node in a calc() expression tree. It keeps the left and right operands that
/// ExpressionParser.ParseSum built, and its label joins both operand labels around a decoded
/// separator.
/// </summary>
internal sealed class AddExpression : KeyBase, INamed
{
    private readonly INamed left;

    private readonly INamed right;

    public AddExpression(INamed left, INamed right)
    {
        this.left = left;
        this.right = right;
    }

    public INamed Left()
    {
        return left;
    }

    public INamed Right()
    {
        return right;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetLabel()
    {
        return left.GetLabel() + ResourceStringDecoder.GetString(508193381) + right.GetLabel();
    }
}
