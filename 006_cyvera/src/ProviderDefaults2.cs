/// <summary>
/// ProviderDefaults2 holds a default name, two aliases, a null Empty, Level.Combined and a
/// PairCombiner. Provide delegates to a provider built from Catalog.yh twice. CombinePair stores
/// its items in reverse order and returns null only when both are null. SplitPair returns a group's
/// two entries in stored order, so combining [a, b] and then splitting yields [b, a].
/// </summary>
static class ProviderDefaults2
{
    public static readonly string DefaultText = ResourceNames.JA;
    public static readonly string[] Aliases = new[] { ResourceNames.KA, ResourceNames.TA };
    public static readonly IContentProvider Combiner = new PairCombiner();
    public static readonly INamed Empty = null;
    public static readonly Level Kind = Level.Combined;

    private sealed class PairCombiner : ParserBase2, IContentProvider
    {
        private static readonly IContentProvider provider = Catalog.u(new IContentProvider[] { Catalog.yh, Catalog.yh });

        public INamed Provide(StringSource source)
        {
            return provider.Provide(source);
        }

        public INamed CombinePair(INamed[] items)
        {
            var first = items[0];
            var second = items[1];
            if (second != null || first != null)
            {
                return new ContentGroup(new INamed[] { second, first }, null);
            }

            return null;
        }

        public INamed[] SplitPair(INamed item)
        {
            var group = item as ContentGroup;
            if (group != null)
            {
                return new INamed[] { group.Z()[0], group.Z()[1] };
            }

            return null;
        }
    }
}
