// Stand-in for PrivovanSoft.PdfFocus, the outside PDF reader that 003_FenriTo calls and that no
// registry serves. It holds only the members FenriTo uses and hands the work to served packages:
// PdfPig reads the pages (count, words, images), PDFtoImage renders them, DocumentFormat.OpenXml
// writes DOCX, NPOI writes XLS and BitMiracle.LibTiff.NET writes TIFF files. Serial is stored and
// unlocks nothing. Methods return 0 done, 1 not opened, 2 output can't be created, 3 failed.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using BitMiracle.LibTiff.Classic;
using DocumentFormat.OpenXml.Packaging;
using NPOI.HSSF.UserModel;
using SkiaSharp;
using UglyToad.PdfPig;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace PrivovanSoft
{
    public class PdfFocus
    {
        public class CWordOptions
        {
            public enum eRenderMode { Flowing, Exact, Continuous }
            public enum eWordDocument { Docx, Rtf }
            public eRenderMode RenderMode { get; set; }
            public eWordDocument Format { get; set; }
            public bool DetectTables { get; set; }
            public bool KeepCharScaleAndSpacing { get; set; }
            public bool ShowInvisibleText { get; set; }
        }

        public class CExcelOptions
        {
            public CultureInfo CultureInfo { get; set; } = CultureInfo.CurrentCulture;
            public bool ConvertNonTabularDataToSpreadsheet { get; set; } = true;
            public bool PreservePageLayout { get; set; }
            public bool SingleSheet { get; set; }
            public int LeftIndent { get; set; }
            public int TopIndent { get; set; }
            public int SpacingBetweenTables { get; set; }
        }

        public class CImageOptions
        {
            public enum eColorDepth { TrueColor, BlackWhite1bpp, Grayscale8bpp, Grayscale24bpp, Grayscale32bpp, Rgb24bpp, Rgb32bpp }
            public eColorDepth ColorDepth { get; set; }
            public int Dpi { get; set; } = 200;
            public int JpegQuality { get; set; } = 90;
            public bool RenderTextualData { get; set; } = true;
            public EncoderValue TiffCompressionType { get; set; } = EncoderValue.CompressionLZW;
            public ImageFormat ImageFormat { get; set; } = ImageFormat.Png;
        }

        public class CImageExtractionOptions
        {
            public Size? MinSize { get; set; }
            public Size? MaxSize { get; set; }
            public bool RasterizeComplexGraphics { get; set; }
        }

        public class PdfImage
        {
            public PdfImage(Image picture) { Picture = picture; }
            public Image Picture { get; }
        }

        public event Action<int, int> NotifyPageProgress;
        public string Serial { get; set; }
        public string RenderPagesString { get; set; }
        public string Password { get; set; }
        public bool PreserveGraphics { get; set; } = true;
        public bool PreserveImages { get; set; } = true;
        public bool OptimizeImages { get; set; }
        public bool PreserveEmbeddedFonts { get; set; } = true;
        public CWordOptions WordOptions { get; set; } = new CWordOptions();
        public CExcelOptions ExcelOptions { get; set; } = new CExcelOptions();
        public CImageOptions ImageOptions { get; set; } = new CImageOptions();
        public CImageExtractionOptions ImageExtractionOptions { get; } = new CImageExtractionOptions();
        public int PageCount { get { return document == null ? 0 : document.NumberOfPages; } }

        private byte[] pdfBytes;
        private PdfDocument document;

        // Opens the PDF with Password; on failure PageCount stays 0.
        public int OpenPdf(string filename)
        {
            try
            {
                pdfBytes = File.ReadAllBytes(filename);
                document = PdfDocument.Open(pdfBytes, new ParsingOptions { Password = Password ?? "" });
                return 0;
            }
            catch (Exception)
            {
                document = null;
                return 1;
            }
        }

        // The pages named by RenderPagesString ("1,3-5"), all pages when it names none.
        private List<int> SelectedPages()
        {
            var pages = new SortedSet<int>();
            foreach (string part in (RenderPagesString ?? "").Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] ends = part.Split('-');
                int first, last;
                if (int.TryParse(ends[0], out first) && int.TryParse(ends[ends.Length - 1], out last))
                    for (int p = Math.Min(first, last); p <= Math.Max(first, last); p++)
                        if (p >= 1 && p <= PageCount) pages.Add(p);
            }
            return pages.Count > 0 ? pages.ToList() : Enumerable.Range(1, PageCount).ToList();
        }

        // The text lines of a page from top to bottom, each split into cells where words stand far apart.
        private List<List<string>> PageLines(int page)
        {
            var lines = new List<List<string>>();
            double lineBottom = double.NaN, lastRight = 0;
            foreach (var word in document.GetPage(page).GetWords()
                .OrderByDescending(w => Math.Round(w.BoundingBox.Bottom)).ThenBy(w => w.BoundingBox.Left))
            {
                var box = word.BoundingBox;
                if (double.IsNaN(lineBottom) || Math.Abs(box.Bottom - lineBottom) > box.Height / 2)
                {
                    lines.Add(new List<string> { word.Text });
                    lineBottom = box.Bottom;
                }
                else if (box.Left - lastRight > box.Height)
                    lines[lines.Count - 1].Add(word.Text);
                else
                    lines[lines.Count - 1][lines[lines.Count - 1].Count - 1] += " " + word.Text;
                lastRight = box.Right;
            }
            return lines;
        }

        // Runs write on a new output file: 1 when no PDF is open, 2 when the file can't be created, 3 when writing fails.
        private int WriteOutput(string filename, Action<Stream> write)
        {
            if (document == null) return 1;
            FileStream stream;
            try { stream = new FileStream(filename, FileMode.Create, FileAccess.ReadWrite); }
            catch (Exception) { return 2; }
            try
            {
                using (stream) write(stream);
                return 0;
            }
            catch (Exception) { return 3; }
        }

        // Runs pageWork on every selected page, reporting progress after each.
        private void ForEachPage(Action<int> pageWork)
        {
            var pages = SelectedPages();
            for (int i = 0; i < pages.Count; i++)
            {
                pageWork(pages[i]);
                NotifyPageProgress?.Invoke(i + 1, pages.Count);
            }
        }

        public int ToText(string filename)
        {
            return WriteOutput(filename, stream =>
            {
                var writer = new StreamWriter(stream, new UTF8Encoding(false));
                ForEachPage(page =>
                {
                    foreach (var line in PageLines(page)) writer.WriteLine(string.Join("\t", line));
                    writer.Write('\f');
                });
                writer.Flush();
            });
        }

        public int ToWord(string filename)
        {
            bool pageBreaks = WordOptions.RenderMode != CWordOptions.eRenderMode.Continuous;
            if (WordOptions.Format == CWordOptions.eWordDocument.Rtf)
            {
                return WriteOutput(filename, stream =>
                {
                    var rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Times New Roman;}}\f0\fs24 ");
                    ForEachPage(page =>
                    {
                        if (pageBreaks && rtf.Length > 60) rtf.Append(@"\page ");
                        foreach (var line in PageLines(page))
                        {
                            foreach (char c in string.Join("\t", line))
                                rtf.Append(c == '\t' ? @"\tab " : c == '\\' || c == '{' || c == '}' ? "\\" + c : c > 127 ? @"\u" + (short)c + "?" : c.ToString());
                            rtf.Append("\\par\r\n");
                        }
                    });
                    var bytes = Encoding.ASCII.GetBytes(rtf.Append('}').ToString());
                    stream.Write(bytes, 0, bytes.Length);
                });
            }
            return WriteOutput(filename, stream =>
            {
                using (var doc = WordprocessingDocument.Create(stream, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
                {
                    var body = new W.Body();
                    ForEachPage(page =>
                    {
                        if (pageBreaks && body.HasChildren) body.AppendChild(new W.Paragraph(new W.Run(new W.Break { Type = W.BreakValues.Page })));
                        foreach (var line in PageLines(page))
                        {
                            var run = new W.Run();
                            for (int i = 0; i < line.Count; i++)
                            {
                                if (i > 0) run.AppendChild(new W.TabChar());
                                run.AppendChild(new W.Text(line[i]) { Space = DocumentFormat.OpenXml.SpaceProcessingModeValues.Preserve });
                            }
                            body.AppendChild(new W.Paragraph(run));
                        }
                    });
                    doc.AddMainDocumentPart().Document = new W.Document(body);
                }
            });
        }

        // One row a line, one cell a column of words; numbers in ExcelOptions.CultureInfo become numeric cells.
        public int ToExcel(string filename)
        {
            return WriteOutput(filename, stream =>
            {
                var book = new HSSFWorkbook();
                NPOI.SS.UserModel.ISheet sheet = null;
                int row = 0;
                ForEachPage(page =>
                {
                    if (sheet == null || !ExcelOptions.SingleSheet)
                    {
                        sheet = book.CreateSheet("Page " + page);
                        row = ExcelOptions.TopIndent;
                    }
                    else
                        row += ExcelOptions.SpacingBetweenTables;
                    foreach (var line in PageLines(page))
                    {
                        if (line.Count < 2 && !ExcelOptions.ConvertNonTabularDataToSpreadsheet) continue;
                        var cells = sheet.CreateRow(row++);
                        for (int i = 0; i < line.Count; i++)
                        {
                            double number;
                            var cell = cells.CreateCell(ExcelOptions.LeftIndent + i);
                            if (double.TryParse(line[i], NumberStyles.Number, ExcelOptions.CultureInfo, out number)) cell.SetCellValue(number);
                            else cell.SetCellValue(line[i]);
                        }
                    }
                });
                book.Write(stream);
            });
        }

        // Renders a page at ImageOptions.Dpi and returns its pixels as BGRA rows.
        private byte[] RenderPage(int page, out int width, out int height)
        {
            var options = new PDFtoImage.RenderOptions(Dpi: ImageOptions.Dpi, BackgroundColor: SKColors.White);
            using (var rendered = PDFtoImage.Conversion.ToImage(pdfBytes, Password, page - 1, options))
            using (var bgra = rendered.Copy(SKColorType.Bgra8888))
            {
                width = bgra.Width;
                height = bgra.Height;
                return bgra.Bytes;
            }
        }

        private bool IsGray(CImageOptions.eColorDepth depth)
        {
            return depth == CImageOptions.eColorDepth.Grayscale8bpp || depth == CImageOptions.eColorDepth.Grayscale24bpp
                || depth == CImageOptions.eColorDepth.Grayscale32bpp;
        }

        // A page as a Bitmap of the pixel format ImageOptions.ColorDepth names.
        private Bitmap RenderBitmap(int page)
        {
            int width, height;
            byte[] bgra = RenderPage(page, out width, out height);
            var depth = ImageOptions.ColorDepth;
            bool indexed = depth == CImageOptions.eColorDepth.BlackWhite1bpp || depth == CImageOptions.eColorDepth.Grayscale8bpp;
            var format = depth == CImageOptions.eColorDepth.BlackWhite1bpp ? PixelFormat.Format1bppIndexed
                : depth == CImageOptions.eColorDepth.Grayscale8bpp ? PixelFormat.Format8bppIndexed
                : depth == CImageOptions.eColorDepth.Rgb32bpp || depth == CImageOptions.eColorDepth.Grayscale32bpp ? PixelFormat.Format32bppArgb
                : PixelFormat.Format24bppRgb;
            var bitmap = new Bitmap(width, height, format);
            if (indexed)
            {
                var palette = bitmap.Palette;
                for (int i = 0; i < palette.Entries.Length; i++)
                    palette.Entries[i] = Color.FromArgb(i * 255 / (palette.Entries.Length - 1), i * 255 / (palette.Entries.Length - 1), i * 255 / (palette.Entries.Length - 1));
                bitmap.Palette = palette;
            }
            var data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, format);
            for (int y = 0; y < height; y++)
            {
                byte[] row = PixelRow(bgra, width, y, depth, false);
                Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
            }
            bitmap.UnlockBits(data);
            return bitmap;
        }

        // One row of BGRA pixels in the given depth: packed bits (1 = white) for black and white, one byte a pixel
        // for 8-bit gray, else BGR or BGRA (RGB when rgbOrder, alpha dropped, as TIFF wants it).
        private static byte[] PixelRow(byte[] bgra, int width, int y, CImageOptions.eColorDepth depth, bool rgbOrder)
        {
            int channels = depth == CImageOptions.eColorDepth.BlackWhite1bpp || depth == CImageOptions.eColorDepth.Grayscale8bpp ? 1
                : !rgbOrder && (depth == CImageOptions.eColorDepth.Rgb32bpp || depth == CImageOptions.eColorDepth.Grayscale32bpp) ? 4 : 3;
            var row = new byte[depth == CImageOptions.eColorDepth.BlackWhite1bpp ? (width + 7) / 8 : width * channels];
            for (int x = 0; x < width; x++)
            {
                int i = (y * width + x) * 4;
                byte b = bgra[i], g = bgra[i + 1], r = bgra[i + 2];
                byte gray = (byte)((r * 299 + g * 587 + b * 114) / 1000);
                if (depth == CImageOptions.eColorDepth.BlackWhite1bpp)
                {
                    if (gray >= 128) row[x / 8] |= (byte)(0x80 >> (x % 8));
                }
                else if (channels == 1)
                    row[x] = gray;
                else
                {
                    bool toGray = depth == CImageOptions.eColorDepth.Grayscale24bpp || depth == CImageOptions.eColorDepth.Grayscale32bpp;
                    row[x * channels] = toGray ? gray : rgbOrder ? r : b;
                    row[x * channels + 1] = toGray ? gray : g;
                    row[x * channels + 2] = toGray ? gray : rgbOrder ? b : r;
                    if (channels == 4) row[x * 4 + 3] = 255;
                }
            }
            return row;
        }

        // Saves one page (1-based) as ImageOptions.ImageFormat.
        public int ToImage(string filename, int page)
        {
            if (document != null && (page < 1 || page > PageCount)) return 3;
            if (ImageOptions.ImageFormat.Equals(ImageFormat.Tiff))
                return WriteTiff(filename, new List<int> { page }, ImageOptions.TiffCompressionType);
            return WriteOutput(filename, stream =>
            {
                using (var bitmap = RenderBitmap(page))
                {
                    if (ImageOptions.ImageFormat.Equals(ImageFormat.Jpeg))
                    {
                        var codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                        var parameters = new EncoderParameters(1);
                        parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)ImageOptions.JpegQuality);
                        bitmap.Save(stream, codec, parameters);
                    }
                    else
                        bitmap.Save(stream, ImageOptions.ImageFormat);
                }
            });
        }

        public int ToMultipageTiff(string filename, EncoderValue compression)
        {
            return document == null ? 1 : WriteTiff(filename, SelectedPages(), compression);
        }

        // Writes the pages into one TIFF, one directory a page; CCITT compression makes the pages black and white.
        private int WriteTiff(string filename, List<int> pages, EncoderValue compression)
        {
            return WriteOutput(filename, stream =>
            {
                bool ccitt = compression == EncoderValue.CompressionCCITT3 || compression == EncoderValue.CompressionCCITT4;
                var depth = ccitt ? CImageOptions.eColorDepth.BlackWhite1bpp : ImageOptions.ColorDepth;
                if (IsGray(depth)) depth = CImageOptions.eColorDepth.Grayscale8bpp;
                using (var tiff = Tiff.ClientOpen(filename, "w", stream, new TiffStream()))
                {
                    for (int i = 0; i < pages.Count; i++)
                    {
                        int width, height;
                        byte[] bgra = RenderPage(pages[i], out width, out height);
                        bool bilevel = depth == CImageOptions.eColorDepth.BlackWhite1bpp;
                        int samples = bilevel || depth == CImageOptions.eColorDepth.Grayscale8bpp ? 1 : 3;
                        tiff.SetField(TiffTag.IMAGEWIDTH, width);
                        tiff.SetField(TiffTag.IMAGELENGTH, height);
                        tiff.SetField(TiffTag.SAMPLESPERPIXEL, samples);
                        tiff.SetField(TiffTag.BITSPERSAMPLE, bilevel ? 1 : 8);
                        tiff.SetField(TiffTag.PHOTOMETRIC, samples == 3 ? Photometric.RGB : Photometric.MINISBLACK);
                        tiff.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
                        tiff.SetField(TiffTag.COMPRESSION, compression == EncoderValue.CompressionCCITT3 ? Compression.CCITTFAX3
                            : compression == EncoderValue.CompressionCCITT4 ? Compression.CCITTFAX4
                            : compression == EncoderValue.CompressionLZW ? Compression.LZW : Compression.NONE);
                        tiff.SetField(TiffTag.ROWSPERSTRIP, ccitt ? height : 16);
                        tiff.SetField(TiffTag.XRESOLUTION, (float)ImageOptions.Dpi);
                        tiff.SetField(TiffTag.YRESOLUTION, (float)ImageOptions.Dpi);
                        tiff.SetField(TiffTag.RESOLUTIONUNIT, ResUnit.INCH);
                        tiff.SetField(TiffTag.SUBFILETYPE, FileType.PAGE);
                        tiff.SetField(TiffTag.PAGENUMBER, i, pages.Count);
                        for (int y = 0; y < height; y++)
                            tiff.WriteScanline(PixelRow(bgra, width, y, depth, true), y);
                        tiff.WriteDirectory();
                        NotifyPageProgress?.Invoke(i + 1, pages.Count);
                    }
                }
            });
        }

        // The images drawn on pages from..to whose size lies within ImageExtractionOptions' MinSize and MaxSize.
        public List<PdfImage> ExtractImages(int from, int to)
        {
            var images = new List<PdfImage>();
            if (document == null) return images;
            for (int page = Math.Max(1, from); page <= Math.Min(to, PageCount); page++)
            {
                foreach (var image in document.GetPage(page).GetImages())
                {
                    var min = ImageExtractionOptions.MinSize;
                    var max = ImageExtractionOptions.MaxSize;
                    if (min != null && (image.WidthInSamples < min.Value.Width || image.HeightInSamples < min.Value.Height)) continue;
                    if (max != null && (image.WidthInSamples > max.Value.Width || image.HeightInSamples > max.Value.Height)) continue;
                    byte[] bytes;
                    if (!image.TryGetPng(out bytes)) bytes = image.RawBytes.ToArray();
                    try { images.Add(new PdfImage(new Bitmap(new MemoryStream(bytes)))); }
                    catch (ArgumentException) { }
                }
            }
            return images;
        }
    }
}
