using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

namespace FenriTo
{
    class FenriTo
    {
        private enum FileFormat
        {
            PDF, DOCX, XLS, TXT, RTF, HTML, XML, PNG, JPEG, BMP, TIFF, Unknown            
        };

        enum ParseCmdArgsState
        {
            ParseOptions, ParseInputFilename, ParseOutputFilename, DoneSuccess, DoneFailed 
        }

        public enum Status
        {
            Ok = 0,
            Error_ParseCmdline_TooFewArgs = -1000,
            Error_ParseCmdline_InvalidArgs,
            Error_CheckParams_InputFileNotFound = -2000,
            Error_CheckParams_InvalidInputFileFormat,
            Error_CheckParams_InvalidOutputFileFormat,
            Error_CheckParams_InputOutputFileFormatMustDiffer,
            Error_CheckParams_InputOutputFileMustDiffer,
            Error_CheckParams_OutputFileAlreadyExist,
            Error_CheckParams_OperationNotAllowed,
            Error_CheckParams_InvalidImageFormat,
            Error_Convert_NotSupported = -3000,
            Error_Convert_OpenInputFileFailed,
            Error_Convert_UnableToCreateOutputFile,
            Error_Convert_ConversionFailed,
            Error_Convert_UnableToFindUniqueOutputFilename,
            Error_Convert_Unknown
        }

        // The input file name.
        private FileFormat inputFileFormat = FileFormat.Unknown;
        private string inputFilename = "";

        // The output file name.
        private FileFormat outputFileFormat = FileFormat.Unknown;
        private string outputFilename = "";

        // Overwrite existing output files.
        private bool overwriteOutput = false;

        // Lets you specify a license key explicitly (base64 encoded).
        private string licence = null;

        // Specifies which pages of the input document should be used.
        private string pageRange = null;

        // Specify a password to decrpyt an encrpyted PDF document.
        private string password = null;

        // Hide vector graphics located on the source PDF page in the output.
        private bool skipVector = false;

        // Remove Images located on the source PDF page in the output.
        private bool skipImages = false;

        // Join adjacent images.
        private bool joinAdjacentImages = false;

        // Font embedding settings.
        private BoolWithAuto fontEmbedding = BoolWithAuto.Auto;

        // Multi page tiff
        private bool multiPageTiff = false;


        // How to render the words (Flowing, Exact, Continuous).
        // CWordOptions.RenderMode

        private PrivovanSoft.PdfFocus.CWordOptions wordOpts = new PrivovanSoft.PdfFocus.CWordOptions()
        {

            // "Flowing (editable text - best)",
            RenderMode = PrivovanSoft.PdfFocus.CWordOptions.eRenderMode.Flowing,

            // Do not automatically detect tables.
            DetectTables = false,

            // Do preserve char scale and spacing.
            KeepCharScaleAndSpacing = true,

            // Do not show invislble text.
            ShowInvisibleText = false,
        };

        private PrivovanSoft.PdfFocus.CExcelOptions excelOpts = new PrivovanSoft.PdfFocus.CExcelOptions()
        {
            CultureInfo = (CultureInfo)CultureInfo.CurrentCulture.Clone(),

            // Convert Non Tabular Data to Spreadsheet.
            ConvertNonTabularDataToSpreadsheet = true,

            LeftIndent = 0,
            TopIndent = 0,

            PreservePageLayout = true,
            SingleSheet = false,
            SpacingBetweenTables = 1,
        };

        // The default color depth in image output mode.
        private PrivovanSoft.PdfFocus.CImageOptions imgOpts = new PrivovanSoft.PdfFocus.CImageOptions()
        {

            // "TrueColor (24 bit)",
            ColorDepth = PrivovanSoft.PdfFocus.CImageOptions.eColorDepth.TrueColor,

            // "200",
            Dpi = 200,

            // Default range is 90
            JpegQuality = 90,

            // Render Text Data.
            RenderTextualData  = true,

            // "LZW (Lossles)",
            TiffCompressionType = System.Drawing.Imaging.EncoderValue.CompressionLZW
        };

        // PDF Compression.
        private bool pdfOpts_compression = true; 

        // After pdf Compression image quality.
        private int pdfOpts_imgQuality = 100;

        // Embed All Fonts.
        private bool pdfOpts_embedFonts = false;

        /*
         * Producer metadata value (base64 encoded). This value is empty by default.
         */
        private const string pdfOpts_producer = "";

        /* 
         * Extract images from input to output.
         * 
         * This only works with input PDF. It is used when output is an image format like PNG, JPEG, BMP or TIFF.
         * 
         */
        // extractImages: Extract Images instead of converting the PDF into
        // an image. Only when the input format is PDF and the output
        // format is PNG, JPEG, BMP or single page TIFF.
        private bool extractImages = false;

        // Extract Images, replace Complex Vector Graphic with Raster Graphic.
        // Only valid when extractImages is true.
        private bool extractImages_RasterizeComplexGraphics = false;

        private System.Nullable<Size> extractImages_MinSize = null;
        private System.Nullable<Size> extractImages_MaxSize = null;

        // Page Options - Page Orientation.
        private PrivovanSoft.RenlaZa.PageSetting.Orientations? pageOpts_Orientation = null;

        // Page Options - size Options.
        private Tuple<PrivovanSoft.RenlaZa.Sizes, PrivovanSoft.RenlaZa.Sizes> pageOpts_Size = null;

        // Page Margins.
        private PrivovanSoft.RenlaZa.PageSetting.Margins pageOpts_MarginLeft = null, pageOpts_MarginTop = null, pageOpts_MarginRight = null, pageOpts_MarginBottom = null;

        // Text Alignment
        private PrivovanSoft.RenlaZa.TextSetting.Alignments txtOpts_Alignments = null;

        // Font Colors.
        private System.Nullable<Color> txtOpts_FontColor = null;

        // Font size.
        private System.Nullable<Int32> txtOpts_FontSize = null;

        // Font Face.
        private PrivovanSoft.RenlaZa.TextSetting.FontFaces txtOpts_FontFace = null;

        // Scale Line spacing.
        // Scale Text size.
        private System.Nullable<float> txtOpts_Scale_LineSpace = null, txtOpts_Scale_TextSize = null;

