/*
 * Exposes a filtered part of the key-to-value map document.Annotations as a list of RichTextValue.
 * The view is fetched through viewProvider on each call, with false for reads and true before
 * adding. Which entries belong depends on the view's SortOrder and IsOwnedByContainer, tested
 * against the start of each key's text. The list keeps no items of its own, so counting, indexing
 * and removal run the filter again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal sealed class EntryList : ListBase<RichTextValue>, IList, ICollection, IEnumerable, IList<RichTextValue>, ICollection<RichTextValue>, IEnumerable<RichTextValue>
{
    private readonly Func<bool, DocumentView> viewProvider;

    internal EntryList(Func<bool, DocumentView> viewProvider)
    {
        this.viewProvider = viewProvider;
    }

    internal override ObjectOwner Owner
    {
        get
        {
            return null;
        }
    }

    private protected override int CountEntries()
    {
        // Counting walks the whole filtered sequence each time.
        return Enumerable.Count<RichTextValue>(this.EnumerateItems());
    }

    private protected override bool IsFixedSize()
    {
        return false;
    }

    private protected override IEnumerable<RichTextValue> EnumerateItems()
    {
        // A missing view or document gives an empty list rather than an error.
        DocumentView view = this.viewProvider(false);
        if (view == null)
        {
            return Enumerable.Empty<RichTextValue>();
        }
        Document2 document = ((ChangeTracker)NodeExtensions.ToKa(view)).EnsureWritable();
        if (document == null)
        {
            return Enumerable.Empty<RichTextValue>();
        }
        int? sortOrder = view.SortOrder;
        if (sortOrder != null)
        {
            // With a sort order, entries are chosen by a prefix formatted from that number. Keys
            // are compared after TrimStart with an empty character array, which strips leading
            // white space.
            string prefix = string.Format(ResourceStringDecoder.GetString(508449394), sortOrder.Value);
            // A view owned by its container also sees every entry whose key does not start with
            // the second prefix string.
            if (view.IsOwnedByContainer)
            {
                return from entry in document.Annotations
                       where entry.Key.ToString().TrimStart(new char[0]).StartsWith(prefix) || !entry.Key.ToString().TrimStart(new char[0]).StartsWith(ResourceStringDecoder.GetString(508132632))
                       select entry.Value;
            }
            return from entry in document.Annotations
                   where entry.Key.ToString().TrimStart(new char[0]).StartsWith(prefix)
                   select entry.Value;
        }
        else
        {
            return from entry in document.Annotations
                   where !entry.Key.ToString().TrimStart(new char[0]).StartsWith(ResourceStringDecoder.GetString(508132632))
                   select entry.Value;
        }
    }

    private protected override void InsertUnsupported(int index, RichTextValue item)
    {
        throw ExceptionFactory.NotSupported();
    }

    private protected override void InsertItem(int index, RichTextValue item)
    {
        // Insertion is allowed only at the end, where it works like an add; any other index
        // throws.
        if (index != this.Count)
        {
            throw ExceptionFactory.NotSupported();
        }
        this.AddItem(item);
    }

    private protected override void AddItem(RichTextValue item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508449406));
        }
        DocumentView view = this.viewProvider(true);
        ViewerPreferences owner = view.GetOwner();
        if (owner == null)
        {
            throw new NotSupportedException(ResourceStringDecoder.GetString(508449353));
        }
        // A missing owner throws, while a missing document makes the add silently do nothing.
        Document2 document = ((ChangeTracker)NodeExtensions.ToKa(owner)).EnsureWritable();
        if (document == null)
        {
            return;
        }
        // Three checks run in order. The value must not already be in the map. Its display name
        // must not equal any event Subject of the view. No item already in this filtered list may
        // have the same name. Name comparisons are ordinal.
        if (document.Annotations.Any(entry => entry.Value == item))
        {
            throw new ArgumentException(ResourceStringDecoder.GetString(508449283));
        }
        if (view.GetEvents().Any(other => other.Subject.Equals(item.GetDisplayName(), StringComparison.Ordinal)))
        {
            throw new ArgumentException(ResourceStringDecoder.GetString(508449475));
        }
        if (this.Any(existing => existing.GetDisplayName().Equals(item.GetDisplayName(), StringComparison.Ordinal)))
        {
            throw new ArgumentException(ResourceStringDecoder.GetString(508449438));
        }
        int? sortOrder = view.SortOrder;
        // The key is formatted with the sort order only when one is set and the view is not owned
        // by its container; otherwise the display name alone is the key.
        document.Annotations.y(PdfString.FromTextWithEncoding((sortOrder != null & !view.IsOwnedByContainer)
            ? string.Format(ResourceStringDecoder.GetString(508452155), sortOrder.Value, item.GetDisplayName())
            : item.GetDisplayName(), ColorFactory.t(), (PdfEncoding)1), item);
    }

    private protected override void RemoveItemAt(int index)
    {
        RichTextValue item = this[index];
        DocumentView view = this.viewProvider(false);
        if (view == null)
        {
            return;
        }
        ViewerPreferences owner = view.GetOwner();
        if (owner == null)
        {
            throw new NotSupportedException(ResourceStringDecoder.GetString(508449353));
        }
        Document2 document = ((ChangeTracker)NodeExtensions.ToKa(owner)).EnsureWritable();
        if (document == null)
        {
            return;
        }
        KeyValuePair<PdfString, RichTextValue> keyValuePair = document.Annotations.FirstOrDefault(entry => entry.Value == item);
        // A default pair means no map entry holds the item, so nothing is removed.
        if (!keyValuePair.Equals(default(KeyValuePair<PdfString, RichTextValue>)))
        {
            document.Annotations.D(keyValuePair.Key);
        }
    }

    public RichTextValue AddPlain(string fileName)
    {
        RichTextValue value = RichTextValue.FromFile(fileName);
        this.AddItem(value);
        // enm is raised only after AddItem succeeds; if AddItem throws, it stays unchanged.
        this.enm++;
        return value;
    }

    public RichTextValue AddNamed(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508452106));
        }
        RichTextValue value = RichTextValue.CreateEmpty();
        // The name is set before AddItem because AddItem's duplicate checks compare display names.
        value.CreateContent();
        value.SetDisplayName(name);
        this.AddItem(value);
        this.enm++;
        return value;
    }
}
