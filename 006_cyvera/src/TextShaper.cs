/*
 * Builds text as a list of bV glyph entries and passes that list to a replaceable engine, which
 * breaks it into TextLine objects. Each entry records the font, size, language, line breaker,
 * scale and indent that were current when it was appended. The setters check ranges and keep the
 * font spec in step with the separate stretch, style and weight fields. AppendText picks a face
 * for each character, tries alias families or a per-code-point family table when needed, and skips
 * any character with no usable face. ShapeGlyphs and GetShapedGlyph read spacing, widths,
 * direction and max line width at call time, then align the returned lines and apply the max
 * width.
 */
using System;

using System.Linq;

using System.Collections.Generic;


internal sealed class TextShaper : IDisposable
{
    /// <summary>
    /// Code-point-keyed table of fallback families, built on first access and then shared by every
    /// instance.
    /// </summary>
    private static readonly Lazy<Dictionary<int, StyleSet[]>> fallbackFamilies;
    private bool disposed;
    private RO engine;
    private readonly List<bV> glyphs;
    private double? maxLineWidth;
    private double defaultSize;
    private double[] sizes;
    private OrientationKind direction;
    private double spacing;
    private StrokeStyle fontSpec;
    private FontSlant stretch;
    private FontBoldKind style;
    private DepthAlign weight;
    private La language;
    /// <summary>
    /// Kept between 0 and 1 inclusive by SetNormalizedScale.
    /// </summary>
    private double normalizedScale;
    private ColorEntry lineBreaker;
    private double indent;
    /// <summary>
    /// Defaults are a ColorValue.M face at size 12 with Normal stretch, style and weight, and a max
    /// line width of 0 rather than null, so the max-width step runs by default. The sizes field
    /// stays null and the default size stays 0, so lines are shaped at width 0 until one of them is
    /// set.
    /// </summary>
    public TextShaper()
    {
        this.fontSpec = new StrokeStyle(ColorValue.M, 12d);
        this.stretch = FontSlant.Normal;
        this.style = FontBoldKind.Normal;
        this.weight = DepthAlign.Normal;
        this.language = new La(ResourceStringDecoder.GetString(508154604));
        this.normalizedScale = 1d;
        this.lineBreaker = ColorDefaults.Z;
        this.maxLineWidth = new double?(0d);
        this.indent = 0d;
        this.SetDirection(OrientationKind.Left);
        this.glyphs = new List<bV>();
        this.engine = new wV();
    }
    static TextShaper()
    {
        // The Lazy factory runs on first use of the table. For each entry of W1.Z(), it resolves
        // every name to a ResourceItems.C() StyleSet by case-insensitive comparison with
        // candidate.Z(). Names that do not resolve are dropped, so a key can map to an empty
        // array.
        TextShaper.fallbackFamilies = new Lazy<Dictionary<int, StyleSet[]>>(delegate
        {
            Dictionary<int, StyleSet[]> dictionary = new Dictionary<int, StyleSet[]>();
            foreach (var keyPair in W1.Z().Select(delegate(KeyValuePair<int, string[]> entry)
            {
                KeyValuePair<int, StyleSet[]> result = new KeyValuePair<int, StyleSet[]>(entry.Key, (from family in entry.Value.Select(delegate(string key)
                {
                    return ResourceItems.C().FirstOrDefault(delegate(StyleSet candidate)
                    {
                        return key.Equals(candidate.Z(), StringComparison.InvariantCultureIgnoreCase);
                    });
                })
                where family != null
                select family).ToArray<StyleSet>());
                return result;
            }))
            {
                // Dictionary.Add throws if W1.Z() yields the same key twice.
                dictionary.Add(keyPair.Key, keyPair.Value);
            }
            return dictionary;
        });
    }
    /// <summary>
    /// Returns the live list, so callers that change it also change what later shaping sees.
    /// </summary>
    internal List<bV> GetGlyphs()
    {
        return this.glyphs;
    }
    public iV GetEngineKind()
    {
        return this.engine.ROFgZ();
    }
    public void SetEngineKind(iV kind)
    {
        // This is the only setter that rejects use after Dispose.
        if (this.disposed)
        {
            throw new ObjectDisposedException(base.GetType().FullName);
        }
        if (kind == this.GetEngineKind())
        {
            return;
        }
        switch (kind)
        {
            // For both WPF kinds, an existing wV engine is kept and only switched by calling
            // Z(kind). Any other engine is disposed and replaced first.
            case iV.WPF:
            case iV.WPFDisplay:
            if (!(this.engine is wV))
            {
                if (this.engine != null)
                {
                    this.engine.Dispose();
                }
                this.engine = new wV();
            }
            ((wV)this.engine).Z(kind);
            return;

            // HarfBuzz and Default always dispose the current engine and create a new one.
            case iV.HarfBuzz:
            if (this.engine != null)
            {
                this.engine.Dispose();
            }
            this.engine = new mV();
            return;

            case iV.Default:
            if (this.engine != null)
            {
                this.engine.Dispose();
            }
            this.engine = new FO();
            return;

            default:
            throw ExceptionFactory.NotSupportedFormatted(new object[]
            {
                kind,
                ResourceStringDecoder.GetString(508154616)
            });
        }
    }
    public double? GetMaxLineWidth()
    {
        return this.maxLineWidth;
    }
    public void SetMaxLineWidth(double? value)
    {
        // Null is allowed and turns off the max-width step in shaping. Negative values throw,
        // while 0 is accepted.
        if (value != null && value.GetValueOrDefault() < 0)
        {
            throw ExceptionFactory.OutOfRangeWithIndex(new object[]
            {
                ResourceStringDecoder.GetString(508172735),
                value,
                0
            });
        }
        this.maxLineWidth = value;
    }
    public double GetDefaultSize()
    {
        return this.defaultSize;
    }
    public void SetDefaultSize(double value)
    {
        if (value < 0.0)
        {
            throw ExceptionFactory.OutOfRangeWithIndex(new object[]
            {
                ResourceStringDecoder.GetString(508172735),
                value,
                0
            });
        }
        this.defaultSize = value;
    }
    public double[] GetSizes()
    {
        return this.sizes;
    }
    public void SetSizes(double[] value)
    {
        // A null or empty array throws ArgumentNullException, and any negative entry throws a
        // range error. Zero entries are allowed.
        if (value == null || value.Length == 0)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508154580));
        }
        if (value.Any((double size) => size < 0.0))
        {
            throw ExceptionFactory.OutOfRangeWithIndex(new object[]
            {
                ResourceStringDecoder.GetString(508172735),
                value,
                0
            });
        }
        this.sizes = value;
    }
    public OrientationKind GetDirection()
    {
        return this.direction;
    }
    public void SetDirection(OrientationKind value)
    {
        this.direction = value;
    }
    public double GetSpacing()
    {
        return this.spacing;
    }
    public void SetSpacing(double value)
    {
        if (value < 0.0)
        {
            throw ExceptionFactory.OutOfRangeWithIndex(new object[]
            {
                ResourceStringDecoder.GetString(508172735),
                value,
                0
            });
        }
        this.spacing = value;
    }
    public StrokeStyle GetFontSpec()
    {
        return this.fontSpec;
    }
    public void SetFontSpec(StrokeStyle value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508154591));
        }
        // The stretch, style and weight fields are taken from the new face so that they match it.
        this.fontSpec = value;
        this.stretch = value.Z().hgy();
        this.style = value.Z().hgz();
        this.weight = value.Z().hha();
    }
    public ColorValue GetFontFace()
    {
        return this.GetFontSpec().Z();
    }
    public void SetFontFace(ColorValue value)
    {
        // Goes through SetFontSpec so that the three style fields follow the new face, while the
        // size stays the same.
        this.SetFontSpec(new StrokeStyle(value, this.GetFontSize()));
    }
    public double GetFontSize()
    {
        return this.GetFontSpec().jdw();
    }
    public void SetFontSize(double value)
    {
        // Assigns the field directly with the same face, so stretch, style and weight stay as they
        // are.
        this.fontSpec = new StrokeStyle(this.GetFontFace(), value);
    }
    public StyleSet GetFontFamily()
    {
        return this.GetFontSpec().Z().hgx();
    }
    public void SetFontFamily(StyleSet value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508154538));
        }
        ColorValue face;
        // First tries the current stretch, style and weight, then all Normal. If neither lookup
        // finds a face, the call changes nothing and does not throw.
        if (value.Z(this.GetStretch(), this.GetStyle(), this.GetWeight(), out face) || value.Z(FontSlant.Normal, FontBoldKind.Normal, DepthAlign.Normal, out face))
        {
            this.SetFontFace(face);
        }
    }
    public FontSlant GetStretch()
    {
        return this.stretch;
    }
    public void SetStretch(FontSlant value)
    {
        ColorValue face;
        // Looks for a face in the current family with the new stretch. If none exists, the face
        // stays as it is but the stretch is still stored, so later lookups and glyph offsets use
        // the requested value.
        if (this.GetFontFace().hgx().Z(value, this.GetStyle(), this.GetWeight(), out face))
        {
            this.fontSpec = new StrokeStyle(face, this.GetFontSize());
        }
        this.stretch = value;
    }
    public FontBoldKind GetStyle()
    {
        return this.style;
    }
    public void SetStyle(FontBoldKind value)
    {
        ColorValue face;
        if (this.GetFontFace().hgx().Z(this.GetStretch(), value, this.GetWeight(), out face))
        {
            this.fontSpec = new StrokeStyle(face, this.GetFontSize());
        }
        this.style = value;
    }
    public DepthAlign GetWeight()
    {
        return this.weight;
    }
    public void SetWeight(DepthAlign value)
    {
        ColorValue face;
        if (this.GetFontFace().hgx().Z(this.GetStretch(), this.GetStyle(), value, out face))
        {
            this.fontSpec = new StrokeStyle(face, this.GetFontSize());
        }
        this.weight = value;
    }
    public La GetLanguage()
    {
        return this.language;
    }
    public void SetLanguage(La value)
    {
        this.language = value;
    }
    public double GetNormalizedScale()
    {
        return this.normalizedScale;
    }
    public void SetNormalizedScale(double value)
    {
        // LiteralParser.Z runs before the range check. The accepted range is inclusive: 1.0 passes
        // and 1.01 throws.
        LiteralParser.Z(value);
        if (value < 0.0 || value > 1.0)
        {
            throw ExceptionFactory.OutOfRangeWithValue(new object[]
            {
                ResourceStringDecoder.GetString(508172735),
                value,
                0,
                1
            });
        }
        this.normalizedScale = value;
    }
    public ColorEntry GetLineBreaker()
    {
        return this.lineBreaker;
    }
    public void SetLineBreaker(ColorEntry value)
    {
        // Accepted only when value.Z() is one of these three types. Any other type throws.
        if (value.Z() is GrayColorSpace || value.Z() is mO || value.Z() is tO)
        {
            this.lineBreaker = value;
            return;
        }
        throw ExceptionFactory.InvalidArgument();
    }
    public int GetGlyphCount()
    {
        return this.GetGlyphs().Count;
    }
    public double GetMaxAdvance()
    {
        // Every call shapes the whole glyph list again. With no lines the result is 0, because Max
        // would throw on an empty sequence.
        TextLine[] array = this.ShapeGlyphs();
        if (array.Length != 0)
        {
            return array.Max((TextLine line) => line.Spare());
        }
        return 0.0;
    }
    public double GetTotalAdvance()
    {
        // Shapes the glyph list again and sums Limit over the lines. An empty result gives 0.
        return this.ShapeGlyphs().Sum((TextLine line) => line.Limit());
    }
    public double GetIndent()
    {
        return this.indent;
    }
    public void SetIndent(double value)
    {
        LiteralParser.Z(value);
        this.indent = value;
    }
    public TextShaper AppendText(string text)
    {
        if (text == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508154549));
        }
        char[] array = text.ToCharArray();
        ColorFactory factory = null;
        // A factory is chosen only when the current face's key matches the key of ColorValue.p or
        // ColorValue.O. Those faces take the byte-mapping path, and every other face takes the
        // code-point path.
        if (this.fontSpec.Z().Z() == ColorValue.p.Z())
        {
            factory = ColorFactory.M();
        }
        else if (this.fontSpec.Z().Z() == ColorValue.O.Z())
        {
            factory = ColorFactory.m();
        }
        if (factory != null)
        {
            // Works one UTF-16 unit at a time, with no surrogate pairing. Each character is
            // encoded alone through the factory, and only the first byte is used.
            for (int j = 0; j < array.Length; j++)
            {
                int character = array[j];
                int mapped = character;
                byte code = ObjectResolver.Z(factory, new string((char)character, 1))[0];
                FontDescriptor2 descriptor = this.fontSpec.Z().Z();
                // A zero byte means there is no mapping. The character is added only if Y1.Z gives
                // alias names for the face and ob.Z picks a descriptor from those families.
                // Otherwise the character is dropped without an error.
                if (code == 0)
                {
                    string[] familyNames;
                    if (!Y1.Z(descriptor.GetFaceName(), out familyNames))
                    {
                        continue;
                    }
                    descriptor = ob.Z((from family in familyNames.Select((string name) => ResourceItems.C().FirstOrDefault((StyleSet candidate) => name.Equals(candidate.Z(), StringComparison.InvariantCultureIgnoreCase))).OfType<StyleSet>()
                    from candidateDescriptor in family.kcm()
                    select candidateDescriptor), new bool?(descriptor.GetTypographicFace()), descriptor.GetFamilyName(), descriptor.GetFamilyName(), descriptor.GetFamilyName());
                    if (descriptor == null)
                    {
                        continue;
                    }
                }
                else
                {
                    // A nonzero byte becomes the mapped value, and the current descriptor is kept.
                    mapped = code;
                }
                this.GetGlyphs().Add(new bV(character, mapped, new RunMetrics(descriptor, this.GetFontSize(), this.GetLanguage(), this.GetLineBreaker(), this.GetNormalizedScale(), 0.0, this.GetIndent())));
            }
        }
        else
        {
            for (int index = 0; index < array.Length; index++)
            {
                int character = (int)array[index];
                // A high surrogate followed by a low surrogate is combined by CharClass2.Z into
                // one value, and the index skips the low half. A lone surrogate is processed as it
                // is. For example, "A" plus an emoji pair gives at most two entries.
                if (char.IsHighSurrogate((char)character) && index + 1 < array.Length && char.IsLowSurrogate(array[index + 1]))
                {
                    character = CharClass2.Z((char)character, array[index + 1]);
                    index++;
                }
                int codePoint;
                // Characters that O8.Z rejects are skipped. Later checks use codePoint, while the
                // range test below uses character.
                if (O8.Z(character, out codePoint))
                {
                    ColorValue face = this.fontSpec.Z();
                    // When GetFamilyName() is true and the character is above 255 or below 32, the
                    // face is replaced by ob.Z's choice from the alias families. That choice can
                    // be null, and the next check handles a null face.
                    if (face.Z().GetFamilyName() && ((character > 255) || character < 32))
                    {
                        string[] aliases;
                        if (Y1.Z(face.Z().GetFaceName(), out aliases))
                        {
                            face = ob.Z(from family in aliases.Select((string alias) => ResourceItems.C().FirstOrDefault((StyleSet candidate) => alias.Equals(candidate.Z(), StringComparison.InvariantCultureIgnoreCase))).OfType<StyleSet>()
                            from candidateFace in family.kcn()
                            select candidateFace, new bool?(face.Z().GetTypographicFace()), face.hgy(), face.hgz(), face.hha());
                        }
                    }
                    // When the face is null, or its source has kkf() set and kjk() does not list
                    // the code point, the fallback table is used. A code point missing from the
                    // table, or a null result from ob.Z, drops the character.
                    if (face == null || (face.Z().GetSource().kkf() && !face.Z().GetSource().kjk().Any((int value) => value == codePoint)))
                    {
                        StyleSet[] source;
                        if (!TextShaper.fallbackFamilies.Value.TryGetValue(codePoint, out source))
                        {
                            continue;
                        }
                        face = ob.Z(from family in source
                        from candidateFace in family.kcn()
                        select candidateFace, new bool?(this.fontSpec.Z().Z().GetTypographicFace()), this.fontSpec.Z().hgy(), this.fontSpec.Z().hgz(), this.fontSpec.Z().hha());
                        if (face == null)
                        {
                            continue;
                        }
                    }
                    double offset;
                    // An offset is taken from the requested font's source only when a non-Normal
                    // stretch was requested but the chosen face is Normal. Otherwise the offset is
                    // 0.
                    if (this.fontSpec.Z().hgy() != FontSlant.Normal && face.hgy() == FontSlant.Normal)
                    {
                        offset = this.fontSpec.Z().Z().GetSource().A();
                    }
                    else
                    {
                        offset = 0.0;
                    }
                    this.GetGlyphs().Add(new bV(character, new RunMetrics(face.Z(), this.GetFontSize(), this.GetLanguage(), this.GetLineBreaker(), this.GetNormalizedScale(), offset, this.GetIndent())));
                }
            }
        }
        return this;
    }
    public TextShaper AppendLineBreak()
    {
        // Adds a code 8232 entry with the current font and zero offset and indent. It has no
        // mapped value, unlike the byte-mapping path.
        this.GetGlyphs().Add(new bV(8232, new RunMetrics(this.fontSpec.Z().Z(), this.GetFontSize(), this.GetLanguage(), this.GetLineBreaker(), this.GetNormalizedScale(), 0.0, 0.0)));
        return this;
    }
    public TextShaper AppendTextLine(string text)
    {
        this.AppendText(text);
        // Adds the same entry that AppendLineBreak adds, after the text.
        this.GetGlyphs().Add(new bV(8232, new RunMetrics(this.fontSpec.Z().Z(), this.GetFontSize(), this.GetLanguage(), this.GetLineBreaker(), this.GetNormalizedScale(), 0.0, 0.0)));
        return this;
    }
    public TextShaper ClearGlyphs()
    {
        this.GetGlyphs().Clear();
        return this;
    }
    public TextLine GetShapedGlyph(int index, double width)
    {
        // An empty list makes every index out of range.
        if (index < 0 || index >= this.GetGlyphs().Count)
        {
            throw ExceptionFactory.OutOfRangeWithValue(new object[]
            {
                ResourceStringDecoder.GetString(508154496),
                index,
                0,
                this.GetGlyphs().Count - 1
            });
        }
        if (width < 0.0)
        {
            throw ExceptionFactory.OutOfRangeWithIndex(new object[]
            {
                ResourceStringDecoder.GetString(508154517),
                width,
                0
            });
        }
        // Asks the engine to shape from this index with a single width and keeps only the first
        // line. If the engine returns no lines, First throws.
        TextLine line = this.engine.ROFgZ(this.GetGlyphs(), index, this.GetSpacing(), new double[]
        {
            width
        }).First<TextLine>();
        // Left is the direction left as it is. Every other direction is aligned against the given
        // width.
        if (this.GetDirection() != OrientationKind.Left)
        {
            line.Align(this.GetDirection(), width);
        }
        if (this.GetMaxLineWidth() != null)
        {
            line.ApplyKerning(this.GetMaxLineWidth().Value);
        }
        return line;
    }
    internal TextLine[] ShapeGlyphs()
    {
        double[] array;
        // Uses the per-line sizes when they are set, and otherwise a single entry of the default
        // size.
        if (this.GetSizes() != null && this.GetSizes().Length != 0)
        {
            array = this.GetSizes();
        }
        else
        {
            array = new double[]
            {
                this.GetDefaultSize()
            };
        }
        TextLine[] lines = this.engine.ROFgZ(this.GetGlyphs(), 0, this.GetSpacing(), array).ToArray<TextLine>();
        int i = 0;
        while (i < lines.Length)
        {
            // Lines beyond the widths array reuse its last width. For example, sizes [100, 80]
            // with four lines gives widths 100, 80, 80, 80.
            double width = (i >= array.Length) ? array[array.Length - 1] : array[i];
            // With Full direction, the last line is not aligned. With every other direction, every
            // line is aligned.
            if (this.GetDirection() != OrientationKind.Full || i < lines.Length - 1)
            {
                lines[i].Align(this.GetDirection(), width);
            }
            if (this.GetMaxLineWidth() != null)
            {
                lines[i].ApplyKerning(this.GetMaxLineWidth().Value);
            }
            i++;
        }
        return lines;
    }
    public void Dispose()
    {
        // Repeated calls do nothing. Only the engine is released, and the glyph list stays as it
        // is.
        if (this.disposed)
        {
            return;
        }
        this.engine.Dispose();
        this.disposed = true;
        GC.SuppressFinalize(this);
    }
    public override string ToString()
    {
        // Passes the u() value of every glyph through CharClass2.Z and joins the resulting
        // characters into one string.
        return new string(CharClass2.Z(from glyph in this.GetGlyphs()
        select glyph.u()).ToArray<char>());
    }
}