        // Helper to print the usage message.
        public void PrintUsage(TextWriter tw)
        {
            tw.WriteLine(System.Text.RegularExpressions.Regex.Replace(@"
             * Usage: FenriTo input-file output-filename [options]
             *
             * input-file       Name of the input file.
             * output-file      Name of the output file.
             * 
             * --help, -h
             * 
             *      Display usage info.
             * 
             * --in-fmt INPUT_FMT, -if INPUT_FMT
             * 
             *      Explicit input file format. If no format is specified it is guessed from the filename extension. Valid values are PDF, DOCX, or TXT.
             * 
             * --out-fmt OUTPUT_FMT, -of OUTPUT_FMT
             * 
             *      Explicit output file format. If no format is specified it is guessed from the filename extension. Valid values are PDF, DOCX, XLS, or TXT.
             *      
             * --overwrite, -ow
             *      
             *      Overwrite existing output files. If not set and if the output file already exists the program is terminated. And nothing is changed or overwritten.
             * 
             * --licence LICENCE, -l LICENCE
             * 
             *      Specifies the license information. This allows you to specify a license key explicitly: On Unices specifying a license via enviroment variable currently does not work.
             * 
             * --page-range PAGERANGE, -pr PAGERANGE
             *     
             *      Specifies which pages of the input document should be used. The valid Syntax for PAGERANGE is: start[-end]{ start[-end]}
             *      if start is less than 1 it and start is greater or equal to 1 it is set to 1. if end is less then start its value is swapped with start.
             *      if end is missing its set to start. Valid examples are: '1,2,3,4,5' '1-5' '1-5 1-5 10-15 30 5-10'.
             *      If not set all pages are rendered.
             * 
             * --password PASSWORD, -p PASSWORD
             * 
             *      Password to encrypt or to access a pdf document.
             * 
             * --skip-images, -ski
             * 
             *      Remove Images located on the source PDF page in the output.
             * 
             * --skip-vector, -skv
             * 
             *      Hide vector graphics located on the source PDF page in the output.
             * 
             * --join-adj-images, -jai
             * 
             *      Join adjacent images. This slows the output down, but produces less and larger output images. Can cause problems with background graphics.
             * 
             * --font-embed, -fe FONT_EMBEDDING
             * 
             *      If the font should be embeded or not. FONT_EMBEDDING must be one of True, Auto or False.
             *      If set to 'True' fonts are being embedded into the output.
             *      If set to 'Auto' PDF fonts are being embedded into PDF output and word and excel TrueType font is being embedded into the output.
             *      If set to 'False'  font are never being embedded into the output.
             *      The default is 'Auto'
             * 
             * --render-mode RENDERMODE, -rm RENDERMODE
             * 
             *      Specify the rendering mode to use for word output. Valid values are Flowing, Exact and Continuous.
             *      The output preserves layout but doesn't have editable text
             *      Use Exact mode it the output looks wrong.
             * 
             * --detect-tables, -dt
             * 
             *      Enable detection of tables. Improves some ocurrencies of word output, but can also create messy results.
             * 
             * --keep-char-scale-spacing, -kcss
             * 
             *      Use different character sizes inside a row. Recommended for tables with varying character sizes and somewhat messy layout. Can scatter paragraphs.
             * 
             * --show-invisible-text, -sit
             * 
             *      If set shows text rendered in transparent color.
             * 
             * --culture CULTURE, -cu CULTURE
             * 
             *      The culture info content. See https://msdn.microsoft.com/de-de/library/ee825488(v=cs.20).aspx for an overview. Valid values are f.E. en-US and de-DE
             *      Has only influence if output format is Excel.
             * 
             * --nr-dec-sep NUMBER_DECIMAL_SEPARATOR, -nds NUMBER_DECIMAL_SEPARATOR
             * 
             *      If set numbers written to an excel file will use the supplied number decimal separator. E.g '.'.
             *      Has only influence if output format is Excel.
             * 
             * --nr-group-sep NUMBER_GROUP_SEPARATOR, -ngs NUMBER_GROUP_SEPARATOR
             * 
             *      If set numbers written to an excel file will use the supplied number group separator. E.g ','.
             *      Has only influence if output format is Excel.
             * 
             * --left-ident LEFT_IDENT, -li LEFT_IDENT
             * 
             *      Extraction of data to Excel; set Left indent for tables. Should be not less than 0.
             *      Has no effect if layout is not preserved.
             *      Has only influence if output format is Excel.
             * 
             * --top-ident TOP_IDENT, -ti TOP_IDENT
             * 
             *      Extraction of data to Excel; set Top indent for tables. Should be not less than 0.
             *      Has no effect if layout is not preserved.
             *      Has only influence if output format is Excel.
             * 
             * --space-rows SPACING_BETWEEN_TABLE_ROWS, -sr SPACING_BETWEEN_TABLE_ROWS
             * 
             *      Extraction of data to Excel; set Spacing between tables. Should be not less than 0.
             *      Has no effect if layout is not preserved.
             *      Has only influence if output format is Excel.
             * 
             * --preserve-page-layout, -ppl
             * 
             *      Extraction of data to Excel; do we need the layout of pages to be saved.
             *      Has only influence if output format is Excel.
             * 
             * --single-sheet, -ssh
             * 
             *      Extraction of data to Excel; Do we need singlesheet, or skip it will make all sheets in file.
             *      Has only influence if output format is Excel.
             * 
             * --color-depth COLORDEPTH, -cod COLORDEPTH
             * 
             *      Specify the rendering mode to use for word output. Valid values are BlackAndWhite, Grayscale, TrueColor, VibrantColor.
             *      Has only influence if output format is an image.
             * 
             * --dpi DPI, -dpi DPI
             * 
             *      The output resolution in dpi. Values outside of the range [1, 10000] are clipped.
             *      Has only influence if output format is an image.
             * 
             * --skip-text, -skt
             * 
             *      Untick to render textual data as HTML text elements. By default, when rendered into images, textual data are converted into paths.
             *      Has only influence if output format is an image.
             * 
             * --jpeg-quality QUALITY, -jpq QUALITY
             * 
             *      Image compression quality for jpeg compression, and it impacts on output JPEG images and multipage JPEG files. Values outside of the range [1, 100] are clipped.
             *      Has only influence if output format is an image.
             * 
             * --tif-compression TIFF_COMPRESSION, -tct TIFF_COMPRESSION
             * 
             *      The compression type used for tiff output. Valid values are Lzw, Ccitt3, Ccitt4, Rle see https://msdn.microsoft.com/en-us/library/system.drawing.imaging.encodervalue(v=vs.110).aspx
             *      Has only influence if output format is an image.
             * 
             * --multi-page-tif, -mpt
             * 
             *      Converting all PDF document to multipage-tiff.
             *      Has only influence if output format is an image.
             * 
             * --extract-images, -exi
             * 
             *      Extract Images from PDF pages.
             *      Has only influence if output format is an image.
             * 
             * --min-img-size MIN_IMAGE_SIZE_WXH, -mis MIN_IMAGE_SIZE_WXH
             * 
             *      MinSize for images. Parameter is a tuple W|H in the form WIDTH|HEIGHT e.g. '42|42'
             *      Has only influence if output format is an image.
             * 
             * --max-img-size MAX_IMAGE_SIZE_WxH, -mas MAX_IMAGE_SIZE_WXH
             * 
             *      MaxSize for images. Parameter is a tuple W|H in the form WIDTH|HEIGHT e.g. '420|420'
             *      Has only influence if output format is an image.
             * 
             * --raster-vector, -rav
             * 
             *      Extract Images. If a complex vector graphic is found is should be rendered as raster graphic with the configured image color depth.
             *      Has only influence if output format is an image.
             *      
             * --compress-pdf, -cmp
             * 
             *      Compress PDF; compression of PDF might be needed to perform smaller size needed than source data.
             *      Has only influence if output format is PDF.
             * 
             * --embed-fonts, -emf
             * 
             *      Embed All Fonts.
             *      Has only influence if output format is PDF.
             * 
             * --img-quality QUALITY, -iqu QUALITY
             * 
             *      After pdf Compression image quality. Even though PDF creation supports up to 700% compression the values are being clipped to [1,1000].
             *      Has only influence if output format is PDF.
             * 
             * --page-orientation ORIENTATION, -por ORIENTATION
             * 
             *      Specifies the page orientation. Valid values are Portrait, Landscape, Auto.
             * 
             * --page-size SIZE, -psz SIZE
             * 
             *      Specifies the page size. Valid values are Letter, A3, A4.
             * 
             * --page-margin-left MARGIN, -pml MARGIN
             * 
             *      Left page margin.
             * 
             * --page-margin-top MARGIN, -pmt MARGIN
             * 
             *      Top page margin.
             * 
             * --page-margin-right MARGIN, -pmr MARGIN
             * 
             *      Right page margin.
             * 
             * --page-margin-bot MARGIN, -pmb MARGIN
             * 
             *      Bottom page margin.
             * 
             * --text-align ALIGNMENT, -tal ALIGNMENT
             * 
             *      Text alignment. Valid values are LeftAlign, CenterAlign, RightAlign, Justify.
             * 
             * --font-color FONT_COLOR, -fco FONT_COLOR
             * 
             *      Specifies the font color. Valid values are a valid value of the Colors enumeration. (see https://msdn.microsoft.com/en-us/library/system.drawing.colors(v=vs.110).aspx).
             * 
             * --font-size SIZE, -fsz SIZE
             * 
             *      Specifies the font size. SIZE must be between [1, 999]. If the value is outside of the range its clipped.
             * 
             * --font-face FONT_FACE, -ffc FONT_FACE
             * 
             *      Specifies the font face. Valid values are a valid value of the FontFaces enumeration. (see https://msdn.microsoft.com/en-us/library/system.drawing.fontfamily(v=vs.110).aspx)
             * 
             * --scale-line-spacing SCALE, -sls SCALE
             * 
             *      Line distance scale. Scale must be between [0.1, 10.0]. If the value is outside of the range its clipped.
             * 
             * --scale-text-size SCALE, -sts SCALE
             * 
             *      Text size scale. Scale must be between [0.1, 10.0]. If the value is outside of the range its clipped.
             * 
             ", @"^[ \t]*\* ?", "", System.Text.RegularExpressions.RegexOptions.Multiline).Trim());
        }

        // Helper to parse the input format from the commandline.
        private FileFormat ParseFileFormat(string format)
        {
            if (format.StartsWith("."))
            {
                format = format.Substring(1);
            }

            if (format.Equals("PDF", StringComparison.OrdinalIgnoreCase))
                return FileFormat.PDF;
            else if (format.Equals("DOCX", StringComparison.OrdinalIgnoreCase))
                return FileFormat.DOCX;
            else if (format.Equals("XLS", StringComparison.OrdinalIgnoreCase))
                return FileFormat.XLS;
            else if (format.Equals("TXT", StringComparison.OrdinalIgnoreCase))
                return FileFormat.TXT;
            else if (format.Equals("RTF", StringComparison.OrdinalIgnoreCase))
                return FileFormat.RTF;
            else if (format.Equals("HTML", StringComparison.OrdinalIgnoreCase))
                return FileFormat.HTML;
            else if (format.Equals("HTM", StringComparison.OrdinalIgnoreCase))
                return FileFormat.HTML;
            else if (format.Equals("XML", StringComparison.OrdinalIgnoreCase))
                return FileFormat.XML;
            else if (format.Equals("PNG", StringComparison.OrdinalIgnoreCase))
                return FileFormat.PNG;
            else if (format.Equals("JPEG", StringComparison.OrdinalIgnoreCase))
                return FileFormat.JPEG;
            else if (format.Equals("JPG", StringComparison.OrdinalIgnoreCase))
                return FileFormat.JPEG;
            else if (format.Equals("BMP", StringComparison.OrdinalIgnoreCase))
                return FileFormat.BMP;
            else if (format.Equals("TIFF", StringComparison.OrdinalIgnoreCase))
                return FileFormat.TIFF;
            else if (format.Equals("TIF", StringComparison.OrdinalIgnoreCase))
                return FileFormat.TIFF;

            return FileFormat.Unknown;
        }

        // Helper function to check if the format is an imagetype.
        private bool IsImageFileFormat(FileFormat format)
        {
            return (format == FileFormat.PNG || format == FileFormat.JPEG || format == FileFormat.BMP || format == FileFormat.TIFF);
        }

        // Helper function to parse a page range string.
        private SortedSet<int> ParsePageRanges(string ranges)
        {
            SortedSet<int> set = new SortedSet<int>();
            if (ranges == null)
            {
                return set;
            }

            // Page ranges are in the form Start[-End] whereas the end could also be empty.
            // this ranges are seperated by ',' or ' '.
            string[] arr = ranges.Trim().Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var rng in arr)
            {
                string[] arr2 = rng.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);

                if (arr2.Length == 0)
                {
                    continue;   // Ignore
                }
                else if (arr2.Length == 1)
                {
                    int page;
                    if (Int32.TryParse(arr2[0], NumberStyles.Any, CultureInfo.InvariantCulture, out page))
                    {
                        if (page >= 1)
                        {
                            set.Add(page);
                        }
                    }
                }
                else
                {
                    int page1;
                    int page2;
                    if (Int32.TryParse(arr2[0], NumberStyles.Any, CultureInfo.InvariantCulture, out page1) &&
                         Int32.TryParse(arr2[1], NumberStyles.Any, CultureInfo.InvariantCulture, out page2))
                    {
                        if (page2 < page1)
                        {
                            int temp = page1;
                            page1 = page2;
                            page2 = temp;
                        }

                        for (int i = page1; i <= page2; ++i)
                        {
                            if (i >= 1)
                            {
                                set.Add(i);
                            }
                        }
                    }
                }
            }

            return set;
        }

        // Parse the command line args to retrieve the input/output file and the given options.
        public Status ParseCmdArgs(string[] args, out string msg)
        {
            msg = "";

            if (args.Length < 2)
            {
                msg = "Too few arguments.";
                return Status.Error_ParseCmdline_TooFewArgs;
            }

            CmdlineOptionHelper helper = new CmdlineOptionHelper();

            ParseCmdArgsState state = ParseCmdArgsState.ParseOptions;
            String strValue = null;
            Boolean? boolValue = null;
            BoolWithAuto? boolAutoValue = null;
            Int32? intValue = null;
            Single? floatValue = null;
            Tuple<Int32, Int32> tupleValue = null;
            
            PrivovanSoft.PdfFocus.CImageOptions.eColorDepth? colorDepthValue = null;
            System.Drawing.Imaging.EncoderValue? tiffCompressionValue = null;

            PrivovanSoft.RenlaZa.PageSetting.Orientations? orientationValue = null;
            Tuple<PrivovanSoft.RenlaZa.Sizes, PrivovanSoft.RenlaZa.Sizes> sizeValue = null;
            PrivovanSoft.RenlaZa.PageSetting.Margins marginValue = null;
            PrivovanSoft.RenlaZa.TextSetting.Alignments alignmentValue = null;
            System.Drawing.Color? color = null;
            PrivovanSoft.RenlaZa.TextSetting.FontFaces fontfaceValue = null;



            foreach (var arg in args)
            {
                var trimmedArg = arg.Trim();

                if (state == ParseCmdArgsState.DoneFailed)
                {
                    break;
                }
                else if (state == ParseCmdArgsState.ParseOptions && !trimmedArg.StartsWith("-"))
                {
                    state = ParseCmdArgsState.ParseInputFilename;
                }

                if (state == ParseCmdArgsState.ParseOptions)
                {
                    if (helper.HasOption(trimmedArg, "h", "help"))
                    {
                        this.PrintUsage(Console.Out);
                        Environment.Exit(0);
                        return Status.Ok;
                    }
                    if ((strValue = helper.GetOptionStrValue(trimmedArg, "if", "in-fmt")) != null)
                    {
                        this.inputFileFormat = this.ParseFileFormat(strValue);
                        if (this.inputFileFormat == FileFormat.Unknown)
                        {
                            msg = "Invalid input format specified: " + strValue;
                            state = ParseCmdArgsState.DoneFailed;
                        }
                    }
                    else if ((strValue = helper.GetOptionStrValue(trimmedArg, "of", "out-fmt")) != null)
                    {
                        this.outputFileFormat = this.ParseFileFormat(strValue);
                        if (this.outputFileFormat == FileFormat.Unknown)
                        {
                            msg = "Invalid output format specified: " + strValue;
                            state = ParseCmdArgsState.DoneFailed;
                        }
                    }
                    else if (helper.HasOption(trimmedArg, "ow", "overwrite"))
                    {
                        this.overwriteOutput = true;
                    }
                    else if ((strValue = helper.GetOptionStrValue(trimmedArg, "l", "licence")) != null)
                    {
                        this.licence = strValue;
                    }
                    else if ((strValue = helper.GetOptionStrValue(trimmedArg, "pr", "page-range")) != null)
                    {
                        this.pageRange = strValue;
                    }
                    else if ((strValue = helper.GetOptionStrValue(trimmedArg, "p", "password")) != null)
                    {
                        this.password = strValue;
                    }
                    else if ((boolValue = helper.GetOptionBoolValue(trimmedArg, "ski", "skip-images")) != null)
                    {
                        this.skipImages = boolValue.Value;
                    }
                    else if ((boolValue = helper.GetOptionBoolValue(trimmedArg, "skv", "skip-vector")) != null)
                    {
                        this.skipVector = boolValue.Value;
                    }
                    else if ((boolValue = helper.GetOptionBoolValue(trimmedArg, "jai", "join-adj-images")) != null)
                    {
                        this.joinAdjacentImages = boolValue.Value;
                    }
                    else if ((boolAutoValue = helper.GetOptionBoolWithAutoValue(trimmedArg, "fe", "font-embed")) != null)
                    {
                        this.fontEmbedding = boolAutoValue.Value;
                    }
                    else if ((strValue = helper.GetOptionStrValue(trimmedArg, "rm", "render-mode")) != null)
                    {
                        string strVal = (string)strValue;
                        if (strVal.Equals("flowing", StringComparison.OrdinalIgnoreCase) || strVal.Equals("1"))
                            this.wordOpts.RenderMode = PrivovanSoft.PdfFocus.CWordOptions.eRenderMode.Flowing;
                        else if (strVal.Equals("exact", StringComparison.OrdinalIgnoreCase) || strVal.Equals("2"))
                            this.wordOpts.RenderMode = PrivovanSoft.PdfFocus.CWordOptions.eRenderMode.Exact;
                        else if (strVal.Equals("continuous", StringComparison.OrdinalIgnoreCase) || strVal.Equals("3"))
                            this.wordOpts.RenderMode = PrivovanSoft.PdfFocus.CWordOptions.eRenderMode.Continuous;
                        else
                        {
                            msg = "Invalid render mode specified: " + strVal;
                            state = ParseCmdArgsState.DoneFailed;
                        }
                    }
                    else if ((boolValue = helper.GetOptionBoolValue(trimmedArg, "dt", "detect-tables")) != null)
                    {
                        this.wordOpts.DetectTables = boolValue.Value;
                    }
                    else if ((boolValue = helper.GetOptionBoolValue(trimmedArg, "kcss", "keep-char-scale-spacing")) != null)
                    {
                        this.wordOpts.KeepCharScaleAndSpacing = boolValue.Value;
                    }
                    else if ((boolValue = helper.GetOptionBoolValue(trimmedArg, "sit", "show-invisible-text")) != null)
                    {
                        this.wordOpts.ShowInvisibleText = boolValue.Value;
                    }
                    else if ((strValue = helper.GetOptionStrValue(trimmedArg, "cu", "culture")) != null)
                    {
                        try
                        {
                            this.excelOpts.CultureInfo = new System.Globalization.CultureInfo((string)strValue);
                        }
                        catch(CultureNotFoundException)
                        {
                            this.excelOpts.CultureInfo = (CultureInfo)System.Globalization.CultureInfo.CurrentCulture.Clone();
                        }
                    }
                    else if ((strValue = helper.GetOptionStrValue(trimmedArg, "nds", "nr-dec-sep")) != null)
                    {
                        this.excelOpts.CultureInfo.NumberFormat.NumberDecimalSeparator = (string)strValue;
                    }
                    else if ((strValue = helper.GetOptionStrValue(trimmedArg, "ngs", "nr-group-sep")) != null)
                    {
                        this.excelOpts.CultureInfo.NumberFormat.NumberGroupSeparator = (string)strValue;
                    }
                    else if ((intValue = helper.GetOptionIntValue(trimmedArg, "li", "left-ident")) != null)
                    {
                        this.excelOpts.LeftIndent = Math.Max(0, intValue.Value);
                    }
                    else if ((intValue = helper.GetOptionIntValue(trimmedArg, "ti", "top-ident")) != null)
                    {
                        this.excelOpts.TopIndent = Math.Max(0, intValue.Value);
                    }
                    else if ((intValue = helper.GetOptionIntValue(trimmedArg, "sr", "space-rows")) != null)
                    {
                        this.excelOpts.SpacingBetweenTables = Math.Max(0, intValue.Value);
                    }
                    else if ((boolValue = helper.GetOptionBoolValue(trimmedArg, "ppl", "preserve-page-layout")) != null)
                    {
                        this.excelOpts.PreservePageLayout = boolValue.Value;
                    }
                    else if ((boolValue = helper.GetOptionBoolValue(trimmedArg, "ssh", "single-sheet")) != null)
                    {
                        this.excelOpts.SingleSheet = boolValue.Value;
                    }
                    else if ((colorDepthValue = helper.GetOptionColorDepthValue(trimmedArg, "cod", "color-depth")) != null)
                    {
                        this.imgOpts.ColorDepth = colorDepthValue.Value;
                    }
                    else if ((intValue = helper.GetOptionIntValue(trimmedArg, "dpi", "dpi")) != null)
                    {
                        this.imgOpts.Dpi = Math.Max(1, Math.Min(10000, intValue.Value));
                    }
                    else if ((boolValue = helper.GetOptionBoolValue(trimmedArg, "skt", "skip-text")) != null)
                    {
                        this.imgOpts.RenderTextualData = !boolValue.Value;
                    }
                    else if ((intValue = helper.GetOptionIntValue(trimmedArg, "jpq", "jpeg-quality")) != null)
                    {
                        this.imgOpts.JpegQuality = Math.Max(1, Math.Min(100, intValue.Value));
                    }
                    else if ((tiffCompressionValue = helper.GetOptionTiffCompressionValue(trimmedArg, "tct", "tif-compression")) != null)
                    {
                        this.imgOpts.TiffCompressionType = tiffCompressionValue.Value;
                    }
                    else if (helper.HasOption(trimmedArg, "mpt", "multi-page-tif"))
                    {
                        this.multiPageTiff = true;
                    }
                    else if (helper.HasOption(trimmedArg, "exi", "extract-images"))
                    {
                        this.extractImages = true;
                    }
                    else if ((tupleValue = helper.GetOptionIntTupleValue(trimmedArg, "mis", "min-img-size")) != null)
                    {
                        this.extractImages_MinSize = new Size(tupleValue.Item1, tupleValue.Item2);
                    }
                    else if ((tupleValue = helper.GetOptionIntTupleValue(trimmedArg, "mas", "max-img-size")) != null)
                    {
                        this.extractImages_MaxSize = new Size(tupleValue.Item1, tupleValue.Item2);
                    }
                    else if ((boolValue = helper.GetOptionBoolValue(trimmedArg, "rav", "raster-vector")) != null)
                    {
                        this.extractImages_RasterizeComplexGraphics = boolValue.Value;
                    }
                    else if ((boolValue = helper.GetOptionBoolValue(trimmedArg, "cmp", "compress-pdf")) != null)
                    {
                        this.pdfOpts_compression = boolValue.Value;
                    }
                    else if ((boolValue = helper.GetOptionBoolValue(trimmedArg, "emf", "embed-fonts")) != null)
                    {
                        this.pdfOpts_embedFonts = boolValue.Value;
                    }
                    else if ((intValue = helper.GetOptionIntValue(trimmedArg, "iqu", "img-quality")) != null)
                    {
                        this.pdfOpts_imgQuality = Math.Max(1, Math.Min(1000, intValue.Value));
                    }
                    else if ((orientationValue = helper.GetOptionPageOrientationValue(trimmedArg, "por", "page-orientation")) != null)
                    {
                        this.pageOpts_Orientation = orientationValue.Value;
                    }
                    else if ((sizeValue = helper.GetOptionPageSizesValue(trimmedArg, "psz", "page-size")) != null)
                    {
                        this.pageOpts_Size = sizeValue;
                    }
                    else if ((marginValue = helper.GetOptionPageMarginsValue(trimmedArg, "pml", "page-margin-left")) != null)
                    {
                        this.pageOpts_MarginLeft = marginValue;
                    }
                    else if ((marginValue = helper.GetOptionPageMarginsValue(trimmedArg, "pmt", "page-margin-top")) != null)
                    {
                        this.pageOpts_MarginTop = marginValue;
                    }
                    else if ((marginValue = helper.GetOptionPageMarginsValue(trimmedArg, "pmr", "page-margin-right")) != null)
                    {
                        this.pageOpts_MarginRight = marginValue;
                    }
                    else if ((marginValue = helper.GetOptionPageMarginsValue(trimmedArg, "pmb", "page-margin-bot")) != null)
                    {
                        this.pageOpts_MarginBottom = marginValue;
                    }
                    else if ((alignmentValue = helper.GetOptionTextAlignmentValue(trimmedArg, "tal", "text-align")) != null)
                    {
                        this.txtOpts_Alignments = alignmentValue;
                    }
                    else if ((color = helper.GetOptionFontColorValue(trimmedArg, "fco", "font-color")) != null)
                    {
                        this.txtOpts_FontColor = color.Value;
                    }
                    else if ((intValue = helper.GetOptionFontSizeValue(trimmedArg, "fsz", "font-size")) != null)
                    {
                        this.txtOpts_FontSize = intValue;
                    }
                    else if ((fontfaceValue = helper.GetOptionFontFaceValue(trimmedArg, "ffc", "font-face")) != null)
                    {
                        this.txtOpts_FontFace = fontfaceValue;
                    }
                    else if ((floatValue = helper.GetOptionFloatValue(trimmedArg, "sls", "scale-line-spacing")) != null)
                    {
                        this.txtOpts_Scale_LineSpace = Math.Max(0.1f, Math.Min(10.0f, floatValue.Value));
                    }
                    else if ((floatValue = helper.GetOptionFloatValue(trimmedArg, "sts", "scale-text-size")) != null)
                    {
                        this.txtOpts_Scale_TextSize = Math.Max(0.1f, Math.Min(10.0f, floatValue.Value));
                    }
                }
                else if (state == ParseCmdArgsState.ParseInputFilename)
                {
                    this.inputFilename = trimmedArg;
                    state = ParseCmdArgsState.ParseOutputFilename;
                }
                else if (state == ParseCmdArgsState.ParseOutputFilename)
                {
                    this.outputFilename = trimmedArg;
                    state = ParseCmdArgsState.DoneSuccess;
                }
            }

            if (state != ParseCmdArgsState.DoneSuccess)
            {
                return Status.Error_ParseCmdline_InvalidArgs;
            }

            return Status.Ok;
        }

        // Check params.
        public Status CheckParams(out string msg)
        {
            msg = "";

            if (!File.Exists(this.inputFilename))
            {
                msg = "Input file does not exist. " + this.inputFilename;
                return Status.Error_CheckParams_InputFileNotFound;
            }

            // Try to guess the input format from the file extension.
            if (this.inputFileFormat == FileFormat.Unknown)
            {
                this.inputFileFormat = this.ParseFileFormat(Path.GetExtension(this.inputFilename));
                if (this.inputFileFormat == FileFormat.Unknown)
                {
                    msg = "Unable to guess input file format. File extension " + Path.GetExtension(this.inputFilename) + " is not supported. Use the -if / --in-fmt option to explicitly set the input file format.";
                    return Status.Error_CheckParams_InvalidInputFileFormat;
                }
            }

            // Implicit Output ouput format if empty..
            if (this.outputFileFormat == FileFormat.Unknown)
            {
                this.outputFileFormat = this.ParseFileFormat(Path.GetExtension(this.outputFilename));
                if (this.outputFileFormat == FileFormat.Unknown)
                {
                    msg = "Unable to guess output file format. File extension " + Path.GetExtension(this.outputFilename) + " is not supported. Use the -of / --out-fmt option to explicitly set the output file format.";
                    return Status.Error_CheckParams_InvalidOutputFileFormat;
                }
            }

            // Both formats must be different  
            if (this.inputFileFormat == this.outputFileFormat)
            {
                msg = "Input and output file format must be different.";
                return Status.Error_CheckParams_InputOutputFileFormatMustDiffer;
            }

            // Input = PDF, Output = TIFF, MultiPage and ExtractImages won't work.
            if (this.inputFileFormat == FileFormat.PDF && this.outputFileFormat == FileFormat.TIFF && this.multiPageTiff && this.extractImages)
            {
                msg = "Extract images from PDF to multi page tiff is not supported.";
                return Status.Error_CheckParams_OperationNotAllowed;
            }

            // Only when a single output file is written (no image, or a multi page tiff).
            if (!this.IsImageFileFormat(this.outputFileFormat) || (this.outputFileFormat == FileFormat.TIFF && this.multiPageTiff))
            {
                // Check if output exists and If we're allowed to overwrite"
                if (File.Exists(this.outputFilename) && !this.overwriteOutput)
                {
                    msg = "Output file already exist. Use the -ow / --overwrite option to surpress this error and overwrite the file.";
                    return Status.Error_CheckParams_OutputFileAlreadyExist;
                }

                // Check if we're trying to overwrite the input.
                if (Path.GetFullPath(this.inputFilename).Equals(Path.GetFullPath(this.outputFilename)))
                {
                    msg = "Input and output filename are the same.";
                    return Status.Error_CheckParams_InputOutputFileMustDiffer;
                }
            }

            return Status.Ok;
        }

        public Status Convert(out string msg)
        {
            if (this.inputFileFormat == FileFormat.PDF)
            {
                return this.ConvertPDF2X(out msg);
            }
            else if (this.outputFileFormat == FileFormat.PDF)
            {
                return this.ConvertX2PDF(out msg);
            }

            msg = "Converting " + this.inputFileFormat.ToString() + " to " + this.outputFileFormat.ToString() + " not supported.";
            return Status.Error_Convert_NotSupported;
        }

        // Callback if the number of notifies page has changed.
        private void Converter_NotifyPageProgress(int current, int total)
        {
            Console.WriteLine("Progress: " + current + " of " + total + " page(s) done.");
        }

        // Convert a PDF to anything else.
        private Status ConvertPDF2X(out string msg)
        {
            PrivovanSoft.PdfFocus converter = new PrivovanSoft.PdfFocus();
            converter.NotifyPageProgress += Converter_NotifyPageProgress;
                        
            if (this.licence != null)
            {
                converter.Serial = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(this.licence));
            }

            if (this.pageRange != null)
            {
                converter.RenderPagesString = this.pageRange;
            }

            if (this.password != null)
            {
                converter.Password = this.password;
            }

            converter.PreserveGraphics = !this.skipVector;
            converter.PreserveImages = !this.skipImages;
            converter.OptimizeImages = this.joinAdjacentImages;

            converter.PreserveEmbeddedFonts = this.fontEmbedding != BoolWithAuto.False;
                        
            converter.OpenPdf(this.inputFilename);
            if (converter.PageCount <= 0)
            {
                msg = "Input file could not be opened, is not a valid PDF or has no pages.";
                return Status.Error_Convert_OpenInputFileFailed;
            }

            if (this.outputFileFormat == FileFormat.DOCX || this.outputFileFormat == FileFormat.RTF)
            {
                return this.ConvertPDF2Word(converter, this.outputFileFormat == FileFormat.DOCX, out msg);
            }
            else if (this.outputFileFormat == FileFormat.XLS)
            {
                return this.ConvertPDF2XLS(converter, out msg);
            }
            else if (this.outputFileFormat == FileFormat.TXT)
            {
                return this.ConvertPDF2TXT(converter, out msg);
            }
            else if (this.IsImageFileFormat(this.outputFileFormat))
            {
                if (this.extractImages)
                {
                    return this.ExtractIMGFromPDF(converter, this.outputFileFormat, out msg);
                }

                return this.ConvertPDF2IMG(converter, this.outputFileFormat, out msg);
            }

            msg = "Converting " + this.inputFileFormat.ToString() + " to " + this.outputFileFormat.ToString() + " not supported.";
            return Status.Error_Convert_NotSupported;
        }

        // Convert X to PDF.
        private Status ConvertX2PDF(out string msg)
        {
            PrivovanSoft.RenlaZa converter = new PrivovanSoft.RenlaZa();
            
            if (this.licence != null)
            {
                converter.Serial = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(this.licence));
            }

            converter.PdfSettings.PdfProducer = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(pdfOpts_producer));
            converter.PdfSettings.Compression = this.pdfOpts_compression;
            converter.PdfSettings.EmbedAllFonts = this.pdfOpts_embedFonts;
            converter.PdfSettings.ImageQuality = this.pdfOpts_imgQuality;

