/*
 * Wraps a PdfArray holding a destination: entry 0 is the target, either a page object dictionary
 * or a page index number, entry 1 is a name that GetFitType maps to a FitType, and entries from 2
 * on are numbers whose meaning depends on that fit type. Each getter and setter first reads the
 * fit type and then picks the entry index, so values must be set after the fit type;
 * SetFitTypeAndValues writes the name, checks the count and resizes the array in one call. Wrap
 * goes through NodeExtensions.GetOrCreate keyed on the array, while CreateDefault builds a new
 * array for page 0 and FitPage.
 */
using System;
using System.Linq;

internal sealed partial class PageDestination : ObjectBase
{

    private PageDestination(PdfArray array)
    {
        entries = array;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override ObjectOwner HqFgZ()
    {
        return entries;
    }

    /// <summary>
    /// Returns null when entry 0 is missing or is not a dictionary, such as when it holds a page
    /// index; otherwise a ShapeElement2 obtained through NodeExtensions.GetOrCreate for that
    /// dictionary.
    /// </summary>
    public DestinationObject ToDestinationObject()
    {
        var pageObject = ArrayAccess.C(entries, 0, true) as PdfDictionary;
        return pageObject == null ? null : (DestinationObject)(object)NodeExtensions.GetOrCreate<ShapeElement2>(pageObject, () =>
            ShapeElement2.Z(pageObject));
    }

    public void SetDestinationObject(DestinationObject value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508144349));
        }

        // Replaces whatever entry 0 held, including a page index, with the result of Z() on the
        // value's ChangeTracker.
        entries[0] = ((ChangeTracker)((ObjectBase)value).HqFgZ()).Z();
    }

    /// <summary>
    /// Null when entry 0 is a dictionary or anything other than a PdfNumber.
    /// </summary>
    public int? GetPageIndex()
    {
        var cacheEntry = ArrayAccess.C(entries, 0, true) as PdfNumber;
        return cacheEntry == null ? null : new int?(cacheEntry.Z());
    }

    /// <summary>
    /// Zero is accepted and negatives throw; the index overwrites any page object in entry 0.
    /// </summary>
    public void SetPageIndex(int? value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508144296));
        }

        if (value.Value < 0)
        {
            throw ExceptionFactory.OutOfRangeWithIndex(new object[] { ResourceStringDecoder.GetString(508172735), value, 0 });
        }

        entries[0] = PdfNumber.Z(value.Value);
    }

    /// <summary>
    /// Compares entry 1 with seven names; anything else, including PdfName.Empty passed as the
    /// default and the PdfName.Qd that SetFitTypeAndValues writes for LeftTopZoom, reads as
    /// LeftTopZoom.
    /// </summary>
    public FitType GetFitType()
    {
        var fitTypeConst = ArrayAccess.Z<PdfName>(entries, 1, PdfName.Empty);

        if (PdfName.JT.Equals(fitTypeConst))
            return FitType.FitPage;

        if (PdfName.rT.Equals(fitTypeConst))
            return FitType.FitPageHorizontal;

        if (PdfName.jT.Equals(fitTypeConst))
            return FitType.FitPageVertical;

        if (PdfName.hT.Equals(fitTypeConst))
            return FitType.FitRectangle;

        if (PdfName.gT.Equals(fitTypeConst))
            return FitType.FitContent;

        if (PdfName.nT.Equals(fitTypeConst))
            return FitType.FitContentHorizontal;

        if (PdfName.QT.Equals(fitTypeConst))
            return FitType.FitContentVertical;
        return FitType.LeftTopZoom;
    }

    /// <summary>
    /// Top is entry 2 for LeftTopZoom, FitPageVertical, FitRectangle and FitContentVertical; other
    /// fit types, or an entry that is not a LiteralParser, give null.
    /// </summary>
    public double? GetTop()
    {
        if (GetFitType() == FitType.LeftTopZoom || GetFitType() == FitType.FitPageVertical || GetFitType() == FitType.FitRectangle ||
            GetFitType() == FitType.FitContentVertical)
        {
            var cacheEntry = ArrayAccess.C(entries, 2, true) as LiteralParser;
            return cacheEntry == null ? null : new double?(cacheEntry.Z());
        }

        return null;
    }

    /// <summary>
    /// Accepts the same four fit types as GetTop and writes entry 2 by index; unlike
    /// SetFitTypeAndValues it adds no entries.
    /// </summary>
    public void SetTop(double? value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508144307));
        }

        if (GetFitType() != FitType.LeftTopZoom &&
            GetFitType() != FitType.FitPageVertical &&
            GetFitType() != FitType.FitRectangle &&
            GetFitType() != FitType.FitContentVertical)
        {
            throw ExceptionFactory.InvalidOperationJoined(new object[]
            {
                ResourceStringDecoder.GetString(508144318),
                ResourceStringDecoder.GetString(508144269),
                ResourceStringDecoder.GetString(508144287),
                ResourceStringDecoder.GetString(508450165),
                ResourceStringDecoder.GetString(508450120)
            });
        }

        entries[2] = LiteralParser.hml(value.Value);
    }

    /// <summary>
    /// Left is entry 2 for the horizontal fit types, entry 3 for LeftTopZoom and entry 5 for
    /// FitRectangle.
    /// </summary>
    public double? GetLeft()
    {
        if (GetFitType() == FitType.FitPageHorizontal ||
            GetFitType() == FitType.FitContentHorizontal)
        {
            var cacheEntry = ArrayAccess.C(entries, 2, true) as LiteralParser;
            return cacheEntry == null ? null : new double?(cacheEntry.Z());
        }
        if (GetFitType() == FitType.LeftTopZoom)
        {
            var cacheEntry = ArrayAccess.C(entries, 3, true) as LiteralParser;
            return cacheEntry == null ? null : new double?(cacheEntry.Z());
        }

        if (GetFitType() == FitType.FitRectangle)
        {
            var cacheEntry = ArrayAccess.C(entries, 5, true) as LiteralParser;
            return cacheEntry == null ? null : new double?(cacheEntry.Z());
        }

        return null;
    }

    /// <summary>
    /// The fit type check runs before the index choice, so the final else branch is reached only
    /// for FitRectangle.
    /// </summary>
    public void SetLeft(double? value)
    {

        if (value == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508450081));
        }

        if (GetFitType() != FitType.LeftTopZoom &&
            GetFitType() != FitType.FitPageHorizontal &&
            GetFitType() != FitType.FitRectangle &&
            GetFitType() != FitType.FitContentHorizontal)
        {
            throw ExceptionFactory.InvalidOperationJoined(new object[]
            {
                ResourceStringDecoder.GetString(508144318),
                ResourceStringDecoder.GetString(508144269),
                ResourceStringDecoder.GetString(508450092),
                ResourceStringDecoder.GetString(508450165),
                ResourceStringDecoder.GetString(508450052)
            });
        }

        if (GetFitType() == FitType.FitPageHorizontal ||
            GetFitType() == FitType.FitContentHorizontal)
        {
            entries[2] = LiteralParser.hml(value.Value);
        }
        else if (GetFitType() == FitType.LeftTopZoom)
        {
            entries[3] = LiteralParser.hml(value.Value);
        }

        else
        {
            entries[5] = LiteralParser.hml(value.Value);
        }
    }

    /// <summary>
    /// Entries of FitRectangle as read here: 2 is top, 3 bottom, 4 right and 5 left.
    /// </summary>
    public double? GetRight()
    {
        if (GetFitType() == FitType.FitRectangle)
        {
            var cacheEntry = ArrayAccess.C(entries, 4, true) as LiteralParser;
            return cacheEntry == null ? null : new double?(cacheEntry.Z());
        }

        return null;
    }

    public void SetRight(double? value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508450079));
        }

        if (GetFitType() != FitType.FitRectangle)
        {
            throw ExceptionFactory.InvalidOperationJoined(new object[]
            {
                ResourceStringDecoder.GetString(508144318),
                ResourceStringDecoder.GetString(508450165)
            });
        }

        entries[4] = LiteralParser.hml(value.Value);
    }

    public double? GetBottom()
    {
        if (GetFitType() == FitType.FitRectangle)
        {
            var cacheEntry = ArrayAccess.C(entries, 3, true) as LiteralParser;
            return cacheEntry == null ? null : new double?(cacheEntry.Z());
        }

        return null;
    }

    public void SetBottom(double? value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508450282));
        }

        if (GetFitType() != FitType.FitRectangle)
        {
            throw ExceptionFactory.InvalidOperationJoined(new object[]
            {
                ResourceStringDecoder.GetString(508144318),
                ResourceStringDecoder.GetString(508450165)
            });
        }

        entries[3] = LiteralParser.hml(value.Value);
    }

    /// <summary>
    /// Zoom exists only for LeftTopZoom, in entry 4 after top in 2 and left in 3.
    /// </summary>
    public double? GetZoom()
    {
        if (GetFitType() == FitType.LeftTopZoom)
        {
            var cacheEntry = ArrayAccess.C(entries, 4, true) as LiteralParser;
            return cacheEntry == null ? null : new double?(cacheEntry.Z());
        }

        return null;
    }

    public void SetZoom(double? value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508450293));
        }

        if (GetFitType() != FitType.LeftTopZoom)
        {
            throw ExceptionFactory.InvalidOperationJoined(new object[]
            {
                ResourceStringDecoder.GetString(508144318),
                ResourceStringDecoder.GetString(508144269)
            });
        }

        entries[4] = LiteralParser.hml(value.Value);
    }

    /// <summary>
    /// Fit types take 4 values (FitRectangle), 3 (LeftTopZoom), 1 (the vertical and horizontal
    /// kinds) or 0. The name is written before the count and null checks, so a failing call still
    /// changes entry 1. Values fill entries from 2 in order, so FitRectangle needs top, bottom,
    /// right, left to match the getters: {10, 20, 30, 40} reads back as top 10, bottom 20, right
    /// 30, left 40.
    /// </summary>
    public void SetFitTypeAndValues(FitType fitType, double?[] values)
    {
        // Pads with PdfObject.Z() so that entries 0 and 1 exist before entry 1 is assigned.
        while (entries.Count < 2)
        {
            entries.Add(PdfObject.Z());
        }

        int fitSize = 0;
        switch (fitType)
        {

            case FitType.FitRectangle:
                {
                    entries[1] = PdfName.hT;
                    fitSize = 4;
                    break;
                }

            case FitType.LeftTopZoom:
                {
                    entries[1] = PdfName.Qd;
                    fitSize = 3;
                    break;
                }

            case FitType.FitPageVertical:
                {
                    entries[1] = PdfName.jT;
                    fitSize = 1;
                    break;
                }

            case FitType.FitContentVertical:
                {
                    entries[1] = PdfName.QT;
                    fitSize = 1;
                    break;
                }

            case FitType.FitPageHorizontal:
                {
                    entries[1] = PdfName.rT;
                    fitSize = 1;
                    break;
                }

            case FitType.FitContentHorizontal:
                {
                    entries[1] = PdfName.nT;
                    fitSize = 1;
                    break;
                }

            case FitType.FitPage:
                {
                    entries[1] = PdfName.JT;
                    break;
                }

            case FitType.FitContent:
                {
                    entries[1] = PdfName.gT;
                    break;
                }

        }

        if (fitSize != values.Length)
        {
            throw new ArgumentException(string.Format(
                ResourceStringDecoder.GetString(508450240),
                ResourceStringDecoder.GetString(508450220),
                fitSize));
        }

        if (values.Any((double? x) => x == null)) throw new ArgumentNullException(ResourceStringDecoder.GetString(508450237));

        // Pads or trims to exactly 2 + fitSize entries, dropping values left over from a previous
        // fit type.
        while (entries.Count < 2 + fitSize)
        {
            entries.Add(PdfObject.Z());
        }

        while (entries.Count > 2 + fitSize)
        {
            entries.RemoveAt(entries.Count - 1);
        }

        for (int i = 0; i < fitSize; i++)
        {
            entries[i + 2] = LiteralParser.hml(values[i].Value);
        }
    }

    /// <summary>
    /// Lists the fit type and the entries after 2, skipping those reference-equal to PdfObject.Z(),
    /// the padding value this class inserts.
    /// </summary>
    public override string ToString()
    {
        return string.Format(
            ResourceStringDecoder.GetString(508154823), GetFitType(),
            string.Join(ResourceStringDecoder.GetString(508186923), entries.Skip(2).Where(y => (object)y != (object)PdfObject.Z()).Select(x =>
                x.ToString())));
    }

    /// <summary>
    /// Goes through NodeExtensions.GetOrCreate keyed on sourceArray; CreateDefault instead calls
    /// the constructor on a new [0, JT] array, which reads as page 0 and FitPage.
    /// </summary>
    internal static PageDestination Wrap(PdfArray sourceArray)
    {
        return NodeExtensions.GetOrCreate<PageDestination>(sourceArray, () => new PageDestination(sourceArray));
    }

    internal static PageDestination CreateDefault()
    {
        PdfArray array = PdfArray.Z();
        array.Add(PdfNumber.Z(0));
        array.Add(PdfName.JT);
        return new PageDestination(array);
    }
}
