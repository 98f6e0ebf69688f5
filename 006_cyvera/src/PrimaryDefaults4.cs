/*
 * Static default settings: a label, a provider combined through Catalog.Z, a null handler and mode
 * 0.
 */
using System;

internal static class PrimaryDefaults4
{
    public static string Label = ResourceNames.E9;

    public static IContentProvider Flags = Catalog.Z(new IContentProvider[] { Catalog.P, Catalog.Z(CodecRegistry.c9) });

    public static INamed Handler = null;

    public static Level Mode = 0;
}
