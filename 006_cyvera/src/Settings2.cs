/*
 * Static defaults, all reassignable: a label, a Resolver provider, a null fallback, Level.Large
 * and three keys. Resolver forwards lookups to one composite provider and groups or ungroups
 * INamed items through ContentGroup.
 */
using System.Linq;

internal static class Settings2
{
    public static string DefaultLabel = ResourceNames.xA;

    public static IContentProvider Provider = new Settings2.Resolver();

    public static INamed Fallback = null;

    public static Level Limit = Level.Large;

    public static string[] Keys = new string[] { ResourceNames.dA, ResourceNames.Q, ResourceNames.J };

    private sealed class Resolver : oA, IContentProvider
    {
        public Resolver()
        {
        }

        /// <summary>
        /// Built once for the type from three provider/codec pairs and shared by every Resolver
        /// instance.
        /// </summary>
        private static readonly IContentProvider inner = Catalog.C(new IContentProvider[]
        {
            CollectionHelper.Z(Catalog.ebb, CodecRegistry.G),
            CollectionHelper.Z(Catalog.s, CodecRegistry.K),
            CollectionHelper.Z(Catalog.mh, CodecRegistry.T)
        });

        public INamed Provide(StringSource source)
        {
            return Resolver.inner.Provide(source);
        }

        public INamed Combine(INamed[] items)
        {
            // Any CR item blocks grouping and yields null. An empty array still yields an empty
            // group.
            if (!items.OfType<CR>().Any<CR>())
            {
                return new ContentGroup(items, null);
            }
            return null;
        }

        public INamed[] Split(INamed item)
        {
            ContentGroup group = item as ContentGroup;
            if (group != null)
            {
                // Anything that is not a ContentGroup, null included, gives null.
                return group.ToArray<INamed>();
            }
            return null;
        }
    }
}