            // Page Options - Orientation.
            if (this.pageOpts_Orientation != null)
            {
                converter.PageSettings.Orientation = this.pageOpts_Orientation.Value;
            }

            // Page Options - Size.
            if (this.pageOpts_Size != null)
            {
                converter.PageSettings.Size.Width = this.pageOpts_Size.Item1;
                converter.PageSettings.Size.Height = this.pageOpts_Size.Item2;
            }

            // Page Margins.
            if (this.pageOpts_MarginLeft != null)
            {
                converter.PageSettings.MarginLeft = this.pageOpts_MarginLeft;
            }
            if (this.pageOpts_MarginTop != null)
            {
                converter.PageSettings.MarginTop = this.pageOpts_MarginTop;
            }
            if (this.pageOpts_MarginRight != null)
            {
                converter.PageSettings.MarginRight = this.pageOpts_MarginRight;
            }
            if (this.pageOpts_MarginBottom != null)
            {
                converter.PageSettings.MarginBottom = this.pageOpts_MarginBottom;
            }

            // Text Align 
            if (this.txtOpts_Alignments != null)
            {
                converter.TextSettings.Aligment = this.txtOpts_Alignments;
            }


            // Text Color.
            if (this.txtOpts_FontColor != null)
            {
                converter.TextSettings.FontColor = (Color)this.txtOpts_FontColor;
            }

