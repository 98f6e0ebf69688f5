/*
 * Turns single command-line arguments into typed settings for PDF-to-image and page/text rendering
 * options. An argument is either a bare flag ("-x" or "--name") or a value option ("-x=value" or
 * "--name=value"). Every typed Get method first calls GetOptionStrValue and returns null when the
 * argument is not that option. Otherwise it maps the text to a number, enum or settings object,
 * and most also return null for text they cannot read. The class holds no fields, so its methods
 * can be called in any order on each argument. Several parsers use zero or Color.Empty to mean
 * "auto".
 */
using System;
using System.Drawing.Imaging;
using CImageOptions = PrivovanSoft.PdfFocus.CImageOptions;
using PageSetting = PrivovanSoft.RenlaZa.PageSetting;
using Sizes = PrivovanSoft.RenlaZa.Sizes;
using TextSetting = PrivovanSoft.RenlaZa.TextSetting;

namespace FenriTo
{
    internal class CmdlineOptionHelper
    {
        /// <summary>
        /// Matches only bare flags: the whole argument must equal "-short" or "--long", ignoring
        /// case, so "-v=1" does not count here. The length check makes an empty argument false at
        /// once.
        /// </summary>
        public bool HasOption(string arg, string optionShort, string optionLong)
        {
            return (arg.Length > 0 &&
                     (arg.Equals("-" + optionShort, StringComparison.OrdinalIgnoreCase) ||
                      arg.Equals("--" + optionLong, StringComparison.OrdinalIgnoreCase)));
        }
        /// <summary>
        /// Returns the text after "=" for "-short=..." or "--long=..." and null when neither prefix
        /// matches. The short form is tested first, and an empty option name skips that form.
        /// StartsWith is called without a comparison argument, so unlike HasOption the prefix is
        /// case-sensitive. "-o=" yields an empty string, not null.
        /// </summary>
        public string GetOptionStrValue(string arg, string optionShort, string optionLong)
        {
            if (optionShort.Length > 0 && arg.StartsWith("-" + optionShort + "="))
            {
                // Skips the dash, the name and "=": for short "o" and "-o=out.pdf", Substring(3)
                // gives "out.pdf".
                return arg.Substring(optionShort.Length + 2);
            }
            if (optionLong.Length > 0 && arg.StartsWith("--" + optionLong + "="))
            {
                // Two dashes plus "=" make the offset name length + 3: "--dpi=300" with "dpi"
                // gives Substring(6) = "300".
                return arg.Substring(optionLong.Length + 3);
            }
            return null;
        }
        /// <summary>
        /// Three results: null only when the argument is not this option, true for "1" or "true" in
        /// any case, and false for any other value. So "yes" and an empty value both give false.
        /// </summary>
        public bool? GetOptionBoolValue(string arg, string optionShort, string optionLong)
        {
            string strOptExt = this.GetOptionStrValue(arg, optionShort, optionLong);
            if (strOptExt == null)
            {
                return null;
            }
            else if (strOptExt.Equals("1") || strOptExt.Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Same as the bool reader but with a third state: "auto" in any case is checked first and
        /// gives Auto. "1" or "true" gives True, and anything else, including an empty value, gives
        /// False.
        /// </summary>
        public BoolWithAuto? GetOptionBoolWithAutoValue(string arg, string optionShort, string optionLong)
        {
            string strOptExt = this.GetOptionStrValue(arg, optionShort, optionLong);
            if (strOptExt == null)
            {
                return null;
            }
            else if (strOptExt.Equals("auto", StringComparison.OrdinalIgnoreCase))
            {
                return BoolWithAuto.Auto;
            }
            else if (strOptExt.Equals("1") || strOptExt.Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                return BoolWithAuto.True;
            }
            else
            {
                return BoolWithAuto.False;
            }
        }
        /// <summary>
        /// Null means either that the argument is a different option or that its value did not
        /// parse, so callers cannot tell the two apart from the result.
        /// </summary>
        public int? GetOptionIntValue(string arg, string optionShort, string optionLong)
        {
            string strOptExt = this.GetOptionStrValue(arg, optionShort, optionLong);
            if (strOptExt == null)
            {
                return null;
            }
            else
            {
                int intOpt;
                // NumberStyles.Any with the invariant culture accepts forms such as "1,000"
                // (thousands separator, read as 1000), leading/trailing spaces or a leading sign.
                // A value outside the Int32 range fails and gives null.
                if (Int32.TryParse(strOptExt, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out intOpt))
                {
                    return intOpt;
                }
                return null;
            }
        }
        /// <summary>
        /// Reads a "a,b" pair such as "640,480" into (640, 480). Only the first two parts are used,
        /// so "1,2,3" gives (1, 2). Any part that fails to parse gives null.
        /// </summary>
        public Tuple<int, int> GetOptionIntTupleValue(string arg, string optionShort, string optionLong)
        {
            string strOptExt = this.GetOptionStrValue(arg, optionShort, optionLong);
            if (strOptExt == null)
            {
                return null;
            }
            // Empty parts are dropped, so ",5" leaves one part and gives null, while "5,,6" still
            // gives (5, 6). Because the split comes first, a thousands separator inside a number
            // cannot survive: "1,000,2" gives (1, 0).
            string[] strOptExtL = strOptExt.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (strOptExtL.Length < 2)
            {
                return null;
            }

            int intOpt1;
            int intOpt2;
            if (Int32.TryParse(strOptExtL[0], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out intOpt1) &&
                Int32.TryParse(strOptExtL[1], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out intOpt2))
            {
                return new Tuple<int, int>(intOpt1, intOpt2);
            }

            return null;
        }
        /// <summary>
        /// Invariant culture means "." is the decimal point: "1.5" reads as 1.5, and "1,5" reads as
        /// 15 because the comma is taken as a thousands separator.
        /// </summary>
        public float? GetOptionFloatValue(string arg, string optionShort, string optionLong)
        {
            string strOptExt = this.GetOptionStrValue(arg, optionShort, optionLong);
            if (strOptExt == null)
            {
                return null;
            }
            else
            {
                float fltOpt;
                if (Single.TryParse(strOptExt, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out fltOpt))
                {
                    return fltOpt;
                }
                return null;
            }
        }
        /// <summary>
        /// Same splitting rules as the int pair. With "." as the decimal point, "0.5,1.25" gives
        /// (0.5, 1.25). Fewer than two non-empty parts or a bad number gives null.
        /// </summary>
        public Tuple<float, float> GetOptionFloatTupleValue(string arg, string optionShort, string optionLong)
        {
            string strOptExt = this.GetOptionStrValue(arg, optionShort, optionLong);
            if (strOptExt == null)
            {
                return null;
            }
            string[] strOptExtL = strOptExt.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (strOptExtL.Length < 2)
            {
                return null;
            }

            float fltOpt1;
            float fltOpt2;
            if (Single.TryParse(strOptExtL[0], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out fltOpt1) &&
                Single.TryParse(strOptExtL[1], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out fltOpt2))
            {
                return new Tuple<float, float>(fltOpt1, fltOpt2);
            }

            return null;
        }
        /// <summary>
        /// Double version of the float reader with the same culture and style: "72.5" gives 72.5
        /// and unreadable text gives null.
        /// </summary>
        public double? GetOptionDoubleValue(string arg, string optionShort, string optionLong)
        {
            string strOptExt = this.GetOptionStrValue(arg, optionShort, optionLong);
            if (strOptExt == null)
            {
                return null;
            }
            else
            {
                double dblOpt;
                if (Double.TryParse(strOptExt, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out dblOpt))
                {
                    return dblOpt;
                }
                return null;
            }
        }
        /// <summary>
        /// "2.5,3" gives (2.5, 3.0). As with the other pair readers, only the first two non-empty
        /// parts count and any parse failure returns null.
        /// </summary>
        public Tuple<double, double> GetOptionDoubleTupleValue(string arg, string optionShort, string optionLong)
        {
            string strOptExt = this.GetOptionStrValue(arg, optionShort, optionLong);
            if (strOptExt == null)
            {
                return null;
            }
            string[] strOptExtL = strOptExt.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (strOptExtL.Length < 2)
            {
                return null;
            }

            double dblOpt1;
            double dblOpt2;
            if (Double.TryParse(strOptExtL[0], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out dblOpt1) &&
                Double.TryParse(strOptExtL[1], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out dblOpt2))
            {
                return new Tuple<double, double>(dblOpt1, dblOpt2);
            }

            return null;
        }
        /// <summary>
        /// Maps six fixed names, ignoring case, to colour depths: "bw1", "gray8", "gray24",
        /// "gray32", "rgb24", "rgb32". Any other text, such as "rgb16", gives null rather than a
        /// default.
        /// </summary>
        public CImageOptions.eColorDepth? GetOptionColorDepthValue(string arg, string optionShort, string optionLong)
        {
            string strOptExt = this.GetOptionStrValue(arg, optionShort, optionLong);
            if (strOptExt == null)
            {
                return null;
            }
            else if (strOptExt.Equals("bw1", StringComparison.OrdinalIgnoreCase))
            {
                return CImageOptions.eColorDepth.BlackWhite1bpp;
            }
            else if (strOptExt.Equals("gray8", StringComparison.OrdinalIgnoreCase))
            {
                return CImageOptions.eColorDepth.Grayscale8bpp;
            }
            else if (strOptExt.Equals("gray24", StringComparison.OrdinalIgnoreCase))
            {
                return CImageOptions.eColorDepth.Grayscale24bpp;
            }
            else if (strOptExt.Equals("gray32", StringComparison.OrdinalIgnoreCase))
            {
                return CImageOptions.eColorDepth.Grayscale32bpp;
            }
            else if (strOptExt.Equals("rgb24", StringComparison.OrdinalIgnoreCase))
            {
                return CImageOptions.eColorDepth.Rgb24bpp;
            }
            else if (strOptExt.Equals("rgb32", StringComparison.OrdinalIgnoreCase))
            {
                return CImageOptions.eColorDepth.Rgb32bpp;
            }
            return null;
        }
        /// <summary>
        /// Maps "lzw", "ccitt3" and "ccitt4" to the GDI+ TIFF compression encoder values. Unknown
        /// names give null.
        /// </summary>
        public EncoderValue? GetOptionTiffCompressionValue(string arg, string optionShort, string optionLong)
        {
            string strOptExt = this.GetOptionStrValue(arg, optionShort, optionLong);
            if (strOptExt == null)
            {
                return null;
            }
            else if (strOptExt.Equals("lzw", StringComparison.OrdinalIgnoreCase))
            {
                return EncoderValue.CompressionLZW;
            }
            else if (strOptExt.Equals("ccitt3", StringComparison.OrdinalIgnoreCase))
            {
                return EncoderValue.CompressionCCITT3;
            }
            else if (strOptExt.Equals("ccitt4", StringComparison.OrdinalIgnoreCase))
            {
                return EncoderValue.CompressionCCITT4;
            }
            return null;
        }
        /// <summary>
        /// Accepts a digit or a word for each orientation. The digits use exact ordinal equality,
        /// so "00" or " 1" match nothing and give null.
        /// </summary>
        public PageSetting.Orientations? GetOptionPageOrientationValue(string arg, string optionShort, string optionLong)
        {
            string strOptExt = this.GetOptionStrValue(arg, optionShort, optionLong);
            if (strOptExt == null)
            {
                return null;
            }
            else if (strOptExt.Equals("0") || strOptExt.Equals("portrait", StringComparison.OrdinalIgnoreCase))
            {
                return PageSetting.Orientations.Portrait;
            }
            else if (strOptExt.Equals("1") || strOptExt.Equals("landscape", StringComparison.OrdinalIgnoreCase))
            {
                return PageSetting.Orientations.Landscape;
            }
            else if (strOptExt.Equals("2") || strOptExt.Equals("auto", StringComparison.OrdinalIgnoreCase))
            {
                return PageSetting.Orientations.Auto;
            }
            return null;
        }
        /// <summary>
        /// Reads a width/height pair where zero stands for "auto". Each part must be "auto", a
        /// number equal to zero, or a number with an "mm", "px" or "in" suffix, e.g. "210mm,297mm"
        /// or "8.5in,11in". A plain non-zero number such as "100,200" has no unit and gives null.
        /// </summary>
        public Tuple<Sizes, Sizes> GetOptionPageSizesValue(string arg, string optionShort, string optionLong)
        {
            string strOptExt = this.GetOptionStrValue(arg, optionShort, optionLong);
            if (strOptExt == null)
            {
                return null;
            }

            // Checked before splitting, because "auto" alone is one part and would fail the
            // two-part check below.
            if (strOptExt.Equals("auto", StringComparison.OrdinalIgnoreCase))
            {
                return new Tuple<Sizes, Sizes>(Sizes.FromMm(0), Sizes.FromMm(0));
            }

            string[] strOptExtL = strOptExt.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (strOptExtL.Length < 2)
            {
                return null;
            }

            Sizes size1;
            Sizes size2;
            float fltVal;

            // Zero needs no unit, since "0" and "auto" both become FromMm(0). "0mm" does not parse
            // as a bare number, so it goes to the mm branch and gives the same FromMm(0).
            if (strOptExtL[0].Equals("auto", StringComparison.OrdinalIgnoreCase) ||
                (Single.TryParse(strOptExtL[0], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out fltVal) && fltVal == 0))
            {
                size1 = Sizes.FromMm(0);
            }
            else if (strOptExtL[0].EndsWith("mm", StringComparison.OrdinalIgnoreCase) &&
                Single.TryParse(strOptExtL[0].Substring(0, strOptExtL[0].Length - 2), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out fltVal))
            {
                size1 = Sizes.FromMm(fltVal);
            }
            else if (strOptExtL[0].EndsWith("px", StringComparison.OrdinalIgnoreCase) &&
                Single.TryParse(strOptExtL[0].Substring(0, strOptExtL[0].Length - 2), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out fltVal))
            {
                size1 = Sizes.FromPix(fltVal);
            }
            else if (strOptExtL[0].EndsWith("in", StringComparison.OrdinalIgnoreCase) &&
                Single.TryParse(strOptExtL[0].Substring(0, strOptExtL[0].Length - 2), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out fltVal))
            {
                size1 = Sizes.FromInch(fltVal);
            }
            else
            {
                return null;
            }

            // The second part runs the same checks. If the first part was already rejected, the
            // method has returned before this point.
            if (strOptExtL[1].Equals("auto", StringComparison.OrdinalIgnoreCase) ||
                (Single.TryParse(strOptExtL[1], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out fltVal) && fltVal == 0))
            {
                size2 = Sizes.FromMm(0);
            }
            else if (strOptExtL[1].EndsWith("mm", StringComparison.OrdinalIgnoreCase) &&
                Single.TryParse(strOptExtL[1].Substring(0, strOptExtL[1].Length - 2), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out fltVal))
            {
                size2 = Sizes.FromMm(fltVal);
            }
            else if (strOptExtL[1].EndsWith("px", StringComparison.OrdinalIgnoreCase) &&
                Single.TryParse(strOptExtL[1].Substring(0, strOptExtL[1].Length - 2), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out fltVal))
            {
                size2 = Sizes.FromPix(fltVal);
            }
            else if (strOptExtL[1].EndsWith("in", StringComparison.OrdinalIgnoreCase) &&
                Single.TryParse(strOptExtL[1].Substring(0, strOptExtL[1].Length - 2), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out fltVal))
            {
                size2 = Sizes.FromInch(fltVal);
            }
            else
            {
                return null;
            }

            return new Tuple<Sizes, Sizes>(size1, size2);
        }
        /// <summary>
        /// Takes one value for all margins, not a pair. "auto" or a bare zero calls Auto(), "10mm"
        /// calls Mm(10) and "0.5in" calls Inch(0.5). There is no "px" form here, so "20px" gives
        /// null, as does a bare non-zero number.
        /// </summary>
        public PageSetting.Margins GetOptionPageMarginsValue(string arg, string optionShort, string optionLong)
        {
            string strOptExt = this.GetOptionStrValue(arg, optionShort, optionLong);
            if (strOptExt == null)
            {
                return null;
            }

            PageSetting.Margins resMargins;
            float fltVal;

            // A bare "0" selects Auto(), but "0mm" fails the bare-number parse and reaches the mm
            // branch, giving Mm(0) instead.
            if (strOptExt.Equals("auto", StringComparison.OrdinalIgnoreCase) ||
                (Single.TryParse(strOptExt, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out fltVal) && fltVal == 0))
            {
                resMargins = new PageSetting.Margins();
                resMargins.Auto();
            }
            else if (strOptExt.EndsWith("mm", StringComparison.OrdinalIgnoreCase) &&
                Single.TryParse(strOptExt.Substring(0, strOptExt.Length - 2), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out fltVal))
            {
                resMargins = new PageSetting.Margins();
                resMargins.Mm(fltVal);
            }
            else if (strOptExt.EndsWith("in", StringComparison.OrdinalIgnoreCase) &&
                Single.TryParse(strOptExt.Substring(0, strOptExt.Length - 2), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out fltVal))
            {
                resMargins = new PageSetting.Margins();
                resMargins.Inch(fltVal);
            }
            else
            {
                return null;
            }

            return resMargins;
        }
        /// <summary>
        /// "auto" gives Color.Empty as its marker. Any other text goes to ColorTranslator.FromHtml,
        /// which reads HTML forms such as "#FF0000" or known colour names; a value it can't read gives null.
        /// </summary>
        public System.Drawing.Color? GetOptionFontColorValue(string arg, string optionShort, string optionLong)
        {
            string strOptExt = this.GetOptionStrValue(arg, optionShort, optionLong);
            if (strOptExt == null)
            {
                return null;
            }
            else if (strOptExt.Equals("auto", StringComparison.OrdinalIgnoreCase))
            {
                return System.Drawing.Color.Empty;
            }

            // FromHtml reports unreadable text by throwing, and catching every exception keeps
            // this method in line with the others, which signal bad values by returning null.
            try
            {
                return System.Drawing.ColorTranslator.FromHtml(strOptExt);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// "auto" becomes 0, so callers must read 0 as the automatic size. A negative number such
        /// as "-3" fails the range check and gives null, the same as unreadable text.
        /// </summary>
        public int? GetOptionFontSizeValue(string arg, string optionShort, string optionLong)
        {
            string strOptExt = this.GetOptionStrValue(arg, optionShort, optionLong);
            if (strOptExt == null)
            {
                return null;
            }
            else if (strOptExt.Equals("auto", StringComparison.OrdinalIgnoreCase))
            {
                return 0;
            }
            else
            {
                int intVal;
                if (Int32.TryParse(strOptExt, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out intVal) && intVal >= 0)
                {
                    return intVal;
                }
                return null;
            }
        }
        /// <summary>
        /// Three forms: "auto" gives Auto(), "AF:name" picks a built-in Type1 face, and any other
        /// non-empty text is passed to Custom as a TrueType font name, e.g. "Arial" gives
        /// Custom("Arial"). An empty value matches none of these and gives null.
        /// </summary>
        public TextSetting.FontFaces GetOptionFontFaceValue(string arg, string optionShort, string optionLong)
        {
            string strOptExt = this.GetOptionStrValue(arg, optionShort, optionLong);
            if (strOptExt == null)
            {
                return null;
            }
            else if (strOptExt.Equals("auto", StringComparison.OrdinalIgnoreCase))
            {
                TextSetting.FontFaces resVal = new TextSetting.FontFaces();
                resVal.Auto();
                return resVal;
            }
            else
            {
                // Basic fonts (Type1 font)
                if (strOptExt.StartsWith("AF:", StringComparison.OrdinalIgnoreCase))
                {
                    // Drops the three prefix characters: "AF:Helvetica" leaves "Helvetica", which
                    // is then compared ignoring case.
                    strOptExt = strOptExt.Substring(3);

                    TextSetting.FontFaces resVal = new TextSetting.FontFaces();
                    if (strOptExt.Equals("courier", StringComparison.OrdinalIgnoreCase))
                    {
                        resVal.Courier();
                    }
                    else if (strOptExt.Equals("helvetica", StringComparison.OrdinalIgnoreCase))
                    {
                        resVal.Helvetica();
                    }
                    else if (strOptExt.Equals("symbol", StringComparison.OrdinalIgnoreCase))
                    {
                        resVal.Symbol();
                    }
                    else if (strOptExt.Equals("timesnewroman", StringComparison.OrdinalIgnoreCase))
                    {
                        resVal.TimesNewRoman();
                    }
                    else if (strOptExt.Equals("zapfdingbats", StringComparison.OrdinalIgnoreCase))
                    {
                        resVal.ZapfDingbats();
                    }
                    else
                    {// Auto is default.
                        // Unlike the other readers, an unknown built-in name such as "AF:Arial"
                        // does not give null; it falls back to Auto().
                        resVal.Auto();
                    }

                    return resVal;
                }

                // TrueType fonts
                if (strOptExt.Length > 0)
                {
                    TextSetting.FontFaces resVal = new TextSetting.FontFaces();
                    resVal.Custom(strOptExt);
                    return resVal;
                }
            }

            return null;
        }
        /// <summary>
        /// Maps "auto", "left", "center", "right" and "justify", ignoring case, to a new Alignments
        /// object with the matching call. Each call builds its own object, and any other word gives
        /// null.
        /// </summary>
        public TextSetting.Alignments GetOptionTextAlignmentValue(string arg, string optionShort, string optionLong)
        {
            string strOptExt = this.GetOptionStrValue(arg, optionShort, optionLong);
            if (strOptExt == null)
            {
                return null;
            }
            else if (strOptExt.Equals("auto", StringComparison.OrdinalIgnoreCase))
            {
                TextSetting.Alignments resVal = new TextSetting.Alignments();
                resVal.Auto();
                return resVal;
            }
            else if (strOptExt.Equals("left", StringComparison.OrdinalIgnoreCase))
            {
                TextSetting.Alignments resVal = new TextSetting.Alignments();
                resVal.Left();
                return resVal;
            }
            else if (strOptExt.Equals("center", StringComparison.OrdinalIgnoreCase))
            {
                TextSetting.Alignments resVal = new TextSetting.Alignments();
                resVal.Center();
                return resVal;
            }
            else if (strOptExt.Equals("right", StringComparison.OrdinalIgnoreCase))
            {
                TextSetting.Alignments resVal = new TextSetting.Alignments();
                resVal.Right();
                return resVal;
            }
            else if (strOptExt.Equals("justify", StringComparison.OrdinalIgnoreCase))
            {
                TextSetting.Alignments resVal = new TextSetting.Alignments();
                resVal.Justify();
                return resVal;
            }

            return null;
        }
    }
}
