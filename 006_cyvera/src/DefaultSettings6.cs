/// <summary>
/// Two static holders of reassignable default values, each set once from ResourceNames, Catalog,
/// CollectionHelper or CodecRegistry members; AlternateSettings pairs its values with Level.None
/// where DefaultSettings6 uses Level.Maximum.
/// </summary>
internal static class DefaultSettings6
{
    public static string DefaultKey = ResourceNames.O9;
    public static IContentProvider DefaultStyle = Catalog.oA;
    public static INamed DefaultFormat = CodecRegistry.QA;
    public static Level DefaultMode = Level.Maximum;
}

internal static class AlternateSettings
{
    public static string AlternateKey = ResourceNames.S;
    public static string[] AlternateKeys = new string[] { ResourceNames.L };
    public static IContentProvider AlternateStyle = CollectionHelper.u(Catalog.G);
    public static INamed AlternateFormat = CodecRegistry.M9;
    public static Level AlternateMode = Level.None;
}
