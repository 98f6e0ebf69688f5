/// <summary>
/// Like DefaultLabels, but with a caption and three aliases. All fields are static and writable,
/// and Aliases is a shared array whose items can be replaced.
/// </summary>
internal static class FallbackLabels
{
    public static string Caption = ResourceNames.yA;

    public static string[] Aliases = new string[3] { ResourceNames.xA, ResourceNames.o, ResourceNames.J };

    public static IContentProvider Category = Catalog.mh;

    public static INamed Provider = CodecRegistry.Y;

    public static Level Mode = default(Level);
}