            // Text Size.
            if (this.txtOpts_FontSize != null)
            {
                converter.TextSettings.FontSize = (Int32)this.txtOpts_FontSize;
            }


            // Text Face.
            if (this.txtOpts_FontFace != null)
            {
                converter.TextSettings.FontFace = this.txtOpts_FontFace;
            }

            if (this.txtOpts_Scale_LineSpace != null)
            {
                converter.TextSettings.Scaling.LineSpacing = (float)this.txtOpts_Scale_LineSpace;
            }

            if (this.txtOpts_Scale_TextSize != null)
            {
                converter.TextSettings.Scaling.TextSize = (float)this.txtOpts_Scale_TextSize;
            }

            if (this.inputFileFormat == FileFormat.DOCX)
            {
                return this.ConvertDOCX2PDF(converter, out msg);
            }
            else if (this.inputFileFormat == FileFormat.RTF)
            {
                return this.ConvertRTF2PDF(converter, out msg);
            }
            else if (this.inputFileFormat == FileFormat.TXT)
            {
                return this.ConvertTXT2PDF(converter, out msg);
            }
            

            msg = "Converting " + this.inputFileFormat.ToString() + " to " + this.outputFileFormat.ToString() + " not supported.";
            return Status.Error_Convert_NotSupported;
        }

