/// <summary>
/// Public, mutable static defaults: a label, a mapping provider, a handler and a zero Level.
/// </summary>
internal static class Defaults5 {
        public static string DefaultLabel = ResourceNames.rg;
        public static IContentProvider DefaultMapping = Catalog.uA;
        public static INamed DefaultHandler = CodecRegistry.v9;
        public static Level DefaultMode = default(Level);
}
