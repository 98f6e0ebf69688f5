/*
 * Wraps a font program and derives from it the names, stretch, weight, slant, flags and metrics
 * that go into a PDF font descriptor. Each name getter prefers a non-empty value from the source,
 * then falls back to the cached descriptor, then to an empty string. BuildDescriptor assembles a
 * descriptor dictionary on first call and caches it in cachedFont, and later calls and name
 * fallbacks use that object. When the font has CFF outlines and a Unicode cmap, the two-argument
 * constructor also parses the CFF charset into a read-only glyph map.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

/// <summary>
/// Represents the font used to draw the text. Holds the associated PDF font descriptor.
/// </summary>
internal class FontDescriptor2
{
    /// <summary>
    /// Null until supplied to a constructor or built by BuildDescriptor; derived classes in the
    /// same assembly can also read and set it.
    /// </summary>
    private protected FontDescriptor cachedFont;

    private readonly FontFile2 ps;
    /// <summary>
    /// Null unless supplied by the caller or loaded from the CFF charset at construction.
    /// </summary>
    private readonly IDictionary<string, int> glyphEncoder;

    /// <param name="dataSource">the data source.</param>
    /// <param name="data">the <see cref="FontDescriptor"/>, if already created.</param>
    /// <param name="glyphEncoder">the associated glyph indices, if already created.</param>
    public FontDescriptor2(FontFile2 dataSource, FontDescriptor data, IDictionary<string, int> glyphEncoder)
    {
        this.cachedFont = data;
        this.ps = dataSource;
        this.glyphEncoder = glyphEncoder;
    }

    /// <param name="dataSource">the data source.</param>
    /// <param name="data">the <see cref="FontDescriptor"/>, if already created.</param>
    public FontDescriptor2(FontFile2 dataSource, FontDescriptor data) : this(dataSource, data, dataSource.IsCffOutlines() && dataSource.HasUnicodeCmap() ? loadGlyphEncoder(dataSource) : null)
    {
    }

    /// <param name="dataSource">the source of the font program.</param>
    public FontDescriptor2(FontFile2 dataSource) : this(dataSource, null)
    {
    }

    public FontFile2 GetSource()
    {
        return this.ps;
    }

    public IDictionary<string, int> GetGlyphMap()
    {
        return this.glyphEncoder;
    }

    #region Methods
    #region FontDescriptor properties
    /// <summary>
    /// The name getters cross-map. GetFaceName uses the source's family name and falls back to the
    /// descriptor's style name. GetTypographicFamily (full name) and GetTypographicFace (PostScript
    /// name) both fall back to the descriptor's family name. BuildDescriptor writes
    /// GetTypographicFamily as FontName and GetFaceName as FontFamily.
    /// </summary>
    public virtual string GetFamilyName()
    {
        if (!string.IsNullOrEmpty(this.GetSource().GetTypographicFamilyName()))
            return this.GetSource().GetTypographicFamilyName();
        if (this.cachedFont != null)
            return this.cachedFont.FamilyName();
        return string.Empty;
    }

    public virtual string GetFaceName()
    {
        if (!string.IsNullOrEmpty(this.GetSource().GetFamilyName()))
            return this.GetSource().GetFamilyName();
        if (this.cachedFont != null)
            return this.cachedFont.StyleName();
        return string.Empty;
    }

    public virtual string GetTypographicFamily()
    {
        if (!string.IsNullOrEmpty(this.GetSource().GetFullName()))
            return this.GetSource().GetFullName();
        if (this.cachedFont != null)
            return this.cachedFont.FamilyName();
        return string.Empty;
    }

    public virtual string GetTypographicFace()
    {
        if (!string.IsNullOrEmpty(this.GetSource().GetPostScriptName()))
            return this.GetSource().GetPostScriptName();
        if (this.cachedFont != null)
            return this.cachedFont.FamilyName();
        return string.Empty;
    }

    /// <summary>
    /// Codes 1 to 9 map in order onto the nine steps from UltraCondensed to UltraExpanded; any
    /// other code, including 0, counts as Normal.
    /// </summary>
    public virtual DepthAlign GetStretch()
    {
        switch (this.GetSource().GetFamilyClassCode())
        {
            case 1:
                return DepthAlign.UltraCondensed;
            case 2:
                return DepthAlign.ExtraCondensed;
            case 3:
                return DepthAlign.Condensed;
            case 4:
                return DepthAlign.SemiCondensed;
            case 5:
                return DepthAlign.Normal;
            case 6:
                return DepthAlign.SemiExpanded;
            case 7:
                return DepthAlign.Expanded;
            case 8:
                return DepthAlign.ExtraExpanded;
            case 9:
                return DepthAlign.UltraExpanded;
            default:
                return DepthAlign.Normal;
        }
    }

    /// <summary>
    /// Only exact hundreds from 100 to 900 map to a weight; 450 or 350 falls to Normal rather than
    /// rounding to the nearest step.
    /// </summary>
    public virtual FontBoldKind GetWeight()
    {
        switch (this.GetSource().GetWeightClass())
        {
            case 100:
                return FontBoldKind.Thin;
            case 200:
                return FontBoldKind.ExtraLight;
            case 300:
                return FontBoldKind.Light;
            case 400:
                return FontBoldKind.Normal;
            case 500:
                return FontBoldKind.Medium;
            case 600:
                return FontBoldKind.SemiBold;
            case 700:
                return FontBoldKind.Bold;
            case 800:
                return FontBoldKind.ExtraBold;
            case 900:
                return FontBoldKind.Black;
            default:
                return FontBoldKind.Normal;
        }
    }

    /// <summary>
    /// Code 1 gives Italic, code 2 gives Oblique, and any other code gives Normal.
    /// </summary>
    public virtual FontSlant GetSlant()
    {
        switch (this.GetSource().GetEmbeddingKind())
        {
            case 1:
                return FontSlant.Italic;
            case 2:
                return FontSlant.Oblique;
            default:
                return FontSlant.Normal;
        }
    }

    /// <summary>
    /// Returns false here, so flag bit 1 in BuildDescriptor is set only through a subclass
    /// override.
    /// </summary>
    public virtual bool IsMonospace()
    {
        return false;
    }

    /// <summary>
    /// Compares the enum's underlying integer with 700, not the source's weight class. A weight
    /// class such as 750, which maps to Normal, is judged by Normal's value.
    /// </summary>
    public virtual bool IsBold()
    {
        return (int)this.GetWeight() >= 700;
    }

    /// <summary>
    /// Oblique counts as italic too, so both set flag 64 in BuildDescriptor.
    /// </summary>
    public bool IsItalic()
    {
        return (this.GetSlant() == FontSlant.Italic || this.GetSlant() == FontSlant.Oblique);
    }

    public virtual bool IsSymbolicFont()
    {
        return this.GetSource().IsSymbolic();
    }

    public virtual bool IsCff()
    {
        return this.GetSource().IsCffOutlines();
    }

    public virtual bool HasSymbolPanose()
    {
        return this.GetSource().HasSymbolPanose();
    }

    public virtual bool HasSymbolCmap()
    {
        return this.GetSource().GetCharMapByIds(3, 0) != null;
    }

    public QuadBounds GetBounds()
    {
        double[] b = this.GetSource().GetBoundingBox();
        // Turns the source box from two corners into an origin plus width and height: (-100, -200,
        // 900, 800) gives width 1000 and height 1000.
        return QuadBounds.FromCoordinates(b[0], b[1], b[2] - b[0], b[3] - b[1]);
    }

    public virtual double GetSpacing()
    {
        return 0;
    }

    /// <summary>
    /// Advance width of glyph 0, or 1 when the source returns no value.
    /// </summary>
    public double GetDefaultAdvance()
    {
        return this.GetSource().GetAdvanceWidthByGlyph(0).GetValueOrDefault(1);
    }

    public virtual FontVariant GetVariant()
    {
        return FontVariant.Normal;
    }

    /// <summary>
    /// Built at most once. A descriptor passed to a constructor is returned unchanged, and no
    /// values are computed from the source.
    /// </summary>
    public FontDescriptor BuildDescriptor()
    {
        if (this.cachedFont == null)
        {
            PdfDictionary cFEFZ = PdfDictionary.Create();
            cFEFZ.ResetChanges();
            cFEFZ[PdfName.Type] = PdfName.FontDescriptor;
            cFEFZ[PdfName.FontName] = PdfName.FromText(this.GetTypographicFamily());
            cFEFZ[PdfName.FontFamily] = PdfString.FromText(this.GetFaceName());
            // Flags add 1 for monospace and 2 for a symbol PANOSE. They add 4 when a (3,0) cmap
            // exists and 32 otherwise, 64 for italic or oblique and 262144 for bold. A bold italic
            // font with no (3,0) cmap and no symbol PANOSE gives 32 | 64 | 262144 = 262240.
            int num = 0;
            if (this.IsMonospace())
                num |= 1;
            if (this.HasSymbolPanose())
                num |= 2;
            num |= this.HasSymbolCmap() ? 4 : 32;
            if (this.IsItalic())
                num |= 64;
            if (this.IsBold()) // Force bold
                num |= 262144;
            cFEFZ[PdfName.Flags] = PdfNumber.Create(num);
            double[] font_bbox = this.GetSource().GetBoundingBox();
            // Each bounding-box value is multiplied by 1000 and rounded to two decimals, with
            // midpoints rounded away from zero; -0.21 becomes -210.
            cFEFZ[PdfName.FontBBox] = PdfArray.Create<LiteralParser>(font_bbox.Select(value => LiteralParser.FromNumber(Math.Round(value * 1000d, 2, MidpointRounding.AwayFromZero))));
            // Ascent, descent, missing width and StemV use the same ×1000 scaling but keep three
            // decimals. The italic angle is written unscaled.
            cFEFZ[PdfName.Ascent] = LiteralParser.FromNumber(Math.Round(this.GetSource().GetHorizontalAscent() * 1000d, 3, MidpointRounding.AwayFromZero));
            cFEFZ[PdfName.Descent] = LiteralParser.FromNumber(Math.Round(this.GetSource().GetHorizontalDescent() * 1000d, 3, MidpointRounding.AwayFromZero));
            cFEFZ[PdfName.MissingWidth] = LiteralParser.FromNumber(Math.Round(this.GetSource().GetDefaultWidth() * 1000d, 3, MidpointRounding.AwayFromZero));
            cFEFZ[PdfName.ItalicAngle] = LiteralParser.FromNumber(this.GetSource().GetItalicAngle());
            cFEFZ[PdfName.StemV] = LiteralParser.FromNumber(Math.Round(this.GetSource().GetDefaultStemRatio() * 1000d, 3, MidpointRounding.AwayFromZero));
            this.cachedFont = FontDescriptor.Create(cFEFZ);
        }
        return this.cachedFont;
    }

    /// <summary>
    /// Returns a string that represents the current font.
    /// </summary>
    public override string ToString()
    {
        // Places the face name between two copies of one resource string. For each of weight,
        // slant and stretch that differs from Normal, it appends a second resource string and the
        // enum's name.
        return string.Concat(
            ResourceStringDecoder.GetString(508054615),
            this.GetFaceName(),
            ResourceStringDecoder.GetString(508054615),
            this.GetWeight() != FontBoldKind.Normal ? ResourceStringDecoder.GetString(508186923) + this.GetWeight().ToString() : string.Empty,
            this.GetSlant() != FontSlant.Normal ? ResourceStringDecoder.GetString(508186923) + this.GetSlant().ToString() : string.Empty,
            this.GetStretch() != DepthAlign.Normal ? ResourceStringDecoder.GetString(508186923) + this.GetStretch().ToString() : string.Empty);
    }

    /// <summary>
    /// Rebuilds the font program as a stream, parses it as CFF and wraps the charset in a read-only
    /// dictionary, disposing the stream once the charset is read. It runs from a constructor
    /// initializer, so parse failures surface from construction.
    /// </summary>
    private static IDictionary<string, int> loadGlyphEncoder(FontFile2 dataSource)
    {
        using (Stream input = dataSource.RebuildFontStream())
        {
            CFFParser b = new CFFParser(input);
            return new ReadOnlyDictionary<string, int>(b.ReadCharset());
        }
    }
    #endregion
    #endregion
}
