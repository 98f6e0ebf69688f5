/// <summary>
/// Static defaults: a default name, a two-entry name array, a resolver over two catalog providers,
/// a null fallback and mode High. The nested resolver forwards Provide to a provider chained once
/// from Catalog.Primary and Catalog.Secondary. It also converts between a two-element part array
/// and a ContentGroup.
/// </summary>
internal static class DefaultBindings
{
    public static string DefaultName = ResourceNames.DefaultBinding;
    public static string[] DefaultNames = new string[2]
    {
        ResourceNames.PrimaryBinding,
        ResourceNames.SecondaryBinding
    };
    public static IContentProvider Resolver = new PairResolver();

    public static INamed Fallback = null;

    public static Level Mode = Level.High;

    private sealed class PairResolver : ICompositeCodec, IContentProvider
    {
        private static readonly IContentProvider inner = Catalog.Chain(new IContentProvider[2] { Catalog.Primary, Catalog.Secondary });
        public INamed Provide(StringSource source)
        {
            return inner.Provide(source);
        }

        public INamed Combine(INamed[] parts)
        {
            INamed first = parts[0];
            INamed second = parts[1];
            // Combine returns null only when both parts are null. One non-null part still yields a
            // group that keeps the null slot. The parts array needs at least two entries, or
            // indexing throws.
            if (first != null || second != null)
            {
                return new ContentGroup(new INamed[2] { first, second }, null);
            }

            return null;
        }

        public INamed[] Split(INamed value)
        {
            // Split returns null for anything that is not a ContentGroup, including null.
            // Otherwise it takes the group's first two items.
            ContentGroup group = value as ContentGroup;
            if (group != null)
            {
                return new INamed[2]
                {
                    group.GetItems()[0],
                    group.GetItems()[1]
                };
            }

            return null;
        }
    }
}
