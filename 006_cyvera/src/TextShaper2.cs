/*
 * Shapes text with HarfBuzz and measures shaped text. Each FontFile2 gets one HarfBuzz Font,
 * cached together with the pinned byte array it reads from; both stay alive until Dispose releases
 * them. Shape2 feeds the code points of a chain of glyph elements into a buffer, picks a language
 * and direction, and shapes at a scale of 1000. It then hands each cluster's glyphs to the element
 * where that cluster starts. The measuring methods sum glyph advances over the runs produced by
 * EnumerateRuns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using HarfBuzzSharp;

internal sealed partial class TextShaper2 : IDisposable
{
    private bool disposed;
    private readonly UnicodeFunctions unicodeFunctions;
    /// <summary>
    /// Each value pairs the handle that pins the font bytes with the Font built on that pinned
    /// address; the handle is freed only in Dispose, after the Font.
    /// </summary>
    private readonly Dictionary<FontFile2, (System.Runtime.InteropServices.GCHandle, Font)> fonts;
    public TextShaper2()
    {
        this.unicodeFunctions = UnicodeFunctions.Default;
        this.fonts = new Dictionary<FontFile2, (System.Runtime.InteropServices.GCHandle, Font)>();
    }
    /// <summary>
    /// The scripts for which IsComplexScript returns true, stored as uint values.
    /// </summary>
    private static readonly HashSet<uint> complexScripts = new HashSet<uint>
    {
        (uint)Script.Arabic, (uint)Script.Hebrew, (uint)Script.Kannada,
        (uint)Script.Devanagari, (uint)Script.Gurmukhi, (uint)Script.Gujarati,
        (uint)Script.Oriya, (uint)Script.Bengali, (uint)Script.Tamil,
        (uint)Script.Telugu, (uint)Script.Malayalam, (uint)Script.Sinhala,
        (uint)Script.Khmer, (uint)Script.Lao, (uint)Script.Mongolian,
        (uint)Script.Tibetan, (uint)Script.Thai, (uint)Script.Cham,
        (uint)Script.Chakma, (uint)Script.Hangul, (uint)Script.Han
    };
    private Font GetFont(FontFile2 fontFile)
    {
        if (!this.fonts.TryGetValue(fontFile, out var entry))
        {
            using (Stream stream = fontFile.RebuildFontStream())
            using (MemoryStream memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                byte[] data = memoryStream.ToArray();
                // The array is pinned so that the address given to Blob stays valid for as long as
                // the cached Font exists.
                System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(data, System.Runtime.InteropServices.GCHandleType.Pinned);
                using (Blob blob = new Blob(handle.AddrOfPinnedObject(), data.Length, MemoryMode.ReadOnly))
                using (Face face = new Face(blob, 0))
                {
                    // The blob and face are disposed when these using blocks end; only the Font is
                    // kept in the cache.
                    face.Index = 0;
                    face.UnitsPerEm = fontFile.GetUnitsPerEm();
                    Font font = new Font(face);
                    // Shape2 later multiplies positions by bQFgZ().U() / 1000 and bQFgZ().b() /
                    // 1000; an XAdvance of 500 with U() of 12 becomes 6.
                    font.SetScale(1000, 1000);
                    font.SetFunctionsOpenType();
                    entry = (handle, font);
                    this.fonts.Add(fontFile, entry);
                }
            }
        }
        return entry.Item2;
    }
    public Script GetScript(int codepoint)
    {
        return this.unicodeFunctions.GetScript(codepoint);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static bool IsComplexScript(Script script)
    {
        return complexScripts.Contains((uint)script);
    }
    public void Shape2(GlyphElement element, Script script)
    {
        using (HarfBuzzSharp.Buffer buffer = new HarfBuzzSharp.Buffer())
        {
            ShapeOptions options = element.jho();
            FontSettings settings = ((ShapeElement)element).bQFgZ();
            // One code point per glyph element from b(true), so HarfBuzz cluster values index into
            // this array and into the element chain.
            int[] codepoints = element.b(true).OfType<GlyphElement>().Select((Func<GlyphElement, int>)((GlyphElement glyphElement) => glyphElement.u())).ToArray();
            buffer.AddUtf32(new ReadOnlySpan<int>(codepoints, 0, codepoints.Length));
            CultureInfo culture;
            // Tries v, then E, then x, then the invariant culture; a name that CultureInfo rejects
            // also falls back to the invariant culture.
            try
            {
                if (!string.IsNullOrEmpty(options.v))
                {
                    culture = CultureInfo.GetCultureInfo(options.v);
                }
                else if (!string.IsNullOrEmpty(options.E))
                {
                    culture = CultureInfo.GetCultureInfo(options.E);
                }
                else if (!string.IsNullOrEmpty(options.x))
                {
                    culture = CultureInfo.GetCultureInfo(options.x);
                }
                else
                {
                    culture = CultureInfo.InvariantCulture;
                }
            }
            catch
            {
                culture = CultureInfo.InvariantCulture;
            }
            buffer.Language = new Language(culture);
            buffer.Script = script;
            // The lowest bit of Z() marks right-to-left text.
            bool rightToLeft = (((ShapeElement)element).Z() & 1) != 0;
            buffer.Direction = (rightToLeft ? Direction.RightToLeft : Direction.LeftToRight);
            this.GetFont(settings.Z()).Shape(buffer);
            // HarfBuzz returns right-to-left glyphs in visual order; reversing them puts clusters
            // back in ascending order, which the grouping loop below relies on.
            if (rightToLeft)
            {
                buffer.Reverse();
            }
            int glyphCount = buffer.Length;
            GlyphPosition[] positions = buffer.GlyphPositions;
            GlyphInfo[] infos = buffer.GlyphInfos;
            List<Glyph> glyphs = new List<Glyph>(5);
            double scaleX = ((ShapeElement)element).bQFgZ().U() / 1000.0;
            double scaleY = ((ShapeElement)element).bQFgZ().b() / 1000.0;
            int index = 0;
            while (index < glyphCount)
            {
                glyphs.Clear();
                glyphs.Add(new Glyph((int)infos[index].Codepoint, positions[index].XAdvance * scaleX, positions[index].XOffset * scaleX, positions[index].YOffset * scaleY));
                uint cluster = infos[index].Cluster;
                // The number of code points in this cluster is the next cluster's start minus this
                // one, or the rest of the array for the last cluster. With clusters 0, 0, 2 over
                // four code points, the first group has two glyphs and covers 2, and the next also
                // covers 4 − 2 = 2.
                int remaining = codepoints.Length - (int)cluster;
                while (++index < glyphCount)
                {
                    if (infos[index].Cluster > cluster)
                    {
                        remaining = (int)infos[index].Cluster - (int)cluster;
                        break;
                    }
                    glyphs.Add(new Glyph((int)infos[index].Codepoint, positions[index].XAdvance * scaleX, positions[index].XOffset * scaleX, positions[index].YOffset * scaleY));
                }
                element.Z(glyphs.ToArray());
                // Moves along the element chain by that many code points, so the next group goes
                // to the element at the next cluster's start; elements inside a cluster get no
                // glyphs here.
                while (remaining > 0)
                {
                    element = element.b(false).OfType<GlyphElement>().FirstOrDefault<GlyphElement>();
                    remaining--;
                }
            }
        }
    }
    public double MeasureText(string text, ShapeOptions options)
    {
        double total = 0.0;
        foreach (TextRun run in this.EnumerateRuns(text, options))
        {
            // A run's width is the sum of kua() over its glyphs.
            total += run.kzw().Sum<Glyph>((Func<Glyph, double>)((Glyph glyph) => glyph.kua()));
        }
        return total;
    }
    public double MeasureNodes(NodeList2 nodes)
    {
        // Only TextElement2 nodes are measured; other node types add nothing to the total.
        return nodes.Where((Func<BlockElement, bool>)((BlockElement node) => node is TextElement2)).Cast<TextElement2>().Sum(this.MeasureTextElement);
    }
    public void Dispose()
    {
        // A second call returns at once, so the handles are not freed twice.
        if (disposed)
        {
            return;
        }
        this.unicodeFunctions.Dispose();
        foreach (var entry in this.fonts.Values)
        {
            // Each Font is disposed before its handle is freed, because the Font reads the pinned
            // array.
            entry.Item2.Dispose();
            entry.Item1.Free();
        }
        disposed = true;
        GC.SuppressFinalize(this);
    }
    private double MeasureTextElement(TextElement2 element)
    {
        return this.MeasureText(element.Z(), element.iij().Q8FgZ());
    }
}
