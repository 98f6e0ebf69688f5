/*
 * Wraps one PDF dictionary as a view whose getter and setter pairs read and write entries under
 * fixed keys. A null value, and for text also an empty one, removes the key instead of storing it.
 * All persistent state lives in that dictionary; the view itself only holds the events, changes
 * and attachments lists built in the constructor. Parent and owner lookups follow the My key
 * upward and treat the document's viewer dictionary as the top, which is never handed out as a
 * view. Callers get instances from Wrap or CreateNew, since the constructor is private.
 */
using System;
using System.Collections.Generic;

internal sealed partial class DocumentView : ObjectBase
{
    /// <summary>
    /// The store is assigned before AttachmentList is built from it. The two lists receive
    /// delegates that ignore their flag and return this view.
    /// </summary>
    private DocumentView(PdfDictionary dictionary)
    {
        this.store = dictionary;
        this.events = new BorderStyleAdapter(new Func<bool, DocumentView>(this.SelectSelf));
        this.changes = new EntryList(new Func<bool, DocumentView>(this.SelectSelfAlt));
        this.attachments = new AttachmentList(this.store);
    }

    internal override ObjectOwner GetStore()
    {
        return this.store;
    }

    internal int? SortOrder()
    {
        // The as-cast turns both a missing key and a non-number value into null.
        PdfNumber number = DictionaryAccess.GetIndirectValue(this.store, PdfName.kx, true, new ObjectKind[] { ObjectKind.Number }) as PdfNumber;
        if (number == null)
        {
            return null;
        }
        return new int?(number.Z());
    }

    internal void SortOrder(int? value)
    {
        if (value == null)
        {
            this.store.Remove(PdfName.kx);
            return;
        }
        this.store[PdfName.kx] = PdfNumber.Z(value.Value);
    }

    /// <summary>
    /// True only when this very dictionary is the viewer dictionary of its document. A view not
    /// attached to a document, or one whose document has no viewer, gives false.
    /// </summary>
    internal bool IsOwnedByContainer()
    {
        Document2 document = this.store.yaFgZ();
        if (document != null)
        {
            ViewerPreferences viewer = document.Viewer();
            if (viewer != null)
            {
                return viewer.GetDictionary() == this.store;
            }
        }
        return false;
    }

    public DateTimeOffset? CreatedOn()
    {
        PdfString text = DictionaryAccess.GetIndirectValue(this.store, PdfName.Cg, true, new ObjectKind[] { ObjectKind.String }) as PdfString;
        if (text != null)
        {
            return text.ParseDate();
        }
        return null;
    }

    public void CreatedOn(DateTimeOffset? value)
    {
        if (value == null)
        {
            this.store.Remove(PdfName.Cg);
            return;
        }
        this.store[PdfName.Cg] = PdfString.FromDate(value.Value);
    }

    public string Label()
    {
        PdfString text = DictionaryAccess.GetIndirectValue(this.store, PdfName.Tg, true, new ObjectKind[] { ObjectKind.String }) as PdfString;
        if (text != null)
        {
            return text.ToString();
        }
        return null;
    }

    public void Label(string value)
    {
        // An empty label is dropped like null, so Label("") followed by Label() returns null.
        if (string.IsNullOrEmpty(value))
        {
            this.store.Remove(PdfName.Tg);
            return;
        }
        this.store[PdfName.Tg] = PdfString.FromText(value);
    }

    public EntryList GetChanges()
    {
        return this.changes;
    }

    public BorderStyleAdapter GetEvents()
    {
        return this.events;
    }

    public DateTimeOffset? ModifiedOn()
    {
        PdfString text = DictionaryAccess.GetIndirectValue(this.store, PdfName.q2, true, new ObjectKind[] { ObjectKind.String }) as PdfString;
        if (text != null)
        {
            return text.ParseDate();
        }
        return null;
    }

    public void ModifiedOn(DateTimeOffset? value)
    {
        if (value == null)
        {
            this.store.Remove(PdfName.q2);
            return;
        }
        this.store[PdfName.q2] = PdfString.FromDate(value.Value);
    }

