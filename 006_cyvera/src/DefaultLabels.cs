/*
 * Static fields filled from ResourceNames, Catalog and CodecRegistry when the class initializes.
 * They are not readonly, so any code can reassign them.
 */
using System.Dynamic;

internal static class DefaultLabels
{
    public static string Label = ResourceNames.P9;

    public static IContentProvider Kind = Catalog.xA;

    public static INamed Handler = CodecRegistry.BA;

    public static Level Mode = default(Level);
}