        private Status EvaluateConverterStatus(Int32 status, out string msg)
        {
            if (status == 0)
            {
                msg = "";
                return Status.Ok;
            }
            else if (status == 1)
            {
                msg = "Input file could not be opened, maybe it does not exist, it is not a valid or has no content.";
                return Status.Error_Convert_OpenInputFileFailed;
            }
            else if (status == 2)
            {
                msg = "Output file could not be created.";
                return Status.Error_Convert_UnableToCreateOutputFile;
            }
            else if (status == 3)
            {
                msg = "Conversion failed.";
                return Status.Error_Convert_ConversionFailed;
            }

            msg = "Unknown error.";
            return Status.Error_Convert_Unknown;
        }

        // Pdf to word.
        private Status ConvertPDF2Word(PrivovanSoft.PdfFocus converter, bool docx, out string msg)
        {
            converter.WordOptions = this.wordOpts;
            converter.WordOptions.Format = docx ?
                PrivovanSoft.PdfFocus.CWordOptions.eWordDocument.Docx : PrivovanSoft.PdfFocus.CWordOptions.eWordDocument.Rtf;

            int status = converter.ToWord(this.outputFilename);
            return this.EvaluateConverterStatus(status, out msg);
        }

        // Pdf to Excel
        private Status ConvertPDF2XLS(PrivovanSoft.PdfFocus converter, out string msg)
        {
            converter.ExcelOptions = this.excelOpts;

            int status = converter.ToExcel(this.outputFilename);
            return this.EvaluateConverterStatus(status, out msg);
        }

