/*
 * Reads a line-based font metrics stream into a Type1 font descriptor backed by an embedded font
 * file. Load makes two passes over one reader. The first pass reads header keys up to a start
 * marker and fills a PdfDictionary and a flag word. The second reads per-character lines up to an
 * end marker and fills a name-to-code map and a code-to-width map. The family name, slant and
 * weight taken from the header then choose which embedded resource FontFile2.Load opens. The
 * resulting AfmFont answers most style queries through cachedFont and exposes the width map
 * through GetSource.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;

internal sealed class AfmFont : FontDescriptor2
{
    /// <summary>
    /// Character code to width; Load divides each parsed width by 1000 and wraps the map read-only
    /// before it reaches the constructor.
    /// </summary>
    private readonly IDictionary<int, double> widths;

    /// <summary>
    /// Only Load calls this private constructor; glyphCodes goes to the base class and widths stays
    /// here for GetSource.
    /// </summary>
    private AfmFont(FontFile2 fontFile, FontDescriptor descriptor, IDictionary<string, int> glyphCodes, IDictionary<int, double> widths)
        : base(fontFile, descriptor, glyphCodes)
    {
        this.widths = widths;
    }

    /// <summary>
    /// Returns the same read-only map Load built, so callers cannot add or change widths through
    /// it.
    /// </summary>
    public IDictionary<int, double> GetSource()
    {
        return widths;
    }

    public override string GetFamilyName() { return cachedFont.FamilyName(); }

    public override string GetFaceName() { return cachedFont.StyleName(); }

    public override string GetTypographicFamily() { return cachedFont.FamilyName(); }

    public override string GetTypographicFace() { return cachedFont.FamilyName(); }

    public override DepthAlign GetStretch() { return cachedFont.Stretch(); }

    public override FontBoldKind GetWeight() { return cachedFont.Weight(); }

    public override bool GetIsBuiltIn() { return true; }

    public override bool GetHasMetrics() { return true; }

    /// <summary>
    /// Bold when the base says so, or when the number read through cachedFont under VT has the
    /// 262144 bit; VT is the key Load writes its flag word to, and Load sets that bit for a bold
    /// weight.
    /// </summary>
    public override bool GetIsBold() { return base.GetIsBold() || (DictionaryAccess.Z<PdfNumber>(NodeExtensions.ToKa((ObjectBase)cachedFont), PdfName.VT, PdfNumber.u).Z() & 262144) != 0; }

    public override FontSlant GetSlant() { return cachedFont.Slant(); }

    public override bool GetIsFixedPitch() { return cachedFont.IsFixedPitch(); }

    public override bool GetIsSymbolic() { return cachedFont.IsSymbolic(); }

    public override double GetMissingWidth() { return cachedFont.MissingWidth(); }

    public override zO GetFontKind() { return zO.Type1; }

    public static FontDescriptor2 Load(Stream stream)
    {
        // Disposing the StreamReader at the end of this block also closes the caller's stream,
        // whether Load returns or throws.
        using (StreamReader reader = new StreamReader(stream))
        {
            // Set when the header key that starts the per-character lines is met; that ends the
            // first loop.
            bool inMetrics = false;
            // IU is preset before any line is read; every other entry is added only when its key
            // appears in the header.
            PdfDictionary descriptor = PdfDictionary.kbu();
            descriptor[PdfName.IU] = PdfName.BT;
            // Collects flag bits from several header keys; it is written under VT only after the
            // header loop ends, so key order does not matter.
            int flags = 0;
            FontSlant slant = FontSlant.Normal;
            FontBoldKind weight = FontBoldKind.Normal;
            string familyName = null;
            string line;

            // The inMetrics test runs before ReadLine, so the line after the start marker is left
            // for the second loop rather than consumed here.
            while (!inMetrics && (line = reader.ReadLine()) != null)
            {
                // Each header line is wrapped in an m8 with a separator argument; lines for which
                // Z() is false are skipped, and the first kdo() value is taken as the key.
                m8 tokens = new m8(line, ResourceStringDecoder.GetString(508156054));
                if (!tokens.Z())
                {
                    continue;
                }

                string key = tokens.kdo();
                if (key == null)
                {
                    continue;
                }

                // A repeated family key overwrites both the local name and the dictionary entry,
                // so the last one decides which resource is loaded.
                if (key == ResourceStringDecoder.GetString(508156771))
                {
                    familyName = tokens.kdo();
                    descriptor[PdfName.lT] = PdfString.FromText(familyName);
                }
                else if (key == ResourceStringDecoder.GetString(508156788))
                {
                    string fontName = tokens.kdo();
                    // Both substring tests set the italic slant, but only the first also sets bit
                    // 64 in the flags.
                    if (fontName.ToLower().Contains(ResourceStringDecoder.GetString(508183783)))
                    {
                        slant = FontSlant.Italic;
                        flags |= 64;
                    }
                    else if (fontName.ToLower().Contains(ResourceStringDecoder.GetString(508183796)))
                    {
                        slant = FontSlant.Italic;
                    }
                    descriptor[PdfName.Un] = PdfName.Z(fontName);
                }
                else if (key == ResourceStringDecoder.GetString(508156705))
                {
                    string weightName = tokens.kdo();
                    // Compared case-insensitively: the first match stores 700, sets bold weight
                    // and sets flag bit 262144; the second stores only 500; any other value adds
                    // no weight entry.
                    if (weightName.Equals(ResourceStringDecoder.GetString(508156803), StringComparison.InvariantCultureIgnoreCase))
                    {
                        descriptor[PdfName.bn] = PdfNumber.Z(700);
                        weight = FontBoldKind.Bold;
                        flags |= 262144;
                    }
                    else if (weightName.Equals(ResourceStringDecoder.GetString(508156814), StringComparison.InvariantCultureIgnoreCase))
                    {
                        descriptor[PdfName.bn] = PdfNumber.Z(500);
                    }
                }
                else if (key == ResourceStringDecoder.GetString(508156739))
                {
                    // The four values are read in this order and truncated toward zero by the int
                    // cast, so -166.7 becomes -166.
                    int left = (int)double.Parse(tokens.kdo(), CultureInfo.InvariantCulture);
                    int bottom = (int)double.Parse(tokens.kdo(), CultureInfo.InvariantCulture);
                    int right = (int)double.Parse(tokens.kdo(), CultureInfo.InvariantCulture);
                    int top = (int)double.Parse(tokens.kdo(), CultureInfo.InvariantCulture);
                    descriptor[PdfName.zT] = PdfArray.u<LiteralParser>(new LiteralParser[] { LiteralParser.hml(left), LiteralParser.hml(bottom), LiteralParser.hml(right), LiteralParser.hml(top) });
                }
                else if (key == ResourceStringDecoder.GetString(508156718))
                {
                    // Unlike the neighbouring numeric keys, this value stays a double and is not
                    // truncated.
                    descriptor[PdfName.Wx] = LiteralParser.hml(double.Parse(tokens.kdo(), CultureInfo.InvariantCulture));
                }
                else if (key == ResourceStringDecoder.GetString(508156672))
                {
                    if (tokens.kdo().Equals(ResourceStringDecoder.GetString(508179048)))
                    {
                        flags |= 1;
                    }
                }
                else if (key == ResourceStringDecoder.GetString(508156691))
                {
                    // When this key is present, exactly one of bit 4 or bit 32 is set: 4 on an
                    // exact match, 32 for anything else.
                    flags |= tokens.kdo().Equals(ResourceStringDecoder.GetString(508156827)) ? 4 : 32;
                }
                else if (key == ResourceStringDecoder.GetString(508156754))
                {
                    // Each of these numeric entries is truncated to an int before it is stored, so
                    // 718.9 becomes 718.
                    descriptor[PdfName.FA] = PdfNumber.Z((int)double.Parse(tokens.kdo(), CultureInfo.InvariantCulture));
                }
                else if (key == ResourceStringDecoder.GetString(508156902))
                {
                    descriptor[PdfName.Jg] = PdfNumber.Z((int)double.Parse(tokens.kdo(), CultureInfo.InvariantCulture));
                }
                else if (key == ResourceStringDecoder.GetString(508156918))
                {
                    descriptor[PdfName.zh] = PdfNumber.Z((int)double.Parse(tokens.kdo(), CultureInfo.InvariantCulture));
                }
                else if (key == ResourceStringDecoder.GetString(508156870))
                {
                    descriptor[PdfName.Td] = PdfNumber.Z((int)double.Parse(tokens.kdo(), CultureInfo.InvariantCulture));
                }
                else if (key == ResourceStringDecoder.GetString(508156884))
                {
                    descriptor[PdfName.jC] = PdfNumber.Z((int)double.Parse(tokens.kdo(), CultureInfo.InvariantCulture));
                }
                else if (key == ResourceStringDecoder.GetString(508156832))
                {
                    descriptor[PdfName.iC] = PdfNumber.Z((int)double.Parse(tokens.kdo(), CultureInfo.InvariantCulture));
                }
                else if (key == ResourceStringDecoder.GetString(508156844))
                {
                    inMetrics = true;
                }
            }

            descriptor[PdfName.VT] = PdfNumber.Z(flags);
            Dictionary<string, int> glyphCodes = new Dictionary<string, int>();
            Dictionary<int, double> glyphWidths = new Dictionary<int, double>();
            // A stream that ends without the start marker is rejected here.
            if (!inMetrics)
            {
                throw new IOException(ResourceStringDecoder.GetString(508156521));
            }

            while ((line = reader.ReadLine()) != null)
            {
                // This plain m8 is used only to check whether the line's first value is the end
                // marker.
                m8 tokens = new m8(line);
                if (!tokens.Z())
                {
                    continue;
                }

                string token = tokens.kdo();
                // Clearing inMetrics before leaving the loop records that the end marker was
                // found; running out of lines leaves it true.
                if (token.Equals(ResourceStringDecoder.GetString(508156481)))
                {
                    inMetrics = false;
                    break;
                }

                // Per-line defaults: code -1 means no usable code, and a missing width falls back
                // to 250, which becomes 0.25 after scaling.
                int code = -1;
                int width = 250;
                string glyphName = string.Empty;
                // The line is wrapped again with a separator argument; each piece is wrapped in
                // its own m8, and its first kdo() value names the field that the following value
                // belongs to.
                tokens = new m8(line, ResourceStringDecoder.GetString(508184680));
                while (tokens.Z())
                {
                    m8 pair = new m8(tokens.kdo());
                    if (!pair.Z())
                    {
                        continue;
                    }

                    token = pair.kdo();
                    if (token.Equals(ResourceStringDecoder.GetString(508109875)))
                    {
                        // int.Parse throws on a non-numeric value, and the exception propagates
                        // out of Load.
                        code = int.Parse(pair.kdo());
                    }
                    else if (token.Equals(ResourceStringDecoder.GetString(508156502)))
                    {
                        // The value is truncated through float, so 556.7 gives 556, which is
                        // stored as 0.556.
                        width = (int)float.Parse(pair.kdo(), NumberFormatInfo.InvariantInfo);
                    }
                    else if (token.Equals(ResourceStringDecoder.GetString(508096398)))
                    {
                        glyphName = pair.kdo();
                    }
                }

                // Lines with no code, or a negative one, are dropped. A repeated name or code
                // keeps the last value, and an entry with no name field is stored under
                // string.Empty.
                if (code > -1)
                {
                    glyphCodes[glyphName] = code;
                    glyphWidths[code] = width / 1000d;
                }
            }

            // True here only when the reader ran out before the end marker; that is rejected with
            // the same exception as a missing start marker.
            if (inMetrics)
            {
                throw new IOException(ResourceStringDecoder.GetString(508156521));
            }

            int aliasCode;
            // If the first glyph name is absent and the second is present, the first is added as
            // an alias with the same code; an existing entry is never overwritten.
            if (!glyphCodes.ContainsKey(ResourceStringDecoder.GetString(508156511)) && glyphCodes.TryGetValue(ResourceStringDecoder.GetString(508189577), out aliasCode))
            {
                glyphCodes[ResourceStringDecoder.GetString(508156511)] = aliasCode;
            }

            FontFile2 fontFile = null;
            // The header family name chooses the embedded resource. Three families have four style
            // variants and two have a single file. Any other name throws, including a null name
            // when the header had no family key.
            if (familyName == ResourceStringDecoder.GetString(508046815))
            {
                string resourceName;
                // Italic-and-bold is tested first, so a font that is both never falls into the
                // single-style branches; the next two families repeat this pattern.
                if (slant == FontSlant.Italic && weight == FontBoldKind.Bold)
                {
                    resourceName = ResourceStringDecoder.GetString(508156470);
                }
                else if (slant == FontSlant.Italic)
                {
                    resourceName = ResourceStringDecoder.GetString(508156434);
                }
                else if (weight == FontBoldKind.Bold)
                {
                    resourceName = ResourceStringDecoder.GetString(508156650);
                }
                else
                {
                    resourceName = ResourceStringDecoder.GetString(508156608);
                }
                fontFile = FontFile2.Load(PrivovanSoft.Common.ResourceUtils.GetStreamFactory(resourceName), null, false);
            }
            else if (familyName == ResourceStringDecoder.GetString(508046783))
            {
                string resourceName;
                if (slant == FontSlant.Italic && weight == FontBoldKind.Bold)
                {
                    resourceName = ResourceStringDecoder.GetString(508156625);
                }
                else if (slant == FontSlant.Italic)
                {
                    resourceName = ResourceStringDecoder.GetString(508156587);
                }
                else if (weight == FontBoldKind.Bold)
                {
                    resourceName = ResourceStringDecoder.GetString(508156545);
                }
                else
                {
                    resourceName = ResourceStringDecoder.GetString(508156565);
                }
                fontFile = FontFile2.Load(PrivovanSoft.Common.ResourceUtils.GetStreamFactory(resourceName), null, false);
            }
            else if (familyName == ResourceStringDecoder.GetString(508046731))
            {
                string resourceName;
                if (slant == FontSlant.Italic && weight == FontBoldKind.Bold)
                {
                    resourceName = ResourceStringDecoder.GetString(508151140);
                }
                else if (slant == FontSlant.Italic)
                {
                    resourceName = ResourceStringDecoder.GetString(508151107);
                }
                else if (weight == FontBoldKind.Bold)
                {
                    resourceName = ResourceStringDecoder.GetString(508151134);
                }
                else
                {
                    resourceName = ResourceStringDecoder.GetString(508151094);
                }
                fontFile = FontFile2.Load(PrivovanSoft.Common.ResourceUtils.GetStreamFactory(resourceName), null, false);
            }
            else if (familyName == ResourceStringDecoder.GetString(508046415))
            {
                fontFile = FontFile2.Load(PrivovanSoft.Common.ResourceUtils.GetStreamFactory(ResourceStringDecoder.GetString(508151049)), null, false);
            }
            else if (familyName == ResourceStringDecoder.GetString(508046747))
            {
                fontFile = FontFile2.Load(PrivovanSoft.Common.ResourceUtils.GetStreamFactory(ResourceStringDecoder.GetString(508151065)), null, false);
            }
            else
            {
                throw new IOException(ResourceStringDecoder.GetString(508156521));
            }

            // A null result from FontFile2.Load makes Load return null rather than throw.
            if (fontFile == null)
            {
                return null;
            }

            ((ChangeTracker)descriptor).Z(true);
            // Both maps are wrapped read-only, so the font's glyph codes and widths cannot change
            // after loading.
            return new AfmFont(fontFile, FontDescriptor.Create(descriptor), new ReadOnlyDictionary<string, int>(glyphCodes), new ReadOnlyDictionary<int, double>(glyphWidths));
        }
    }
}
