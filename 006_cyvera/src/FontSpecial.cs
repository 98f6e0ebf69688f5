/*
 * Builds a table for a single-byte PDF font that maps each character code to an optional
 * font-program code, its text, a glyph index and a width, then answers per-byte metric lookups
 * from it. Initialize seeds the table: LoadEncoding supplies text from the named or base encoding,
 * Differences are applied on top, and an embedded FontFile3 charset may replace text (and, for
 * Symbol or ZapfDingbats names, codes). LoadWidths and ApplyWidthAdjustments refine widths and
 * glyph indices in place and only touch codes already in the table, so they need the table
 * Initialize creates. GetCharacterMetrics then reads the table one byte at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal abstract partial class FontSpecial : FontFace
{
    /// <summary>
    /// Keyed by character code 0–255. Code is what a symbolic or Mac cmap is searched with and is
    /// null when the entry must be matched by its Text instead; a width taken from the Widths array
    /// is stored divided by 1000.
    /// </summary>
    private protected Dictionary<int, (int? Code, char[] Text, int GlyphId, double Width)> glyphTable;

    private protected FontSpecial(PdfDictionary dictionary, CacheEntry cache) : base (dictionary, cache)
    {
    }

    internal override FontDescriptor GetFontDescriptor()
    {
        // The as-cast turns a missing key or any non-dictionary value into null.
        PdfDictionary ss = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.FontDescriptor, true, ObjectKind.Dictionary) as PdfDictionary;

        if (ss is null)
        {
            return null;
        }

        return FontDescriptor.Create(ss);
    }

    internal override string GetBaseFontName()
    {
        // Falls back to the text of PdfName.Unknown when BaseFont is missing.
        return DictionaryAccess.GetValueOrDefault(NodeExtensions.ToKa(this), PdfName.BaseFont, PdfName.Unknown).GetText();
    }

    private protected virtual void LoadEncoding(PdfName encoding)
    {
        // The symbolic flag comes from the descriptor when there is one, otherwise from the
        // embedded font program; it decides the fallback encoding and whether codes are kept for
        // cmap lookup.
        bool subset = this.GetFontDescriptor() is not null ? this.GetFontDescriptor().IsSymbolic() : this.GetFontProgram().IsSymbolic();
        char[] chars;
        // Each named encoding is decoded over the 256 byte values to give one char per code, e.g.
        // code 65 becomes 'A' under WinAnsi.
        if (PdfName.WinAnsiEncoding.Equals(encoding))
        {
            chars = ObjectResolver.Decode(ColorFactory.GetWinAnsiEncoding(), Enumerable.Select(Enumerable.Range(0, 256), i => (byte)i).ToArray()).ToCharArray();
        }
        else if (PdfName.MacRomanEncoding.Equals(encoding))
        {
            chars = ObjectResolver.Decode(ColorFactory.GetMacRomanEncoding(), Enumerable.Select(Enumerable.Range(0, 256), i => (byte)i).ToArray()).ToCharArray();
        }
        else if (PdfName.MacExpertEncoding.Equals(encoding))
        {
            chars = ObjectResolver.Decode(ColorFactory.GetMacExpertEncoding(), Enumerable.Select(Enumerable.Range(0, 256), i => (byte)i).ToArray()).ToCharArray();
        }
        else
        {
            // Any other name, including the empty name used for a missing BaseEncoding, lands
            // here: symbolic fonts get no standard text, others use StandardEncoding.
            if (subset)
            {
                chars = null;
            }
            else
            {
                chars = ObjectResolver.Decode(ColorFactory.GetStandardEncoding(), Enumerable.Select(Enumerable.Range(0, 256), i => (byte)i).ToArray()).ToCharArray();
            }
        }
        // Symbolic fonts without a named encoding still get WinAnsi text and keep the raw code i,
        // so the font's own cmap can be searched by code.
        if (chars is null)
        {
            chars = ObjectResolver.Decode(ColorFactory.GetWinAnsiEncoding(), Enumerable.Select(Enumerable.Range(0, 256), i => (byte)i).ToArray()).ToCharArray();
            for (int i = 0; i < 256; i++)
            {
                this.glyphTable[i] = new ValueTuple<int?, char[], int, double>(i, [chars[i]], 0, 0.0);
            }
        }
        else
        {
            for (int i = 0; i < 256; i++)
            {
                // With a named or standard encoding the code is kept only for symbolic fonts; a
                // null Code makes ApplyWidthAdjustments match the entry by its text. Glyph index
                // and width start at zero.
                this.glyphTable[i] = new ValueTuple<int?, char[], int, double>(subset ? i : null, [chars[i]], 0, 0.0);
            }
        }
    }

    private protected virtual void LoadWidths()
    {
        // All three keys must resolve to the expected kinds or no widths are read; the loop runs
        // over the array length and LastChar only has to be present.
        if (DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.Widths, true, ObjectKind.Array) is PdfArray array && DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.FirstChar, true, ObjectKind.Number) is PdfNumber firstChar && DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.LastChar, true, ObjectKind.Number) is PdfNumber lastChar)
        {
            int vp = firstChar.GetInt32();

            for (int i = 0; i < array.Count; i++)
            {
                // Widths[i] belongs to code FirstChar + i, e.g. FirstChar 32 and Widths[1] = 278
                // give code 33 a width of 0.278; codes not in the table are ignored.
                int code = vp + i;

                if (this.glyphTable.TryGetValue(code, out (int? Code, char[] Text, int GlyphId, double Width) v))
                {
                    this.glyphTable[code] = (v.Code, v.Text, v.GlyphId, ((LiteralParser)ArrayAccess.GetIndirectItem(array, i, ObjectKind.Number)).ToDouble() / 1000d);
                }
            }
        }
    }

    private protected void ApplyWidthAdjustments()
    {
        // Overwrites glyph indices and widths from one cmap subtable of the embedded font program,
        // picked in a fixed order of preference.
        FontDescriptor2 bc = this.GetFontProgram();
        // In TrueType, (3,0) is the Windows symbol cmap and (1,0) the Mac Roman cmap.
        RecordSet map = bc.GetSource().GetSubtable(3, 0);
        RecordSet map10 = bc.GetSource().GetSubtable(1, 0);
        // The code-keyed path runs when the Windows symbol cmap exists, or when only the Mac cmap
        // exists and the descriptor marks the font symbolic; (3,0) wins when both exist.
        if (map is not null || (map10 is not null && this.GetFontDescriptor() is not null && this.GetFontDescriptor().IsSymbolic()))
        {
            map ??= map10;

            for (int i = 0; i < 256; i++)
            {
                // Only entries with a Code are searched; entries with a null Code keep their
                // current glyph and width.
                if (this.glyphTable.TryGetValue(i, out (int? Code, char[] Text, int GlyphId, double Width) v) && v.Code is not null)
                {
                    // A code missing from the cmap gets glyph 0 and the default width; a found
                    // glyph takes its advance width, or the default when the program has none.
                    if (!map.TryGetGlyph(v.Code.Value, out int gl))
                    {
                        this.glyphTable[i] = new ValueTuple<int?, char[], int, double>(v.Code.Value, v.Text, 0, bc.GetDefaultWidth());
                    }
                    else
                    {
                        this.glyphTable[i] = new ValueTuple<int?, char[], int, double>(v.Code.Value, v.Text, gl, bc.GetSource().GetAdvanceWidth(gl) ?? bc.GetDefaultWidth());
                    }
                }
            }
        }
        else if ((bc.GetSource().GetSubtable(3, 10) ?? bc.GetSource().GetSubtable(3, 1) ?? bc.GetSource().GetSubtable(0, 3)) is RecordSet cc)
        {
            for (int i = 0; i < 256; i++)
            {
                if (this.glyphTable.TryGetValue(i, out (int? Code, char[] Text, int GlyphId, double Width) v) && v.Text.Length > 0)
                {
                    int gl;

                    // The first char is tried first; if that fails and the text forms exactly one
                    // code point, as a surrogate pair does, that code point is retried. Anything
                    // else keeps its old values.
                    if (!cc.TryGetGlyph(v.Text[0], out gl))
                    {
                        int[] codes = [.. CharClass2.GetCodePoints(v.Text, 0)];

                        if (codes.Length != 1 || !cc.TryGetGlyph(codes[0], out gl))
                        {
                            continue;
                        }
                    }
                    this.glyphTable[i] = new ValueTuple<int?, char[], int, double>(v.Code, v.Text, gl, bc.GetSource().GetAdvanceWidth(gl) ?? bc.GetDefaultWidth());
                }
            }
        }
        else if (map10 is not null)
        {
            // Last resort, when the symbolic check above failed and only the Mac cmap exists: each
            // code's first text char is encoded to Mac Roman and that byte is looked up; codes
            // without text contribute '\0'.
            char[] all = [.. Enumerable.Range(0, 256).Select(this.GetFirstChar)];
            byte[] bytes = ObjectResolver.Encode(ColorFactory.GetMacRomanEncoding(), new string(all));

            for (int i = 0; i < bytes.Length; i++)
            {
                if (this.glyphTable.TryGetValue(i, out (int? Code, char[] Text, int GlyphId, double Width) v))
                {
                    // Unmatched bytes get glyph 0 and the default width.
                    this.glyphTable[i] = !map10.TryGetGlyph(bytes[i], out int gl) ? new ValueTuple<int?, char[], int, double>(v.Code, v.Text, 0, bc.GetDefaultWidth())
                                                                 : new ValueTuple<int?, char[], int, double>(v.Code, v.Text, gl, bc.GetSource().GetAdvanceWidth(gl) ?? bc.GetDefaultWidth());
                }
            }
        }
    }

    internal override void Initialize()
    {
        base.Initialize();

        // A fresh table on every Initialize, so no entries carry over from an earlier run.
        this.glyphTable = [];

        // Encoding may be a name or a dictionary; a dictionary gives BaseEncoding (an empty name
        // when missing) plus optional Differences applied after it.
        PdfObject obj = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.Encoding, true, ObjectKind.Name, ObjectKind.Dictionary);

        if (obj is PdfDictionary dic)
        {
            this.LoadEncoding(DictionaryAccess.GetValueOrDefault(dic, PdfName.BaseEncoding, PdfName.Empty));

            if (DictionaryAccess.GetIndirectValue(dic, PdfName.Differences, true, ObjectKind.Array) is PdfArray matrix)
            {
                this.ApplyDifferences(matrix);
            }
        }
        else
        {
            this.LoadEncoding((PdfName)obj);
        }

        // An embedded FontFile3 program, when present on the font descriptor, can replace entry text
        // from its charset; the stream is disposed when this block ends.
        if (DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.FontDescriptor, true, ObjectKind.Dictionary) is PdfDictionary fdDict && DictionaryAccess.GetIndirectValue(fdDict, PdfName.FontFile3, true, ObjectKind.Stream) is XmlBinaryContent m2)
        {
            using Stream m3 = m2.Open(OpenAccess.Read, OpenShare.None);
            StreamReader2 cff = new(m3);
            ColorFactory f2 = null;
            // Style keywords are stripped first so a styled Symbol name still matches; Symbol
            // needs an exact match while ZapfDingbats only has to appear in the name.
            string f3 = FontMatcher.StripStyleKeywords(this.GetBaseFontName(), out FontSlant? slant, out FontBoldKind? bold);

            if (string.Equals(f3, ColorValue.Symbol.GetName().GetText(), StringComparison.OrdinalIgnoreCase))
            {
                f2 = ColorFactory.GetSymbolEncoding();
            }
            else if (f3.IndexOf(ColorValue.ZapfDingbats.GetName().GetText(), StringComparison.OrdinalIgnoreCase) >= 0)
            {
                f2 = ColorFactory.GetZapfDingbatsEncoding();
            }
            if (f2 is not null)
            {
                // Charset entries are matched to the table by glyph index, so only indices already
                // present change. For these two fonts the code is recomputed by encoding the text
                // with the built-in encoding, and a first byte of 0 is stored as a null Code.
                foreach ((int gid, _, long code) in cff.GetCharset().Where(e => e.Item2 <= 4))
                {
                    char[] chars = [.. CharClass2.ToChars(code)];

                    if (this.glyphTable.TryGetValue(gid, out (int? Code, char[] Text, int GlyphId, double Width) v))
                    {
                        byte b0 = ObjectResolver.Encode(f2, new string(chars))[0];
                        this.glyphTable[gid] = new(b0 == 0 ? null : (int?)b0, chars, v.GlyphId, v.Width);
                    }
                }
            }
            else
            {
                // Other fonts take only the charset's text and keep their code, glyph and width.
                foreach ((int gid, _, long code) in cff.GetCharset().Where(e => e.Item2 <= 4))
                {
                    if (this.glyphTable.TryGetValue(gid, out (int? Code, char[] Text, int GlyphId, double Width) v))
                    {
                        this.glyphTable[gid] = new(v.Code, [.. CharClass2.ToChars(code)], v.GlyphId, v.Width);
                    }
                }
            }
        }
    }

    internal override TextToken[] GetCharacterMetrics(PdfString text)
    {
        // Each byte is one character code, so the result holds one token per byte.
        byte[] raw = text.ToBytes();
        TextToken[] glyphs = new TextToken[raw.Length];

        for (int i = 0; i < raw.Length; i++)
        {
            // Bytes absent from the table yield glyph 0, no code, empty text and the font
            // program's default width.
            glyphs[i] = this.glyphTable.TryGetValue(raw[i], out (int? Code, char[] Text, int GlyphId, double Width) v) ? new(v.GlyphId, raw[i], 1, v.Code, v.Text, v.Width, 1) : new(0, raw[i], 1, null, [], this.GetFontProgram().GetDefaultWidth(), 1);
        }
        return glyphs;
    }

    private char GetFirstChar(int code)
    {
        // Returns '\0' for codes missing from the table or with empty text.
        return this.glyphTable.TryGetValue(code, out (int? Code, char[] Text, int GlyphId, double Width) v) && v.Text.Length > 0 ? v.Text[0] : '\0';
    }
}