        // Pdf to TXT
        private Status ConvertPDF2TXT(PrivovanSoft.PdfFocus converter, out string msg)
        {
            int status = converter.ToText(this.outputFilename);
            return this.EvaluateConverterStatus(status, out msg);
        }

        // Helper to construct the output filename for a specific outputfilename and pagenumber when outputting to an image format.
        private string ConstructImageOutputFilenameForPage(int page)
        {
            string filename = Path.Combine(Path.GetDirectoryName(this.outputFilename), Path.GetFileNameWithoutExtension(this.outputFilename) + "_p" + page + Path.GetExtension(this.outputFilename));
            if (!this.overwriteOutput)
            {
                int i = 0;
                while (File.Exists(filename))
                {
                    filename = Path.Combine(Path.GetDirectoryName(this.outputFilename), Path.GetFileNameWithoutExtension(this.outputFilename) + "_p" + page + "_" + (i + 1) + Path.GetExtension(this.outputFilename));
                    i += 1;

                    if (i >= 100000)
                    {
                        return null;
                    }
                }
            }

            return filename;
        }

        // Helper to construct the output filename for a specific outputfilename, pagenumber and image number when outputting to an image format.
        private string ConstructImageOutputFilenameForPageAndImage(int page, int img)
        {
            string filename = Path.Combine(Path.GetDirectoryName(this.outputFilename), Path.GetFileNameWithoutExtension(this.outputFilename) + "_p" + page + "_i" + img + Path.GetExtension(this.outputFilename));
            if (!this.overwriteOutput)
            {
                int i = 0;
                while (File.Exists(filename))
                {
                    filename = Path.Combine(Path.GetDirectoryName(this.outputFilename), Path.GetFileNameWithoutExtension(this.outputFilename) + "_p" + page + "_i" + img + "_" + (i + 1) + Path.GetExtension(this.outputFilename));
                    i += 1;

                    if (i >= 100000)
                    {
                        return null;
                    }
                }
            }

            return filename;
        }

