/// <summary>
/// Static settings pairing a ResourceNames label and alias with a Catalog mapping, CodecRegistry
/// formatter and level 12.
/// </summary>
internal static class CommandDefaults
{
    public static string Label = ResourceNames.C9;
    public static string[] Aliases = new string[] { ResourceNames.D9 };
    public static IContentProvider Mapping = Catalog.Zh;
    public static INamed Formatter = CodecRegistry.jA;

    public static Level Priority = (Level)12;
}
