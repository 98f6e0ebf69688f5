/// <summary>
/// Fixed settings for one property: its label, a single part name, the default catalog provider, a
/// default value from CodecRegistry and the Animatable level.
/// </summary>
internal static class DefaultConfig {
    public static string Label = ResourceNames.DefaultLabel;

    public static string[] Names = new string[] {
        ResourceNames.DefaultPart
    };

    public static IContentProvider Resolver = Catalog.DefaultProvider;

    public static INamed Fallback = CodecRegistry.DefaultValue;

    public static Level Mode = Level.Animatable;
}
