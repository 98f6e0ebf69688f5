/// <summary>
/// Title, provider, key and High mode defaults, held in assignable static fields.
/// </summary>
internal static class AltDefaults
{
    public static string Title = ResourceNames.B9;

    public static IContentProvider Provider = Catalog.T;

    public static INamed Key = CodecRegistry.Q9;

    public static Level Mode = Level.High;
}
