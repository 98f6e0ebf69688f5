/*
 * Keeps a bucket list behind a read-only wrapper and builds a summary string from a decoded
 * resource format.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class GroupList
{
    private readonly IList<Bucket> items;
    internal GroupList(List<Bucket> buckets)
    {
        // AsReadOnly wraps without copying, so later changes to the caller's list still show
        // through Items.
        items = buckets.AsReadOnly();
    }
    public IList<Bucket> Items()
    {
        return items;
    }
    public override string ToString()
    {
        // With no buckets the largest bucket size is reported as zero.
        return string.Format(ResourceStringDecoder.GetString(508157881), (object)this.Items().Count, (object)this.Items().Select(bucket => bucket.Z().Count).DefaultIfEmpty(0).Max());
    }
}
