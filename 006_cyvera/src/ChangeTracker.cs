internal abstract partial class ChangeTracker : PdfObject
{
    private bool readOnlyFlag;

    internal abstract void Accept(Document2 document);

    internal abstract ChangeTracker CopyWithFlag(bool flag);

    internal abstract PdfObject MapTree(System.Func<ContentStream, PdfObject> map);

    protected ChangeTracker()
    {
    }

    /// <summary>
    /// The own flag is checked first. Then the check is passed on to the object returned by CaFgZ,
    /// so one read-only owner makes everything under it refuse writes.
    /// </summary>
    private protected virtual void EnsureWritable()
    {
        if (readOnlyFlag)
        {
            throw new System.InvalidOperationException(ResourceStringDecoder.GetString(508139794));
        }

        ((PdfObject)this).CaFgZ()?.EnsureWritable();
    }

    public ContentStream GetData()
    {
        // Returns null when CaFgZ yields nothing or something other than a ContentStream.
        return ((PdfObject)this).CaFgZ() as ContentStream;
    }

    public bool IsReadOnly
    {
        get
        {
            // The object counts as read-only if its own flag is set or its containing object is
            // read-only. Without a container, only the own flag counts.
            if (!readOnlyFlag)
            {
                return ((PdfObject)this).CaFgZ()?.IsReadOnly ?? false;
            }

            return true;
        }
    }

    internal void SetReadOnly(bool value)
    {
        readOnlyFlag = value;
    }

    internal virtual ContentStream ResolveData()
    {
        // When no ContentStream contains this object, one is produced through ContentStream.jnm
        // from the object itself.
        return GetData() ?? ContentStream.jnm(this);
    }

    internal System.Collections.Generic.IEnumerable<ChangeTracker> EnumerateNodes(bool flag)
    {
        return new AncestorEnumerator(-2)
        {
            b = this,
            U = flag
        };
    }

    /// <summary>
    /// Each distinct source stream maps to one new stream. Streams shared within the tree therefore
    /// stay shared within the copy.
    /// </summary>
    private ChangeTracker CloneDefault()
    {
        MapCache cache = new MapCache();
        return (ChangeTracker)MapTree(cache.Map);
    }

    public ChangeTracker Snapshot(bool shareContent)
    {
        if (!shareContent)
        {
            return CloneDefault();
        }

        // The identity map keeps every ContentStream reference, so the copy shares content with
        // the original.
        return (ChangeTracker)MapTree(content => content);
    }

    public ChangeTracker Transform(System.Func<ContentStream, PdfObject> map)
    {
        if (map != null)
        {
            return (ChangeTracker)MapTree(map);
        }

        // A null map gives the same full copy as Snapshot(false).
        return CloneDefault();
    }

    /// <summary>
    /// Equality is by reference and sealed, so dictionaries keyed on these objects work by identity
    /// in every subclass.
    /// </summary>
    public sealed override bool Equals(object obj)
    {
        return this == obj;
    }

    public sealed override int GetHashCode()
    {
        return base.GetHashCode();
    }

    private readonly struct MapCache
    {
        /// <summary>
        /// The dictionary is a reference. Boxed copies of the struct held by delegates, including
        /// the one built again in the recursive call, all share one memo.
        /// </summary>
        public readonly System.Collections.Generic.Dictionary<ContentStream, ContentStream> memo;

        public MapCache()
        {
            memo = new System.Collections.Generic.Dictionary<ContentStream, ContentStream>();
        }

        public PdfObject Map(ContentStream source)
        {
            if (memo.TryGetValue(source, out ContentStream mapped))
            {
                return mapped;
            }

            // The new stream is stored before its content is mapped. A reference back to the same
            // source during recursion then gets this stream instead of recursing without end.
            mapped = ContentStream.jnk();
            memo[source] = mapped;
            mapped.Z(source.jni() is ChangeTracker tracker ? tracker.MapTree(Map) : source.jni());
            return mapped;
        }
    }
}
