/*
 * Mutable static defaults: a name, a content provider, a codec and Normal level.
 */
using System;

static class DefaultSettings14
{
    public static string Name = ResourceNames.DefaultName;

    public static IContentProvider Format = Catalog.Primary;

    public static INamed Converter = CodecRegistry.DefaultCodec;

    public static Level Mode = Level.Normal;
}
