/*
 * Public static defaults, all reassignable at runtime: a name, one alias, a content provider, a
 * descriptor and Level.Medium.
 */
using System;

internal static class Defaults4
{
    public static string DefaultName = ResourceNames.U9;

    public static string[] Aliases = new string[] { ResourceNames.D9 };

    public static IContentProvider Handler = Catalog.Zh;

    public static INamed Descriptor = CodecRegistry.iA;

    public static Level Flags = Level.Medium;
}
