/// <summary>
/// Holds static defaults: a default label, two alternative labels, a default matcher, a null
/// placeholder value and mode zero.
/// </summary>
internal static class ResourceDefaults2
{
    public static readonly string DefaultLabel = ResourceNames.Wh;

    public static readonly string[] Labels = new string[2] { ResourceNames.Vh, ResourceNames.Rh };

    public static readonly IContentProvider DefaultMatcher = Catalog.fh;

    public static readonly INamed PlaceholderValue = null;

    public static readonly Level DefaultMode = (Level)0;
}
