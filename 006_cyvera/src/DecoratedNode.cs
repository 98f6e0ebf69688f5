/*
 * Wraps another TypeSymbol. Accepts defers to the inner symbol and accepts every rule when there
 * is none. WriteCss writes the inner symbol's output between the same two decoded strings that
 * open and close Rect.ToString.
 */
using StringBuilder = System.Text.StringBuilder;

internal sealed class DecoratedNode : TypeSymbol, ICssNode
{
    private readonly TypeSymbol inner;

    /// <summary>
    /// Constructor.
    /// 	</summary>
    /// <param name="inner">
    /// A TypeSymbol expression to encapsulate.
    /// </param>
    public DecoratedNode(TypeSymbol inner)
    {
        this.inner = inner;
    }

    public bool Accepts(Rule2 rule)
    {
        return this.inner?.Accepts(rule) ?? true;
    }

    public void WriteCss(System.IO.TextWriter writer, ITextJoiner joiner)
    {
        writer.Write(ResourceStringDecoder.GetString(508184773));
        this.inner?.WriteCss(writer, joiner);
        writer.Write(ResourceStringDecoder.GetString(508184781));
    }
}
