/*
 * Walks the owner chain lazily from this object upward, optionally yielding this object first,
 * until an owner is null.
 */
using System.Collections.Generic;

internal abstract partial class ChangeTracker : PdfObject {
    internal IEnumerable<ChangeTracker> EnumerateAncestors(bool includeSelf) {
        if (includeSelf) {
            yield return this;
        }

        for (ChangeTracker ancestor = this.GetOwner(); ancestor != null; ancestor = ancestor.GetOwner()) {
            yield return ancestor;
        }
    }
}
