/// <summary>
/// Holds mutable static defaults for a name, a mode, a source and Portrait alignment, which any
/// caller can read or replace.
/// </summary>
internal static class DefaultSettings15
{
    public static string DefaultName = ResourceNames.Wg;

    public static IContentProvider DefaultMode = Catalog.P;

    public static INamed DefaultSource = CodecRegistry.H9;

    public static Level DefaultAlignment = Level.Portrait;
}
