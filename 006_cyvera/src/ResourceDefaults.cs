/*
 * Read-only static defaults: a name, two alternative names, a factory provider, a null validator
 * and a zero Level. The array field cannot be reassigned, but its entries can.
 */
using System.Runtime;
using System.Configuration;

internal static class ResourceDefaults {
        public static readonly    string DefaultName = ResourceNames.wh;

        public static readonly    string[] DefaultNames = new string[2]
        {
            ResourceNames.Vh,
            ResourceNames.Fh
        };

        public static readonly    IContentProvider DefaultFactory = Catalog.fh;

        public static readonly    INamed DefaultValidator = null;

        public static readonly    Level DefaultFlags = default(Level);
}
