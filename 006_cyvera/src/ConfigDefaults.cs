/*
 * Public, mutable static defaults: a key name, a one-entry alias array, a provider made by
 * CollectionHelper.Z, a formatter and a zero Level.
 */
using System.Runtime;

internal static class ConfigDefaults {
        public static string DefaultKey = ResourceNames.O;

        public static string[] Aliases = new string[1]
        {
            ResourceNames.b,
        };

        public static IContentProvider DefaultParser = CollectionHelper.Z(Catalog.th);

        public static INamed DefaultFormatter = CodecRegistry.B;

        public static Level DefaultStyle = default(Level);
}