        // Pdf to Images.
        private Status ConvertPDF2IMG(PrivovanSoft.PdfFocus converter, FileFormat imageFormat, out string msg)
        {
            msg = "";

            converter.ImageOptions = this.imgOpts;

            if (imageFormat == FileFormat.PNG)
            {
                converter.ImageOptions.ImageFormat = ImageFormat.Png;
            }
            else if (imageFormat == FileFormat.JPEG)
            {
                converter.ImageOptions.ImageFormat = ImageFormat.Jpeg;
            }
            else if (imageFormat == FileFormat.TIFF)
            {
                converter.ImageOptions.ImageFormat = ImageFormat.Tiff;
            }
            else if (imageFormat == FileFormat.BMP)
            {
                converter.ImageOptions.ImageFormat = ImageFormat.Bmp;
            }
            else
            {
                msg = "Invalid image format.";
                return Status.Error_CheckParams_InvalidImageFormat;
            }

            if (imageFormat == FileFormat.TIFF && this.multiPageTiff)
            {
                // Pdf to multi-page TIFF file.
                int retStatus = converter.ToMultipageTiff(this.outputFilename, converter.ImageOptions.TiffCompressionType);
                return this.EvaluateConverterStatus(retStatus, out msg);
            }

            // Prepare for all other cases.
            converter.NotifyPageProgress -= Converter_NotifyPageProgress; // Progress is reported per page below.

            Int32 retConvert = 999; // Init with unknown error.
            
            // Which pages should be saved, empty means all.            
            SortedSet<int> pages = null;
            if (this.pageRange != null)
            {
                pages = this.ParsePageRanges(this.pageRange);
            }

            if (pages == null || pages.Count == 0)
            {
                pages = new SortedSet<int>();
                for (int i = 1; i <= converter.PageCount; ++i)
                {
                    pages.Add(i);
                }
            }

            // check
            foreach (var pg in pages)
            {
                string destinationFilename = this.ConstructImageOutputFilenameForPage(pg);

                // Check if ooutput exists and If we're allowed to overwrite"
                if (File.Exists(destinationFilename) && !this.overwriteOutput)
                {
                    msg = "Output file already exist. Use the -ow / --overwrite option to surpress this error and overwrite the file. " + destinationFilename;
                    return Status.Error_CheckParams_OutputFileAlreadyExist;
                }

                // Check if we're trying to overwrite the input.
                if (Path.GetFullPath(this.inputFilename).Equals(Path.GetFullPath(destinationFilename)))
                {
                    msg = "Input and output filename are the same.";
                    return Status.Error_CheckParams_InputOutputFileMustDiffer;
                }
            }

            // do work
            foreach (var pg in pages)
            {
                retConvert = converter.ToImage(this.ConstructImageOutputFilenameForPage(pg), pg);

                this.Converter_NotifyPageProgress(pages.GetViewBetween(pages.Min, pg).Count, pages.Count);
                Status retReturn = this.EvaluateConverterStatus(retConvert, out msg);
                if (retReturn != Status.Ok)
                {
                    return retReturn;
                }
            }

            return Status.Ok;
        }

