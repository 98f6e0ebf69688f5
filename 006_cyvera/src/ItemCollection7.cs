/*
 * Exposes the Kids array of the owning ColorSpace as a list of child items. Each child's Parent
 * entry and the owner's running count are kept in step with inserts and removals. InsertItem adds
 * the child, links it back to the owner and passes a positive count to SetRotation. Removals
 * unlink the child and pass the matching negative count. The Add and Insert helpers create default
 * leaves or layers, or copy an existing item under this owner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[ComVisible(false)]
internal sealed class ItemCollection7 : ListBase<ShapeElement2>, IList, ICollection, IEnumerable, IList<ShapeElement2>, ICollection<ShapeElement2>, IEnumerable<ShapeElement2> {
    private readonly ColorSpace owner;

    internal ItemCollection7(ColorSpace owner) {
        this.owner = owner;
    }

    [SpecialName]
    internal override ObjectOwner GetOwner() {
        return (PdfArray)DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.Kids, new ObjectKind[]{ ObjectKind.Array
        });
    }

    private protected override IEnumerable<ShapeElement2> EnumerateItems() {
        return this.ItemSequence();
    }

    internal IEnumerable<ShapeElement2> ItemSequence() {
        PdfArray items = (PdfArray)this.GetOwner();
        // Captures the version and length so that enumeration fails with InvalidOperation once the
        // list is changed during iteration.
        int expectedVersion = this.version;
        int count = items.Count;
        for (int index = 0; index < count; index++) {
            if (expectedVersion != this.version || count != items.Count) {
                throw ExceptionFactory.InvalidOperation();
            }

            yield return ShapeElement2.Create((PdfDictionary)ArrayAccess.GetRequiredValue(items, index, new ObjectKind[]{ ObjectKind.Dictionary
            }));
        }
    }

    private protected override ShapeElement2 GetItemAt(int index) {
        return ShapeElement2.Create((PdfDictionary)ArrayAccess.GetRequiredValue(NodeExtensions.CqToBa(this), index, new ObjectKind[]{ ObjectKind.Dictionary
        }));
    }

    private protected override void InsertItem(int index, ShapeElement2 item) {
        if (item == null) {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508450319));
        }

        // An item that already has a parent must be detached first, so a child is linked under
        // only one Kids array through this path.
        if (item.GetParent() != null) {
            throw ExceptionFactory.InvalidOperationFormattedA(new object[]{ item.GetType().Name, ResourceStringDecoder.GetString(508450330) });
        }

        NodeExtensions.CqToBa(this).Insert(index, NodeExtensions.ToKa(item).CopyWithFlag(true));
        NodeExtensions.ToKa(item)[PdfName.Parent] = NodeExtensions.ToKa(this.owner).CopyWithFlag(true);
        ColorSpace ownerNode = this.owner;
        ColorSpace node = item as ColorSpace;
        // A ColorSpace child adds the number of items it enumerates and any other child adds 1;
        // inserting a layer that enumerates 3 items passes 3.
        ownerNode.SetRotation((node != null) ? System.Linq.Enumerable.Count<DestinationObject>(node.AsEnumerable()) : 1);
    }

    private protected override void RemoveItemAt(int index) {
        ShapeElement2 item = GetItemAt(index);
        // Parent is cleared before the entry leaves the array, and the same count is passed
        // negated, so removing that layer passes -3.
        NodeExtensions.ToKa(item).Remove(PdfName.Parent);
        NodeExtensions.CqToBa(this).RemoveAt(index);
        ColorSpace ownerNode = this.owner;
        ColorSpace node = item as ColorSpace;
        ownerNode.SetRotation(-((node != null) ? System.Linq.Enumerable.Count<DestinationObject>(node.AsEnumerable()) : 1));
    }

    public DestinationObject AddNewElement() {
        return this.InsertNewElement(Count);
    }

    public DestinationObject InsertNewElement(int index) {
        DestinationObject created = DestinationObject.CreateDefault();
        this.Insert(index, created);
        return created;
    }

    public ColorSpace AddNewLayer() {
        return this.InsertNewLayer(Count);
    }

    public ColorSpace InsertNewLayer(int index) {
        ColorSpace layer = ColorSpace.CreateDefault(false);
        this.Insert(index, layer);
        return layer;
    }

    public ShapeElement2 AddItem(ShapeElement2 item) {
        return this.InsertCopy(Count, item);
    }

    public ShapeElement2 InsertCopy(int index, ShapeElement2 item) {
        if (item == null) {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508180003));
        }

        // WithParent builds the copy against a writable form of the Kids array before the copy is
        // inserted.
        ShapeElement2 copy = item.WithParent(((ChangeTracker)this.GetOwner()).EnsureWritable(), true);
        this.Insert(index, copy);
        // After insertion, frame, bounds and rotation are reapplied from the source item only
        // where the copy differs.
        if (!object.Equals((object)copy.GetFallbackBounds(), (object)item.GetFallbackBounds())) {
            copy.SetFrame(item.GetFallbackBounds());
        }

        if (!object.Equals((object)copy.GetBounds(), (object)item.GetBounds())) {
            copy.SetBounds(item.GetBounds());
        }

        if (copy.GetRotation() != item.GetRotation()) {
            copy.SetRotation(item.GetRotation());
        }

        return copy;
    }
}
