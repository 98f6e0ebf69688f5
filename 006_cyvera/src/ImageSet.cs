/*
 * Wraps one PDF outline item dictionary, reading and writing its title, RGB colour, destination,
 * child links and Count. Count follows the outline convention: its magnitude is the number of
 * visible descendants, and a negative sign marks a closed item. RefreshCount recomputes that
 * number from the child list given by GetBookmarkRef and walks up through Parent links until a
 * value stops changing or the document's outline root is reached. Wrappers come from
 * FromDictionary, and the StructureElement entry is exposed through the node built in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class ImageSet : ObjectBase
{
    /// <summary>
    /// Construction is private; the dictionary is attached to this wrapper, and the node's get, set
    /// and remove delegates all act on StructureElement.
    /// </summary>
    private ImageSet(PdfDictionary dictionary) : base()
    {
        this.dictionary = dictionary;
        this.dictionary.Attach(this);

        this.node = new(this.GetStructure, this.SetStructure, this.RemoveStructure);
    }

    internal override ObjectOwner GetDictionary()
    {
        return this.dictionary;
    }

    // Verifica se este elemento é uma raiz da árvore estrutural.
    internal bool HasMatchingParent()
    {
        // True only when this dictionary is the very object the document returns from Images();
        // with no document it is false.
        Document2 root = this.dictionary.EnsureWritable();

        return root is not null && ReferenceEquals(root.Images().GetDictionary(), this.dictionary);
    }

    internal int GetCount()
    {
        // A missing Count reads as 0.
        return DictionaryAccess.GetValueOrDefault(this.dictionary, PdfName.Count, PdfNumber.Zero).GetInt32();
    }

    internal void SetCount(int count)
    {
        // Zero removes the key instead of storing 0; GetCount still reads 0 afterwards.
        if (count == 0)
        {
            this.dictionary.Remove(PdfName.Count);
        }
        else
        {
            this.dictionary[PdfName.Count] = PdfNumber.Create(count);
        }
    }

    public Node GetNode()
    {
        return this.node;
    }

    public bool IsCollapsed()
    {
        // Closed means a negative Count; a missing or zero Count counts as open.
        return DictionaryAccess.GetIndirectValue(this.dictionary, PdfName.Count, true, ObjectKind.Number) is PdfNumber int1 && int1.GetInt32() < 0;
    }

    public void SetExpanded(bool value)
    {
        // Nothing changes when Count is missing, zero or already has the requested sign; true
        // stores the negative magnitude and false the positive one, e.g. 3 with true becomes -3.
        if (DictionaryAccess.GetIndirectValue(this.dictionary, PdfName.Count, true, ObjectKind.Number) is not PdfNumber int1 || int1.GetInt32() == 0 || (value ? int1.GetInt32() < 0 : int1.GetInt32() > 0)) return;
        this.dictionary[PdfName.Count] = PdfNumber.Create(value ? -Math.Abs(int1.GetInt32()) : Math.Abs(int1.GetInt32()));
        // The parent's total adds only positive child counts, so flipping the sign changes it and
        // the parent is recounted.
        this.GetParentBookmarkRef()?.CreateHead()?.RefreshCount();
    }

    public PageDestination GetAction()
    {
        // Only an array Dest becomes a PageDestination; a named Dest gives null here and is read
        // by GetActionName.
        if (DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.Dest, true, []) is not PdfArray array)
        {
            return null;
        }
        return PageDestination.Wrap(array);
    }

    public void SetAction(PageDestination action)
    {
        if (action is null)
        {
            NodeExtensions.ToKa(this).Remove(PdfName.Dest);
        }
        else
        {
            // Dest is shared with SetActionName and CreateAction, so setting one form replaces the
            // other; null removes it.
            NodeExtensions.ToKa(this)[PdfName.Dest] = ((ObjectBase)action).GetDictionary().CopyWithFlag(false);
        }
    }

    public string GetActionName()
    {
        if (DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.Dest, true, []) is PdfObject os)
        {
            // A string or name Dest yields its text; an array Dest yields null.
            return os switch
            {
                PdfString => os.ToString(),
                PdfName name => name.GetText(),
                _ => null
            };
        }
        return null;
    }

    public void SetActionName(string name)
    {
        // Null or empty removes Dest.
        if (string.IsNullOrEmpty(name))
        {
            NodeExtensions.ToKa(this).Remove(PdfName.Dest);
        }
        else
        {
            NodeExtensions.ToKa(this)[PdfName.Dest] = PdfString.FromText(name);
        }
    }

    public ImageSet GetFirstChild()
    {
        if (DictionaryAccess.GetIndirectValue(this.dictionary, PdfName.First, true, ObjectKind.Dictionary) is not PdfDictionary first)
        {
            return null;
        }
        return FromDictionary(first);
    }

    public NodeList GetBookmarkRef()
    {
        // The cached list is rebuilt when none exists or when its head is not this entry, e.g.
        // after SetBookmarkRef stored another entry's list. Both delegates return this entry, and
        // ClearLinks is passed as the third.
        if (this.bookmarks is null || !ReferenceEquals(this.bookmarks.CreateHead(), this))
        {
            this.bookmarks = new(() =>
            {
                return this;
            }, () =>
            {
                return this;
            }, this.ClearLinks);
        }
        return this.bookmarks;
    }

    internal void SetBookmarkRef(NodeList list)
    {
        this.bookmarks = list;
    }

    public ImageSet GetNextSibling()
    {
        if (DictionaryAccess.GetIndirectValue(this.dictionary, PdfName.Parent, true, ObjectKind.Dictionary) is not PdfDictionary value)
        {
            return null;
        }
        ImageSet v = FromDictionary(value);

        if (v.HasMatchingParent())
        {
            return null;
        }
        return v;
    }

    public NodeList GetParentBookmarkRef()
    {
        // Null when there is no Parent; otherwise the parent entry's child list.
        if (DictionaryAccess.GetIndirectValue(this.dictionary, PdfName.Parent, true, ObjectKind.Dictionary) is not PdfDictionary parent)
        {
            return null;
        }
        return FromDictionary(parent).GetBookmarkRef();
    }

    public ImageSet GetLastChild()
    {
        if (DictionaryAccess.GetIndirectValue(this.dictionary, PdfName.Last, true, ObjectKind.Dictionary) is not PdfDictionary yd)
        {
            return null;
        }
        return FromDictionary(yd);
    }

    public string GetTitle()
    {
        // A missing or non-string Title gives null, which ToString passes on.
        if (DictionaryAccess.GetIndirectValue(this.dictionary, PdfName.Title, true, ObjectKind.String) is not PdfString value)
        {
            return null;
        }
        return value.ToString();
    }

    public void SetTitle(string title)
    {
        if (title is null)
        {
            // Null is rejected; an empty title is stored as given.
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508450710));
        }
        this.dictionary[PdfName.Title] = PdfString.FromText(title);
    }

    public ColorEntry? GetRgbColor()
    {
        if (DictionaryAccess.GetIndirectValue(this.dictionary, PdfName.Color, true, ObjectKind.Array) is not PdfArray array)
        {
            return null;
        }
        // Array entries 0, 1 and 2 fill the three components, and missing ones default to 0, e.g.
        // [1 0.5] gives 1, 0.5, 0.
        return new(NumericValue.GetSingle(), ArrayAccess.GetValueOrDefault(array, 0, LiteralParser.Zero).ToDouble(), ArrayAccess.GetValueOrDefault(array, 1, LiteralParser.Zero).ToDouble(), ArrayAccess.GetValueOrDefault(array, 2, LiteralParser.Zero).ToDouble());
    }

    public void SetRgbColor(ColorEntry? color)
    {
        if (color is null)
        {
            this.dictionary.Remove(PdfName.Color);
            return;
        }
        // A colour TryGetRgb cannot express as RGB throws; null removes Color.
        if (!color.Value.TryGetRgb(out double num, out double num2, out double num3))
        {
            throw ExceptionFactory.InvalidArgumentNoMessage();
        }
        this.dictionary[PdfName.Color] = PdfArray.FromItems(new[] { LiteralParser.FromDouble(num), LiteralParser.FromDouble(num2), LiteralParser.FromDouble(num3) });
    }

    public PageDestination CreateAction(DestinationObject destination, FitType fitType, double?[] values)
    {
        // Builds a default destination, sets its target and fit, stores it through SetAction
        // (replacing any named Dest) and returns the built destination.
        PageDestination action = PageDestination.CreateDefault();
        action.SetDestinationObject(destination);
        action.SetFitTypeAndValues(fitType, values);
        this.SetAction(action);
        return action;
    }

    public override string ToString()
    {
        return this.GetTitle();
    }

    internal void RefreshCount()
    {
        // Each child adds 1 plus its own Count when that is positive, e.g. children with Count 3
        // and -2 give (1 + 3) + (1 + 0) = 5.
        int num = this.GetBookmarkRef().Sum(static (z) => 1 + (z.GetCount() > 0 ? z.GetCount() : 0));

        // The root stores the plain total and stops there; other entries recount their parent only
        // when their own stored value changed, which ends the upward walk.
        if (this.HasMatchingParent())
        {
            this.SetCount(num);
        }
        else if (this.IsCollapsed())
        {
            if (-num != this.GetCount()) //  manter sinal
            {
                this.SetCount(-num);
                this.GetParentBookmarkRef()?.CreateHead()?.RefreshCount();
            }
        }
        else if (num != this.GetCount()) //  manter sentido positivo
        {
            this.SetCount(num);
            this.GetParentBookmarkRef()?.CreateHead()?.RefreshCount();
        }
    }

    internal static ImageSet FromDictionary(PdfDictionary dictionary)
    {
        // Asks NodeExtensions.GetOrCreate for this dictionary's wrapper, with the private
        // constructor as the factory.
        return NodeExtensions.GetOrCreate(dictionary, () => new ImageSet(dictionary));
    }

    internal static ImageSet CreateEmpty()
    {
        // ResolveData runs on the new dictionary before it is wrapped.
        PdfDictionary so = PdfDictionary.CreateNew();
        so.ResolveData();
        return FromDictionary(so);
    }

    private void ClearLinks()
    {
        // Passed to the child list in GetBookmarkRef; drops both sibling links and Count together.
        this.dictionary.Remove(PdfName.Prev);
        this.dictionary.Remove(PdfName.Next);
        this.dictionary.Remove(PdfName.Count);
    }

    private PdfDictionary GetStructure() => DictionaryAccess.GetIndirectValue(this.dictionary, PdfName.StructureElement, true, ObjectKind.Dictionary) as PdfDictionary;

    private void SetStructure(PdfDictionary value)
    {
        // A null value throws, since CopyWithFlag is called on it.
        this.dictionary[PdfName.StructureElement] = value.CopyWithFlag(true);
    }

    private void RemoveStructure()
    {
        this.dictionary.Remove(PdfName.StructureElement);
    }
}