    /// <summary>
    /// Unlike the other getters, there is no null check before ToString().
    /// </summary>
    public string Subject()
    {
        return ((PdfString)DictionaryAccess.GetIndirectValue(this.store, PdfName.T2, new ObjectKind[] { ObjectKind.String })).ToString();
    }

    public void Subject(string value)
    {
        // Unlike Label, an empty subject is rejected rather than removing the key.
        if (string.IsNullOrEmpty(value))
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508452117));
        }
        this.store[PdfName.T2] = PdfString.FromText(value);
    }

    public DocumentView GetParent()
    {
        PdfDictionary parent = (PdfDictionary)DictionaryAccess.GetIndirectValue(this.store, PdfName.My, true, new ObjectKind[] { ObjectKind.Dictionary });
        // A parent that is the document's viewer dictionary counts as no parent, so the chain of
        // views ends just below it.
        if (parent == null || (this.store.yaFgZ() != null && this.store.yaFgZ().Viewer() != null && this.store.yaFgZ().Viewer().GetDictionary() == parent))
        {
            return null;
        }
        return DocumentView.Wrap(parent);
    }

    public AttachmentList GetAttachments()
    {
        return this.attachments;
    }

    public Shape Body()
    {
        XmlBinaryContent content = DictionaryAccess.GetIndirectValue(this.store, PdfName.Qw, true, new ObjectKind[] { ObjectKind.Stream }) as XmlBinaryContent;
        if (content == null)
        {
            return null;
        }
        return Shape.Create(content);
    }

    public void Body(Shape value)
    {
        if (value == null)
        {
            this.store.Remove(PdfName.Qw);
            return;
        }
        // The shape's data is stored under Qw; Body() later reads it back as a stream and rebuilds
        // a Shape from it.
        this.store[PdfName.Qw] = NodeExtensions.ToKa(value).GetData();
    }

    public override string ToString()
    {
        int? num = this.SortOrder();
        // The sort order is only formatted in when present. For example, with no kx entry the
        // result is the subject followed by the separator and an empty string.
        return this.Subject() + ResourceStringDecoder.GetString(508186923) + ((num != null) ? string.Format(ResourceStringDecoder.GetString(508452320), num.Value) : string.Empty);
    }

    /// <summary>
    /// Follows My links from this view's dictionary up to the first one without a parent. The
    /// result is the document's viewer only if that topmost dictionary is the viewer's own;
    /// otherwise null.
    /// </summary>
    internal ViewerPreferences GetOwner()
    {
        PdfDictionary dictionary = NodeExtensions.ToKa(this);
        while (true)
        {
            PdfDictionary parent = DictionaryAccess.GetIndirectValue(dictionary, PdfName.My, true, new ObjectKind[] { ObjectKind.Dictionary }) as PdfDictionary;
            if (parent == null)
            {
                break;
            }
            dictionary = parent;
        }
        Document2 document = dictionary.yaFgZ();
        if (document != null)
        {
            ViewerPreferences viewer = document.Viewer();
            if (viewer != null && viewer.GetDictionary() == dictionary)
            {
                return viewer;
            }
        }
        return null;
    }

    internal IEnumerable<DocumentView> EnumerateChildren(bool includeNested)
    {
        // This view and the includeNested flag are handed to the DescendantIterator.
        return new DescendantIterator(-2) { b = this, U = includeNested };
    }

    internal static DocumentView Wrap(PdfDictionary dictionary)
    {
        // The lambda captures the dictionary so that GetOrCreate can build a new view around it
        // when it needs one.
        return NodeExtensions.GetOrCreate<DocumentView>(dictionary, () => new DocumentView(dictionary));
    }

    internal static DocumentView CreateNew()
    {
        // ResolveData runs on the fresh dictionary before it is wrapped.
        PdfDictionary dictionary = PdfDictionary.kbu();
        dictionary.ResolveData();
        return DocumentView.Wrap(dictionary);
    }

    /// <summary>
    /// Feeds the BorderStyleAdapter created in the constructor; the flag is not used.
    /// </summary>
    private DocumentView SelectSelf(bool value)
    {
        return this;
    }

    /// <summary>
    /// Feeds the EntryList created in the constructor; it behaves the same as SelectSelf.
    /// </summary>
    private DocumentView SelectSelfAlt(bool value)
    {
        return this;
    }
}
