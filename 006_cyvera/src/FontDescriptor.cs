/*
 * Wraps a PDF font descriptor dictionary and exposes its entries as typed font properties. Getters
 * read keys through DictionaryAccess with a fallback value, scale most metrics by 1/1000, and test
 * single bits of the flags integer stored under PdfName.VT. The embedded font program is loaded
 * lazily from one of two stream keys and cached in fontFile, and SetProgram writes a program back
 * and refreshes that cache. CloneDescriptor copies the dictionary without the program streams and
 * wraps the copy through Create, which is the only way to build an instance because the
 * constructor is private.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class FontDescriptor : ObjectBase
{
    /// <summary>
    /// Returns the wrapped dictionary itself, so the base class works on the same entries these
    /// accessors read and write.
    /// </summary>
    internal override ObjectOwner Entries()
    {
        return this.dictionary;
    }
    private FontDescriptor(PdfDictionary dictionary)
    {
        this.dictionary = dictionary;
    }
    public string FamilyName()
    {
        // Falls back to PdfName.Empty when the key is absent, and returns that name's text.
        return DictionaryAccess.Z(this.dictionary, PdfName.Un, PdfName.Empty).GetText();
    }
    public void FamilyName(string value)
    {
        // Stores the family as a PDF name, while StyleName below stores a PDF string, so the two
        // values are kept as different object kinds.
        this.dictionary[PdfName.Un] = PdfName.Z(value);
    }
    public string StyleName()
    {
        return DictionaryAccess.Z(this.dictionary, PdfName.lT, PdfString.EmptyString).ToString();
    }
    public void StyleName(string value)
    {
        this.dictionary[PdfName.lT] = PdfString.FromText(value);
    }
    public DepthAlign Stretch()
    {
        // The as-cast leaves val null for any result that is not a name, including an absent key,
        // and that case ends in Normal.
        PdfName val = DictionaryAccess.C(this.dictionary, PdfName.Dn, true, new ObjectKind[] { ObjectKind.Name }) as PdfName;
        if (val != null)
        {
            // Each candidate name is rebuilt from a resource string on every call and compared in
            // order; a name that matches none of the eight also maps to Normal.
            if (PdfName.Z(ResourceStringDecoder.GetString(508157686)).Equals(val))
            {
                return DepthAlign.UltraCondensed;
            }
            if (PdfName.Z(ResourceStringDecoder.GetString(508157643)).Equals(val))
            {
                return DepthAlign.ExtraCondensed;
            }
            if (PdfName.Z(ResourceStringDecoder.GetString(508157600)).Equals(val))
            {
                return DepthAlign.Condensed;
            }
            if (PdfName.Z(ResourceStringDecoder.GetString(508157616)).Equals(val))
            {
                return DepthAlign.SemiCondensed;
            }
            if (PdfName.Z(ResourceStringDecoder.GetString(508157572)).Equals(val))
            {
                return DepthAlign.SemiExpanded;
            }
            if (PdfName.Z(ResourceStringDecoder.GetString(508157591)).Equals(val))
            {
                return DepthAlign.Expanded;
            }
            if (PdfName.Z(ResourceStringDecoder.GetString(508156262)).Equals(val))
            {
                return DepthAlign.ExtraExpanded;
            }
            if (PdfName.Z(ResourceStringDecoder.GetString(508156282)).Equals(val))
            {
                return DepthAlign.UltraExpanded;
            }
        }
        return DepthAlign.Normal;
    }
    public FontBoldKind Weight()
    {
        PdfNumber val = DictionaryAccess.C(this.dictionary, PdfName.bn, true, new ObjectKind[] { ObjectKind.Number }) as PdfNumber;
        if (val != null)
        {
            // Only the exact values 100, 200, 300, 500, 600, 700, 800 and 900 are recognised; 400,
            // 450 or any other number returns Normal.
            switch (val.Z())
            {
            case 100:
                return FontBoldKind.Thin;
            case 200:
                return FontBoldKind.ExtraLight;
            case 300:
                return FontBoldKind.Light;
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
            }
        }
        return FontBoldKind.Normal;
    }
    public FontSlant Slant()
    {
        // Bit value 64 is checked first, so a font with that bit and a non-zero ItalicAngle is
        // Italic; without the bit, an angle of -12 gives Oblique and 0 gives Normal.
        if ((DictionaryAccess.Z(this.dictionary, PdfName.VT, PdfNumber.u).Z() & 64) != 0)
        {
            return FontSlant.Italic;
        }
        if (this.ItalicAngle() != 0.0)
        {
            return FontSlant.Oblique;
        }
        return FontSlant.Normal;
    }
    public bool IsFixedPitch()
    {
        // Each flag getter re-reads the flags integer and tests one bit, 1 here and then 2, 4, 8
        // and 262144 below; a missing entry uses PdfNumber.u.
        return (DictionaryAccess.Z(this.dictionary, PdfName.VT, PdfNumber.u).Z() & 1) != 0;
    }
    public bool IsSerif()
    {
        return (DictionaryAccess.Z(this.dictionary, PdfName.VT, PdfNumber.u).Z() & 2) != 0;
    }
    public bool IsSymbolic()
    {
        return (DictionaryAccess.Z(this.dictionary, PdfName.VT, PdfNumber.u).Z() & 4) != 0;
    }
    public bool IsScript()
    {
        return (DictionaryAccess.Z(this.dictionary, PdfName.VT, PdfNumber.u).Z() & 8) != 0;
    }
    public bool IsForceBold()
    {
        return (DictionaryAccess.Z(this.dictionary, PdfName.VT, PdfNumber.u).Z() & 262144) != 0;
    }
    public QuadBounds BoundingBox()
    {
        // The array is read as lower-left x, lower-left y, upper-right x and upper-right y, and
        // any missing element falls back to LiteralParser.bii.
        PdfArray val = DictionaryAccess.C(this.dictionary, PdfName.zT, true, new ObjectKind[] { ObjectKind.Array }) as PdfArray;
        if (val != null)
        {
            double num = ArrayAccess.Z(val, 0, LiteralParser.bii).Z() / 1000.0;
            double num2 = ArrayAccess.Z(val, 1, LiteralParser.bii).Z() / 1000.0;
            double num3 = ArrayAccess.Z(val, 2, LiteralParser.bii).Z() / 1000.0;
            double num4 = ArrayAccess.Z(val, 3, LiteralParser.bii).Z() / 1000.0;
            // Corners become an origin plus a size: [-100, -200, 1000, 900] gives x -0.1, y -0.2,
            // width 1.1 and height 1.1.
            return QuadBounds.FromCoordinates(num, num2, num3 - num, num4 - num2);
        }
        // With no array the result is the default QuadBounds value.
        return default(QuadBounds);
    }
    public double ItalicAngle()
    {
        // Unlike the other metrics, the angle is not divided by 1000, so it comes back in the unit
        // stored in the dictionary.
        return DictionaryAccess.Z(this.dictionary, PdfName.Wx, LiteralParser.bii).Z();
    }
    public double Ascent()
    {
        // A missing ascent defaults to 800, giving 0.8; Descent below defaults to -200, giving
        // -0.2.
        return DictionaryAccess.Z(this.dictionary, PdfName.FA, LiteralParser.hml(800.0)).Z() / 1000.0;
    }
    public double Descent()
    {
        return DictionaryAccess.Z(this.dictionary, PdfName.Jg, LiteralParser.hml(-200.0)).Z() / 1000.0;
    }
    public double CapHeight()
    {
        return DictionaryAccess.Z(this.dictionary, PdfName.k0, LiteralParser.hml(0.0)).Z() / 1000.0;
    }
    public double StemVertical()
    {
        return DictionaryAccess.Z(this.dictionary, PdfName.zh, LiteralParser.bii).Z() / 1000.0;
    }
    public double XHeight()
    {
        return DictionaryAccess.Z(this.dictionary, PdfName.Td, LiteralParser.hml(0.0)).Z() / 1000.0;
    }
    public double AverageWidth()
    {
        return DictionaryAccess.Z(this.dictionary, PdfName.jC, LiteralParser.bii).Z() / 1000.0;
    }
    public double MissingWidth()
    {
        return DictionaryAccess.Z(this.dictionary, PdfName.iC, LiteralParser.bii).Z() / 1000.0;
    }
    public double Leading()
    {
        return DictionaryAccess.Z(this.dictionary, PdfName.lA, LiteralParser.hml(0.0)).Z() / 1000.0;
    }
    public double StemWidth()
    {
        return DictionaryAccess.Z(this.dictionary, PdfName.y2, LiteralParser.hml(0.0)).Z() / 1000.0;
    }
    public double UnderlinePosition()
    {
        return DictionaryAccess.Z(this.dictionary, PdfName.d2, LiteralParser.hml(0.0)).Z() / 1000.0;
    }
    public FontDescriptor2 LoadProgram()
    {
        // Only a program that loaded successfully is cached, so when no stream exists or loading
        // returns null, later calls search and parse again.
        if (this.fontFile != null)
        {
            return this.fontFile;
        }
        // The PdfName.un stream is tried first; the PdfName.Cn stream is used only when it exists
        // and its PdfName.bw entry equals PdfName.GL.
        if (DictionaryAccess.Z(this.dictionary, PdfName.un, true, new ObjectKind[] { ObjectKind.Stream }) is XmlBinaryContent fontStream)
        {
            // The loader receives a delegate that opens the stream on demand rather than an
            // already open stream.
            FontFile2 program = FontFile2.Load(() => fontStream.Open((OpenAccess)0, (OpenShare)0), null, true);
            if (program != null)
            {
                this.fontFile = new FontDescriptor2(program, this);
            }
        }
        else if (DictionaryAccess.Z(this.dictionary, PdfName.Cn, true, new ObjectKind[] { ObjectKind.Stream }) is XmlBinaryContent alternateStream && PdfName.GL.Equals(DictionaryAccess.Z(alternateStream.Owner(), PdfName.bw, PdfName.Empty)))
        {
            FontFile2 alternateProgram = FontFile2.Load(() => alternateStream.Open((OpenAccess)0, (OpenShare)0), null, true);
            if (alternateProgram != null)
            {
                this.fontFile = new FontDescriptor2(alternateProgram, this);
            }
        }
        return this.fontFile;
    }
    public void SetProgram(FontFile2 program)
    {
        // Programs with CFF outlines go under PdfName.Cn and all others under PdfName.un, which
        // are the same two keys LoadProgram reads.
        PdfName key = program.IsCffOutlines() ? PdfName.Cn : PdfName.un;
        XmlBinaryContent content = DictionaryAccess.C(this.dictionary, key, true, new ObjectKind[] { ObjectKind.Stream }) as XmlBinaryContent;
        // An existing stream under the chosen key is rewritten in place; a new empty stream with
        // filter level 5 is created and stored only when none exists.
        if (content == null)
        {
            content = XmlBinaryContent.CreateEmpty();
            content.Filters().Z((FilterLevel)5);
            this.dictionary[key] = content.yaFgZ(true);
        }
        if (program.IsCffOutlines())
        {
            // LoadProgram checks this PdfName.bw tag before it reads a PdfName.Cn stream, so
            // without the tag the written program would not be found again.
            content.Owner()[PdfName.bw] = PdfName.GL;
        }
        using (Stream source = program.RebuildFontStream())
        {
            using (Stream target = content.Open((OpenAccess)1, (OpenShare)0))
            {
                // Rewinds the rebuilt stream so the copy starts at its first byte, wherever its
                // position was left.
                source.Seek(0L, SeekOrigin.Begin);
                source.CopyTo(target);
                // Records the source stream's byte count under PdfName.I0.
                content.Owner()[PdfName.I0] = LiteralParser.hml(source.Length);
            }
        }
        // Replaces the cache directly, so LoadProgram returns this program without parsing it
        // again.
        this.fontFile = new FontDescriptor2(program, this);
    }
    public FontDescriptor CloneDescriptor()
    {
        PdfDictionary copy = PdfDictionary.kbu();
        copy.yaFgu();
        using (IEnumerator<NamedReference2> enumerator = this.dictionary.u())
        {
            while (enumerator.MoveNext())
            {
                NamedReference2 entry = enumerator.Current;
                // Entries under PdfName.Zn, PdfName.un and PdfName.Cn are skipped, so the copy has
                // no program stream and its LoadProgram returns null until SetProgram is called on
                // it.
                if (!PdfName.Zn.Equals(entry.GetName()) && !PdfName.un.Equals(entry.GetName()) && !PdfName.Cn.Equals(entry.GetName()))
                {
                    // A ChangeTracker value is replaced by its u(false) result; every other value
                    // is put into the copy as the same object.
                    copy[entry.GetName()] = ((entry.GetOptions() is ChangeTracker tracker) ? tracker.u(false) : entry.GetOptions());
                }
            }
        }
        return FontDescriptor.Create(copy);
    }
    public static FontDescriptor Create(PdfDictionary dictionary)
    {
        // Instances are obtained through GetOrCreate, which is given a factory that wraps this
        // dictionary.
        return NodeExtensions.GetOrCreate<FontDescriptor>(dictionary, () => new FontDescriptor(dictionary));
    }
    private FontDescriptor2 fontFile;
    private readonly PdfDictionary dictionary;
}