        // Extract Images from Pdf.
        private Status ExtractIMGFromPDF(PrivovanSoft.PdfFocus converter, FileFormat imageFormat, out string msg)
        {
            msg = "";

            converter.ImageExtractionOptions.MinSize = this.extractImages_MinSize;
            converter.ImageExtractionOptions.MaxSize = this.extractImages_MaxSize;
            converter.ImageExtractionOptions.RasterizeComplexGraphics = this.extractImages_RasterizeComplexGraphics;

            // Check for correct target format.
            var buildColorDepth = ImageFormat.Png;
            if (imageFormat == FileFormat.PNG)
            {
                buildColorDepth = ImageFormat.Png;
            }
            else if (imageFormat == FileFormat.JPEG)
            {
                buildColorDepth = ImageFormat.Jpeg;
            }
            else if (imageFormat == FileFormat.TIFF)
            {
                buildColorDepth = ImageFormat.Tiff;
            }
            else if (imageFormat == FileFormat.BMP)
            {
                buildColorDepth = ImageFormat.Bmp;
            }
            else
            {
                msg = "Invalid image format.";
                return Status.Error_CheckParams_InvalidImageFormat;
            }

            if (imageFormat == FileFormat.TIFF && this.multiPageTiff)
            {
                // Not supported.
                return Status.Error_CheckParams_OperationNotAllowed;
            }

            // Prepare for all other cases.
            converter.NotifyPageProgress -= Converter_NotifyPageProgress; // Progress is reported per page below.

            // Which pages should be saved, empty means all.
            SortedSet<int> pages = null;
            if (this.pageRange != null)
            {
                pages = this.ParsePageRanges(this.pageRange);
            }

            if (pages == null || pages.Count == 0)
            {
                pages = new SortedSet<int>();
                for (int i = 1; i <= converter.PageCount; ++i)
                {
                    pages.Add(i);
                }
            }

            // do work
            foreach (var pg in pages)
            {
                // Extract images and save them to the filesystem.
                List<PrivovanSoft.PdfFocus.PdfImage> extractedImages = converter.ExtractImages(pg, pg);
                if (extractedImages != null && extractedImages.Count > 0)
                {
                    for (int imgCounter = 0; imgCounter < extractedImages.Count; ++imgCounter)
                    {
                        string destinationFilename = this.ConstructImageOutputFilenameForPageAndImage(pg, imgCounter + 1);

                        if (destinationFilename == null || destinationFilename.Length == 0)
                        {
                            msg = "Unable to find a unique outputfile name, which does not exist already.";
                            return Status.Error_Convert_UnableToFindUniqueOutputFilename;
                        }

                        // Check if output exists and If we're allowed to overwrite"
                        if (File.Exists(destinationFilename) && !this.overwriteOutput)
                        {
                            msg = "Output file already exist. Use the -ow / --overwrite option to surpress this error and overwrite the file. " + destinationFilename;
                            return Status.Error_CheckParams_OutputFileAlreadyExist;
                        }

                        // Check if we're trying to overwrite the input.
                        if (Path.GetFullPath(this.inputFilename).Equals(Path.GetFullPath(destinationFilename)))
                        {
                            msg = "Input and output filename are the same.";
                            return Status.Error_CheckParams_InputOutputFileMustDiffer;
                        }

                        extractedImages[imgCounter].Picture.Save(destinationFilename, buildColorDepth);
                    }
                }

                this.Converter_NotifyPageProgress(pages.GetViewBetween(pages.Min, pg).Count, pages.Count);                
            }
            return Status.Ok;
        }

        // Converts Docx to PDf
        private Status ConvertDOCX2PDF(PrivovanSoft.RenlaZa converter, out string msg)
        {
            int status = converter.DocxToPdfConvertFile(inputFilename, outputFilename);
            return this.EvaluateConverterStatus(status, out msg);
        }

        // Converts RTF to PDf
        private Status ConvertRTF2PDF(PrivovanSoft.RenlaZa converter, out string msg)
        {
            int status = converter.RtfToPdfConvertFile(inputFilename, outputFilename);
            return this.EvaluateConverterStatus(status, out msg);
        }

        // Converts TXT to PDf
        private Status ConvertTXT2PDF(PrivovanSoft.RenlaZa converter, out string msg)
        {
            int status = converter.TextToPdfConvertFile(inputFilename, outputFilename);
            return this.EvaluateConverterStatus(status, out msg);
        }
    }
}
