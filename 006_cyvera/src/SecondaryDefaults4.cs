/*
 * Static default settings: a label, one alias, a provider combined from three codec entries, three
 * tags, a null handler and the Extended mode.
 */
using System;

internal static class SecondaryDefaults4
{
    public static string Label = ResourceNames.CA;

    public static string[] Aliases = new string[] { ResourceNames.xA };

    public static IContentProvider Flags = Catalog.Z(CodecRegistry.r, CodecRegistry.W, CodecRegistry.R);

    public static INamed Handler = null;

    public static Level Mode = Level.Extended;

    public static string[] Tags = new string[] { ResourceNames.pA, ResourceNames.MA, ResourceNames.UA };
}
