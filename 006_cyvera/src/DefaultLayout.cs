/// <summary>
/// Default label, item names, border provider, face and alignment level 0, held as public static
/// fields that any caller can reassign.
/// </summary>
internal static class DefaultLayout
{
    public static string DefaultLabel = ResourceNames.UA;

    public static string[] DefaultItems = new string[] { ResourceNames.xA, ResourceNames.CA, ResourceNames.J };

    public static IContentProvider DefaultBorder = Catalog.mh;

    public static INamed DefaultFace = CodecRegistry.R;

    public static Level DefaultAlignment = (Level)0;
}
