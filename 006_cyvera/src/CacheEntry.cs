/*
 * Tracks, per source font, which characters and glyph identifiers have been drawn and turns that
 * record into font dictionaries. Drawing calls enter through GetSubset. It sends a single
 * character in the 32–255 range with one glyph to a simple font built on first use, and anything
 * else to a composite font built the same way. Both paths record what they see in the shared
 * usedChars and glyphChars collections and set a dirty flag. WriteTables then reads those
 * collections to fill names, widths, Unicode maps and the font program, and clears the flag. It
 * must run after drawing, and it does nothing when nothing new was recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

internal sealed class CacheEntry
  {
    /// <summary>
    ///     The glyph identifiers in use, mapped to the characters they represent.
    /// </summary>
    private readonly Dictionary<int, char[]> glyphChars;

    /// <summary>
    ///     The characters that have been drawn.
    /// </summary>
    private readonly HashSet<char> usedChars;

    /// <summary>
    ///     The core <see cref="FontSpecial"/> font containing the element with which the instance of the <see cref="CacheEntry"/> was created.
    /// </summary>
    private FontSpecial? simpleFont;

    /// <summary>
    ///     The <see cref="PrefixDecoder"/> font derived from the instance.
    /// </summary>
    private PrefixDecoder? compositeFont;

    /// <summary>
    ///     Determines whether the instance has untracked changes.
    /// </summary>
    private bool isDirty;

    /// <summary>
    ///     Determines whether the embedded font program is subset.
    /// </summary>
    private bool subset;

    /// <summary>
    ///     Determines whether the font program is embedded.
    /// </summary>
    private bool embed;

    /// <summary>
    ///     The font containing the element with which the instance was created.
    /// </summary>
    private readonly FontDescriptor2 font;

    /// <summary>
    ///     The descriptor written for the font represented by the instance.
    /// </summary>
    private readonly FontDescriptor descriptor;

    /// <summary>
    ///     Initializes a new instance of the <see cref="CacheEntry"/> class.
    /// </summary>
    /// <param name="font">The font from which the instance will be created.</param>
    /// <param name="embed">Determines whether the font program is embedded.</param>
    /// <param name="subset">Determines whether the embedded font program is subset.</param>
    public CacheEntry(FontDescriptor2 font, bool embed, bool subset)
    {
      this.usedChars = new HashSet<char>();
      this.glyphChars = new Dictionary<int, char[]>();
      this.embed = embed;
      this.subset = subset;

      // The early return for a subset font still runs the finally block, so font and descriptor
      // are assigned on both paths.
      try
      {
        if (subset)
          return;

        for (var code = 0x20; code < 0x100; code++)
          this.usedChars.Add((char)code);
      }
      finally
      {
        this.font = font;
        this.descriptor = font.BuildDescriptor().CloneDescriptor();
      }
    }

    public FontDescriptor2 SourceFont() => this.font;

    /// <summary>
    ///     Returns <see cref="FontDescriptor"/> object representing the original font represented by the instance.
    /// </summary>
    /// <returns>The <see cref="FontDescriptor"/> object representing the original font represented by the instance.</returns>
    public FontDescriptor GetWriter() => this.descriptor;

    /// <summary>
    /// Example: code points [65] with one glyph go to BuildSingleGlyph, while [0x4E2D], or two code
    /// points with one glyph, go to BuildMultiGlyph.
    /// </summary>
    public FontFace GetSubset(int[] codePoints, Glyph[] glyphs) => codePoints.Length == 1 && glyphs.Length == 1 && codePoints[0] >= 32 && codePoints[0] < 256 ? this.BuildSingleGlyph(codePoints, glyphs) : this.BuildMultiGlyph(codePoints, glyphs);

    /// <summary>
    ///     Returns an <see cref="FontSpecial"/> font containing the element with which the instance was created.
    /// </summary>
    /// <param name="codePoints">The character codes that map to glyphs in the font.</param>
    /// <param name="glyphs">The glyphs in the font.</param>
    /// <returns>An <see cref="FontSpecial"/> font created from the element with which the instance was created.</returns>
    public FontSpecial BuildSingleGlyph(int[] codePoints, Glyph[] glyphs)
    {
      // Dirty is set only when something new is recorded, so redrawing known text leaves
      // WriteTables with nothing to do.
      if (this.usedChars.Add((char)codePoints[0]))
        this.isDirty = true;

      if (!this.glyphChars.ContainsKey(glyphs[0].Z()))
      {
        // Stored with no characters, so this glyph can get a width but never a Unicode entry.
        this.glyphChars.Add(glyphs[0].Z(), Array.Empty<char>());
        this.isDirty = true;
      }

      // The font is built once and cached. fVFgU on the source decides which factory builds it.
      return this.simpleFont ?? (this.simpleFont = this.SourceFont().fVFgU() ? FontBuilderFactory.Z(this) : StyleRule.FromSource(this));
    }

    /// <summary>
    /// Returns the same cached simple font, building it if needed, without recording any character.
    /// </summary>
    public FontSpecial GetOrBuildFontFile() => this.simpleFont ?? (this.simpleFont = this.SourceFont().fVFgU() ? FontBuilderFactory.Z(this) : StyleRule.FromSource(this));

    /// <summary>
    ///     Returns an <see cref="PrefixDecoder"/> font with the character codes and glyphs specified.
    /// </summary>
    /// <param name="codePoints">The character codes that map to glyphs in the font.</param>
    /// <param name="glyphs">The glyphs in the font.</param>
    /// <returns>An <see cref="PrefixDecoder"/> font created from the character codes and glyphs specified.</returns>
    public PrefixDecoder BuildMultiGlyph(int[] codePoints, Glyph[] glyphs)
    {
      foreach (var glyph in glyphs)
      {
        if (!this.glyphChars.ContainsKey(glyph.Z()))
        {
          // Every new glyph of the run gets the full character array from CharClass2.Z, so several
          // glyphs of one run map to the same characters.
          this.glyphChars.Add(glyph.Z(), CharClass2.Z(codePoints).ToArray());
          this.isDirty = true;
        }
      }

      return this.compositeFont ?? (this.compositeFont = PrefixDecoder.Z(this));
    }

    /// <summary>
    /// Returns the cached composite font, building it if needed, without recording glyphs.
    /// </summary>
    public PrefixDecoder GetCmap() => this.compositeFont ?? (this.compositeFont = PrefixDecoder.Z(this));

    /// <summary>
    /// The used set becomes exactly 0x20–0xFF, dropping characters outside it, and subset is
    /// cleared. The next WriteTables then sets the whole program and writes no tag.
    /// </summary>
    public void ResetToFullRange()
    {
      if (!this.subset)
        return;

      this.usedChars.Clear();
      for (var code = 0x20; code < 0x100; code++)
        this.usedChars.Add((char)code);

      this.isDirty = true;
      this.subset = false;
    }

    private static void WriteToUnicodeMap(XmlBinaryContent target, IDictionary<int, char[]> map)
    {
      using var stream = target.Open(OpenAccess.Write, OpenShare.None);
      using var writer = new StreamWriter(stream, Encoding.ASCII);

      writer.Write("/CIDInit /ProcSet findresource begin\n");
      writer.Write("12 dict begin\n");
      writer.Write("begincmap\n");

      // Glyphs with no characters are skipped and the rest are ordered by glyph id. Example: glyph
      // 36 with ['A'] is written as <0024> <0041>, and glyph 80 with 'f','i' as <0050> <00660069>.
      var array = map.Where(static pair => pair.Value.Length != 0).OrderBy(static pair => pair.Key).ToArray();

      writer.Write($"1 begincodespacerange\n<0000> <FFFF>\n{array.Length} beginbfchar\n");

      foreach (var entry in array)
        writer.Write($"<{entry.Key:x4}> <{string.Join(string.Empty, entry.Value.Select(static c => string.Format("{0:x4}", (int)c)))}>\n");

      writer.Write("endbfchar\nendcmap\n");
      writer.Write("CMapName currentdict /CMap defineresource pop\nend\nend\n");
    }

    /// <summary>
    ///     Updates the font dictionaries with the names, widths and character mappings in use, and sets the font program to embed.
    /// </summary>
    public void WriteTables()
    {
      if (!this.isDirty)
        return;

      // A composite font always gets its program set, even when embedding is off.
      var subsetInUse = this.embed || this.compositeFont is not null;

      if (this.SourceFont().fVFgU())
      {
        if (!this.SourceFont().GetFamilyName() && subsetInUse)
          this.GetWriter().SetProgram(this.SourceFont().GetSource());
      }
      else if (subsetInUse)
      {
        // When subsetting, only the glyph ids collected in glyphChars are passed to the program's
        // Z.
        this.GetWriter().SetProgram(this.subset ? this.SourceFont().GetSource().Z(new HashSet<int>(this.glyphChars.Keys)) : this.SourceFont().GetSource());
      }

      var baseFont = (string)null!;

      if (this.SourceFont().GetFamilyName())
      {
        baseFont = this.GetWriter().FamilyName;
      }
      else
      {
        if (this.subset && subsetInUse)
        {
          var random = new Random();
          // The tag is six random uppercase letters, a plus sign and the name from y(). A new tag
          // is drawn on every dirty write.
          baseFont = string.Concat(string.Join(string.Empty, Enumerable.Range(0, 6).Select(_ => ((char)random.Next(65, 91)).ToString())), "+", this.SourceFont().GetSource().y());
        }
        else
        {
          baseFont = this.SourceFont().GetSource().y();
        }

        this.GetWriter().FamilyName = baseFont;
      }

      if (this.simpleFont is not null)
      {
        var dictionary = NodeExtensions.ToKa(this.simpleFont);

        dictionary[PdfName.yh] = PdfName.Z(baseFont);

        // Glyph widths
        var array = DictionaryAccess.GetIndirectValue(dictionary, PdfName.dd, true, new[] { ObjectKind.Array }) as PdfArray;

        // An existing width array is cleared and refilled in place rather than replaced.
        if (array is null)
        {
          array = PdfArray.Z();
          dictionary[PdfName.dd] = array.yaFgZ(true);
        }
        else
        {
          array.Clear();
        }

        ColorFactory cmap;

        if (this.SourceFont().fVFgD())
        {
          // Only two specific fonts get an encoding here. For any other font this branch neither
          // writes nor removes a Unicode map.
          var @encoding = this.SourceFont() == ColorValue.p.Z() ? ColorFactory.M() : this.SourceFont() == ColorValue.O.Z() ? ColorFactory.m() : null;
          if (@encoding is not null)
          {
            // Maps each used code from 0x20 to 0xFF to the text its byte decodes to under that
            // encoding. The stream is removed when every decode is empty.
            var map = this.usedChars.Where(static c => c is >= (char)0x20 and < (char)0x100).ToDictionary(static c => (int)c, c => ObjectResolver.Z(@encoding, new[] { (byte)c }).ToCharArray());

            if (map.Any(static pair => pair.Value.Length != 0))
            {
              var stream = DictionaryAccess.GetIndirectValue(dictionary, PdfName.Sw, true, new[] { ObjectKind.Stream }) as XmlBinaryContent;

              if (stream is null)
              {
                stream = XmlBinaryContent.CreateEmpty();
                stream.Filters().Z(FilterLevel.Flate);
                dictionary[PdfName.Sw] = stream.yaFgZ(true);
              }

              CacheEntry.WriteToUnicodeMap(stream, map);
            }
            else
            {
              dictionary.Remove(PdfName.Sw);
            }
          }

          cmap = ColorFactory.u();
        }
        else if (this.SourceFont().GetFamilyName())
        {
          cmap = ColorFactory.y();
        }
        else
        {
          cmap = ColorFactory.y();
          dictionary[PdfName.QB] = PdfName.vd;
        }

        // codes holds the used characters converted through cmap. Its lowest and highest values
        // bound the width array.
        var codes = ObjectResolver.Z(cmap, new string(this.usedChars.ToArray()));

        // With no used characters, both bounds are written as 0 and no widths are added.
        if (codes.Length == 0)
        {
          dictionary[PdfName.GT] = PdfNumber.Z(0);
          dictionary[PdfName.y0] = PdfNumber.Z(0);
        }
        else
        {
          var firstChar = codes.Min();
          var lastChar = codes.Max();

          dictionary[PdfName.GT] = PdfNumber.Z(firstChar);
          dictionary[PdfName.y0] = PdfNumber.Z(lastChar);

          // The fallback width comes from kkg(0), or 1.0 when that is null, scaled by 1000 and
          // rounded away from zero, so 0.5555 gives 556.
          var defaultWidth = PdfNumber.Z((int)Math.Round(this.SourceFont().GetSource().kkg(0).GetValueOrDefault(1d) * 1000d, MidpointRounding.AwayFromZero));

          // Adds one entry per code from first to last. With codes 65–67 where only A and C are
          // used, the array becomes [wA, 0, wC].
          foreach (var @char in ObjectResolver.Z(cmap, Enumerable.Range(firstChar, lastChar - firstChar + 1).Select(static code => (byte)code).ToArray()).ToCharArray())
          {
            if (!this.usedChars.Contains(@char))
            {
              array.Add(PdfNumber.Z(0));
              continue;
            }

            // A used character with no glyph id, or whose glyph has no width, gets the fallback
            // width.
            var gidNullable = this.SourceFont().GetSource().Z((int)@char);
            if (gidNullable is { } gid)
            {
              var w = this.SourceFont().GetSource().kkg(gid);
              if (w is not null)
              {
                array.Add(PdfNumber.Z((int)Math.Round(w.Value * 1000d, MidpointRounding.AwayFromZero)));
                continue;
              }
            }

            array.Add(defaultWidth);
          }
        }

        this.simpleFont.GetBaseFontName();
      }

      if (this.compositeFont is not null)
      {
        var dictionary = NodeExtensions.ToKa(this.compositeFont);

        dictionary[PdfName.yh] = PdfName.Z(baseFont)!;

        var dictionary2 = this.compositeFont.Z();

        dictionary2[PdfName.yh] = PdfName.Z(baseFont)!;
        dictionary2[PdfName.H9] = PdfName.Ix;

        // Glyph widths
        var array = DictionaryAccess.GetIndirectValue(dictionary2, PdfName.Md, true, new[] { ObjectKind.Array }) as PdfArray;

        if (array is null)
        {
          array = PdfArray.Z();
          dictionary2[PdfName.Md] = array.yaFgZ(true);
        }
        else
        {
          array.Clear();
        }

        // Glyph 0 is skipped. Each glyph with a width adds its id and a one-element array, so
        // glyph 5 with width 0.6 adds 5 [600]. Widths keep three decimals.
        foreach (var kvp in this.glyphChars.Where(static pair => pair.Key > 0).OrderBy(static pair => pair.Key))
        {
          var nullable2 = this.SourceFont().GetSource().kkg(kvp.Key);
          if (nullable2 is not null)
          {
            array.Add(PdfNumber.Z(kvp.Key));

            array.Add(PdfArray.u(new[] { LiteralParser.hml(Math.Round(nullable2.Value * 1000d, 3, MidpointRounding.AwayFromZero)) }));
          }
        }

        // An empty width array is removed rather than left in the dictionary.
        if (array.Count == 0)
          dictionary2.Remove(PdfName.Md);

        if (this.glyphChars.Any(static pair => pair.Value.Length != 0))
        {
          var stream = DictionaryAccess.GetIndirectValue(dictionary, PdfName.Sw, true, new[] { ObjectKind.Stream }) as XmlBinaryContent;

          if (stream is null)
          {
            stream = XmlBinaryContent.CreateEmpty();
            stream.Filters().Z(FilterLevel.Flate);
            dictionary[PdfName.Sw] = stream.yaFgZ(true);
          }

          CacheEntry.WriteToUnicodeMap(stream, this.glyphChars);
        }
        else
        {
          dictionary.Remove(PdfName.Sw);
        }

        this.compositeFont.GetBaseFontName();
      }

      // Cleared only after every step completes, so an exception midway leaves the entry dirty for
      // the next call.
      this.isDirty = false;
    }
  }
