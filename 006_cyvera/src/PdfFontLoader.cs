/*
 * Loads a font whose glyphs are each drawn by a small content stream. Construction reads the base
 * font data, then the width array, then a dictionary of glyph streams. ReadWidthArray creates one
 * glyphTable entry per named code, LoadWidths adds widths to those entries, and GetPageContent
 * turns a glyph's stream into a layer using a copied graphics state. The glyph table and
 * charProcedures share one key: the hash code of a glyph name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal sealed class PdfFontLoader : FontSpecial
{
    /// <summary>
    /// Glyph streams keyed by the GetHashCode of their name in the procedure dictionary, so
    /// GetPageContent must be called with that same key.
    /// </summary>
    private readonly Dictionary<int, XmlBinaryContent> charProcedures;

    private PdfFontLoader(PdfDictionary dictionary) : base(dictionary, null)
    {
        // Created before the load call below, because that call fills it.
        charProcedures = new Dictionary<int, XmlBinaryContent>();
        ((FontFace)this).GetBaseFontName();
    }

    public Box GetMediaBox()
    {
        return Box.FromGeometry((PdfArray)DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.zT, ObjectKind.Array));
    }

    public Matrix GetTransformMatrix()
    {
        PdfArray matrixArray = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.yn, true, ObjectKind.Array) as PdfArray;
        if (matrixArray != null)
        {
            return Matrix.Z(matrixArray);
        }
        return Matrix.Z();
    }

    private protected override FontDescriptor2 GetBaseResources()
    {
        return null;
    }

    private protected override void ReadWidthArray(PdfArray array)
    {
        int code = 0;
        // Numbers set the current code and each name takes the next one: [32 /a /b 40 /c] gives
        // codes 32, 33 and 40, each starting with width 0.0.
        for (int i = 0; i < array.Count; i++)
        {
            PdfObject entry = ArrayAccess.C(array, i, ObjectKind.Number, ObjectKind.Name);
            PdfNumber number = entry as PdfNumber;
            if (number != null)
            {
                code = number.Z();
                continue;
            }

            glyphTable[code] = (null, Array.Empty<char>(), entry.GetHashCode(), 0.0);
            code++;
        }
    }

    private protected override void LoadEncoding(PdfName name)
    {
    }

    private protected override void LoadWidths()
    {
        PdfArray widths = (PdfArray)DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.dd, true, ObjectKind.Array);
        PdfNumber firstChar = (PdfNumber)DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.GT, true, ObjectKind.Number);
        PdfNumber lastChar = (PdfNumber)DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.y0, true, ObjectKind.Number);
        if (widths == null || firstChar == null || lastChar == null)
        {
            return;
        }

        Matrix matrix = GetTransformMatrix();
        int first = firstChar.Z();
        for (int i = 0; i < widths.Count; i++)
        {
            // Widths map to consecutive codes starting at the first-character entry, so first 32
            // with three widths covers codes 32 to 34. The last-character entry is only checked
            // for presence.
            int code = first + i;
            (int?, char[], int, double) value;
            // Codes with no entry from ReadWidthArray are skipped, so widths never add new glyphs.
            if (glyphTable.TryGetValue(code, out value))
            {
                Mode width = new Mode(((LiteralParser)ArrayAccess.C(widths, i, ObjectKind.Number)).Z(), 0.0);
                width = matrix.Z(width);
                glyphTable[code] = (value.Item1, value.Item2, value.Item3, width.Z());
            }
        }
    }

    public LayerElement GetPageContent(int code, GraphicsStateValues state, ObjectStore resources)
    {
        if (!charProcedures.TryGetValue(code, out var content))
        {
            return null;
        }

        using Stream stream = content.Open(default(OpenAccess), default(OpenShare));
        // The stream is disposed when this method returns, so the layer is built from it within
        // the call. The stream's own resources take precedence over the caller's.
        PdfDictionary resourceDictionary = DictionaryAccess.GetIndirectValue(content.Owner(), PdfName.VR, true, ObjectKind.Dictionary) as PdfDictionary;
        ObjectStore store = ((resourceDictionary != null) ? ObjectStore.Create(resourceDictionary) : resources);
        // Cloned so that resetting the metrics for the glyph leaves the caller's state untouched.
        state = state.Clone();
        state.Metrics = Matrix.Z();
        return LayerElement.Z(((OwnedObject)this).GetContext(), stream, state, store);
    }

    internal override void GetBaseFontName()
    {
        base.GetBaseFontName();
        // LoadWidths only updates codes already in the glyph table, so it runs after the base
        // load.
        LoadWidths();
        PdfDictionary procedures = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.h9, true, ObjectKind.Dictionary) as PdfDictionary;
        if (procedures == null)
        {
            return;
        }

        // Keys that are not names are skipped, and so are entries that are not streams.
        foreach (PdfName item in from p in procedures.kbr()
        where p as PdfName != null
        select (PdfName)p)
        {
            PdfObject entry = DictionaryAccess.GetIndirectValue(procedures, item, true, ObjectKind.Stream);
            if (entry is XmlBinaryContent procedure)
            {
                charProcedures[item.GetHashCode()] = procedure;
            }
        }
    }

    public static PdfFontLoader Create(PdfDictionary dictionary)
    {
        return NodeExtensions.GetOrCreate<PdfFontLoader>(dictionary, () => new PdfFontLoader(dictionary));
    }
}
