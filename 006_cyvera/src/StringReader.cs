/// <summary>
/// Wraps source.jtl() text in a TextValue2 after passing its length to nE.Z.
/// </summary>
internal sealed class StringReader : IContentProvider
{
    public INamed Provide(StringSource source) {
        string text = source.jtl();
        nE.Z(source, text.Length);
        return (INamed)new TextValue2(text);
    }
}
