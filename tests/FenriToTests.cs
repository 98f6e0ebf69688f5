using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using FenriTo;
using NPOI.HSSF.UserModel;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;
using Status = FenriTo.FenriTo.Status;

public class FenriToTests : IDisposable
{
    readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "fenrito-" + Guid.NewGuid())).FullName;

    public void Dispose() => Directory.Delete(dir, true);

    string In(string name) => Path.Combine(dir, name);

    // The three steps as Program.Main joins them; the first status that is not Ok is the result.
    static Status Run(params string[] args)
    {
        var fenrito = new FenriTo.FenriTo();
        string msg;
        Status status;
        if ((status = fenrito.ParseCmdArgs(args, out msg)) != Status.Ok) return status;
        if ((status = fenrito.CheckParams(out msg)) != Status.Ok) return status;
        return fenrito.Convert(out msg);
    }

    // Two pages: text with a number far to the right and two pictures (PNG 40x30, JPEG 50x20) on page 1, text on page 2.
    string TwoPagePdf()
    {
        var builder = new PdfDocumentBuilder();
        var font = builder.AddStandard14Font(Standard14Font.Helvetica);
        var page1 = builder.AddPage(595, 842);
        page1.AddText("Hello page one", 14, new PdfPoint(72, 760), font);
        page1.AddText("Name", 12, new PdfPoint(72, 730), font);
        page1.AddText("1234.5", 12, new PdfPoint(250, 730), font);
        page1.AddPng(Picture(40, 30, ImageFormat.Png), new PdfRectangle(72, 500, 152, 560));
        page1.AddJpeg(Picture(50, 20, ImageFormat.Jpeg), new PdfRectangle(200, 500, 300, 540));
        builder.AddPage(595, 842).AddText("Second page text", 14, new PdfPoint(72, 760), font);
        File.WriteAllBytes(In("two.pdf"), builder.Build());
        return In("two.pdf");
    }

    static byte[] Picture(int width, int height, ImageFormat format)
    {
        using (var bitmap = new Bitmap(width, height))
        using (var stream = new MemoryStream())
        {
            using (var g = Graphics.FromImage(bitmap)) g.Clear(Color.Red);
            bitmap.Save(stream, format);
            return stream.ToArray();
        }
    }

    static string PdfText(string pdf)
    {
        using (var document = PdfDocument.Open(pdf))
            return string.Join("\n", document.GetPages().Select(p => p.Text));
    }

    [Fact]
    public void PdfToTextKeepsBothPagesInOrder()
    {
        Assert.Equal(Status.Ok, Run(TwoPagePdf(), In("out.txt")));
        var text = File.ReadAllText(In("out.txt"));
        Assert.Equal("Hello page one\nName\t1234.5\n\fSecond page text\n\f", text.Replace("\r", ""));
    }

    [Fact]
    public void PdfToDocxHoldsTheTextWithAPageBreak()
    {
        Assert.Equal(Status.Ok, Run(TwoPagePdf(), In("out.docx")));
        using (var doc = WordprocessingDocument.Open(In("out.docx"), false))
        {
            var body = doc.MainDocumentPart.Document.Body;
            Assert.Equal(new[] { "Hello page one", "Name1234.5", "", "Second page text" }, body.Elements<DocumentFormat.OpenXml.Wordprocessing.Paragraph>().Select(p => p.InnerText));
            Assert.Single(body.Descendants<DocumentFormat.OpenXml.Wordprocessing.Break>());
        }
    }

    [Fact]
    public void PdfToRtfHoldsTheTextWithAPageBreak()
    {
        Assert.Equal(Status.Ok, Run(TwoPagePdf(), In("out.rtf")));
        var rtf = File.ReadAllText(In("out.rtf"));
        Assert.StartsWith(@"{\rtf1", rtf);
        Assert.Contains("Hello page one\\par\r\nName\\tab 1234.5\\par\r\n\\page Second page text\\par", rtf);
    }

    [Fact]
    public void PdfToXlsWritesASheetAPageAndNumbersInTheCulture()
    {
        Assert.Equal(Status.Ok, Run("-cu=de-DE", "-nds=.", "-ngs=,", TwoPagePdf(), In("out.xls")));
        using (var stream = File.OpenRead(In("out.xls")))
        {
            var book = new HSSFWorkbook(stream);
            Assert.Equal(2, book.NumberOfSheets);
            Assert.Equal("Name", book.GetSheetAt(0).GetRow(1).GetCell(0).StringCellValue);
            Assert.Equal(1234.5, book.GetSheetAt(0).GetRow(1).GetCell(1).NumericCellValue);
            Assert.Equal("Second page text", book.GetSheetAt(1).GetRow(0).GetCell(0).StringCellValue);
        }
    }

    [Theory]
    [InlineData("png")]
    [InlineData("jpg")]
    [InlineData("bmp")]
    [InlineData("tif")]
    public void PdfToImagesWritesOneFileAPageAtTheDpi(string ext)
    {
        Assert.Equal(Status.Ok, Run("-dpi=36", TwoPagePdf(), In("out." + ext)));
        foreach (var page in new[] { 1, 2 })
            using (var image = Image.FromFile(In("out_p" + page + "." + ext)))
                Assert.Equal(new Size(297, 421), image.Size);
    }

    [Fact]
    public void PdfToMultipageTiffHoldsEveryPage()
    {
        Assert.Equal(Status.Ok, Run("-mpt", "-tct=ccitt4", "-dpi=36", TwoPagePdf(), In("out.tif")));
        using (var image = Image.FromFile(In("out.tif")))
            Assert.Equal(2, image.GetFrameCount(FrameDimension.Page));
    }

    [Fact]
    public void ExtractImagesSavesEachPictureOfAPage()
    {
        Assert.Equal(Status.Ok, Run("-exi", TwoPagePdf(), In("out.png")));
        using (var first = Image.FromFile(In("out_p1_i1.png")))
        using (var second = Image.FromFile(In("out_p1_i2.png")))
            Assert.Equal(new[] { new Size(40, 30), new Size(50, 20) }, new[] { first.Size, second.Size });
        Assert.Equal(2, Directory.GetFiles(dir, "out_*").Length);
    }

    [Fact]
    public void ExtractImagesKeepsOnlyThoseWithinMinSize()
    {
        Assert.Equal(Status.Ok, Run("-exi", "-mis=45,10", TwoPagePdf(), In("out.png")));
        Assert.Equal(new[] { In("out_p1_i1.png") }, Directory.GetFiles(dir, "out_*"));
    }

    [Fact]
    public void RtfToPdfTakesPageAndTextOptions()
    {
        File.WriteAllText(In("in.rtf"), @"{\rtf1\ansi{\fonttbl{\f0 Times New Roman;}}\f0\fs24 Hello RTF\par}");
        Assert.Equal(Status.Ok, Run("-por=landscape", "-pml=50mm", "-fsz=20", "-fco=#FF0000", "-ffc=AF:courier", In("in.rtf"), In("out.pdf")));
        using (var document = PdfDocument.Open(In("out.pdf")))
        {
            var page = document.GetPage(1);
            var first = page.Letters.First();
            Assert.True(page.Width > page.Height);
            Assert.Equal("H", first.Value);
            Assert.Equal(50 * 72 / 25.4, first.StartBaseLine.X, 0);
            Assert.Equal(20, first.PointSize);
            Assert.Equal("Courier", first.FontName);
            Assert.Equal(new[] { 1.0, 0, 0 }, new[] { first.Color.ToRGBValues().r, first.Color.ToRGBValues().g, first.Color.ToRGBValues().b });
        }
    }

    [Fact]
    public void TxtToPdfCentresTheLinesWhenAsked()
    {
        File.WriteAllText(In("in.txt"), "Plain line one\nline two\n");
        Assert.Equal(Status.Ok, Run("-tal=center", "-pml=0mm", "-pmr=0mm", In("in.txt"), In("out.pdf")));
        Assert.StartsWith("Plain line oneline two", PdfText(In("out.pdf")));
        using (var document = PdfDocument.Open(In("out.pdf")))
        {
            var page = document.GetPage(1);
            var line = page.GetWords().Take(3).ToList();
            Assert.InRange((line.First().BoundingBox.Left + line.Last().BoundingBox.Right) / 2, page.Width / 2 - 3, page.Width / 2 + 3);
        }
    }

    [Fact]
    public void DocxToPdfHoldsTheDocumentsText()
    {
        Assert.Equal(Status.Ok, Run(TwoPagePdf(), In("out.docx")));
        Assert.Equal(Status.Ok, Run(In("out.docx"), In("back.pdf")));
        Assert.Contains("Second page text", PdfText(In("back.pdf")));
    }

    [Fact]
    public void PageRangesPickPagesAndSwapReversedEnds()
    {
        var pdf = TwoPagePdf();
        Assert.Equal(Status.Ok, Run("-pr=2", pdf, In("two.txt")));
        Assert.DoesNotContain("Hello", File.ReadAllText(In("two.txt")));
        Assert.Equal(Status.Ok, Run("-pr=0,2-1", "-dpi=10", pdf, In("range.png")));
        Assert.Equal(new[] { "range_p1.png", "range_p2.png" }, Directory.GetFiles(dir, "range*").Select(Path.GetFileName).OrderBy(n => n));
        Assert.Equal(Status.Ok, Run("-pr=2 2-2", "-dpi=10", pdf, In("spaced.png")));
        Assert.Equal(new[] { "spaced_p2.png" }, Directory.GetFiles(dir, "spaced*").Select(Path.GetFileName));
    }

    [Fact]
    public void ImageNamesAvoidExistingFilesUnlessOverwriting()
    {
        var pdf = TwoPagePdf();
        Assert.Equal(Status.Ok, Run("-pr=1", "-dpi=10", pdf, In("out.png")));
        Assert.Equal(Status.Ok, Run("-pr=1", "-dpi=10", pdf, In("out.png")));
        Assert.True(File.Exists(In("out_p1_1.png")));
        Assert.Equal(Status.Ok, Run("-ow", "-pr=1", "-dpi=10", pdf, In("out.png")));
        Assert.False(File.Exists(In("out_p1_2.png")));
    }

    [Fact]
    public void WrongUseGivesItsStatus()
    {
        var pdf = TwoPagePdf();
        File.WriteAllText(In("there.txt"), "x");
        Assert.Equal(Status.Error_ParseCmdline_TooFewArgs, Run(pdf));
        Assert.Equal(Status.Error_CheckParams_InputFileNotFound, Run(In("none.pdf"), In("out.txt")));
        Assert.Equal(Status.Error_CheckParams_OutputFileAlreadyExist, Run(pdf, In("there.txt")));
        Assert.Equal(Status.Error_CheckParams_InputOutputFileMustDiffer, Run("-ow", "-of=txt", pdf, pdf));
        Assert.Equal(Status.Error_CheckParams_InputOutputFileFormatMustDiffer, Run(pdf, In("copy.pdf")));
        Assert.Equal(Status.Error_Convert_NotSupported, Run(In("there.txt"), In("out.png")));
        Assert.Equal(Status.Error_Convert_OpenInputFileFailed, Run("-if=pdf", In("there.txt"), In("out.rtf")));
    }

    [Fact]
    public void PasswordOpensAnEncryptedPdf()
    {
        var pdf = TwoPagePdf();
        var qpdf = Process.Start(new ProcessStartInfo("qpdf", "--encrypt user owner 256 -- \"" + pdf + "\" \"" + In("enc.pdf") + "\"") { UseShellExecute = false });
        qpdf.WaitForExit();
        Assert.Equal(Status.Error_Convert_OpenInputFileFailed, Run(In("enc.pdf"), In("no.txt")));
        Assert.Equal(Status.Ok, Run("-p=user", In("enc.pdf"), In("yes.txt")));
        Assert.Contains("Second page text", File.ReadAllText(In("yes.txt")));
    }

    [Fact]
    public void ProgramPrintsUsageAndExitsWithTheStatus()
    {
        Func<string, Tuple<int, string, string>> start = args =>
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FenriTo.exe") + "\" " + args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var process = Process.Start(info))
            {
                var output = process.StandardOutput.ReadToEnd();
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                return Tuple.Create(process.ExitCode, output, error);
            }
        };
        var help = start("-h a b");
        Assert.Equal(0, help.Item1);
        Assert.StartsWith("Usage: FenriTo input-file output-filename [options]", help.Item2);
        Assert.Contains("--page-range PAGERANGE, -pr PAGERANGE", help.Item2);
        var missing = start("\"" + In("none.pdf") + "\" out.txt");
        Assert.Equal((int)Status.Error_CheckParams_InputFileNotFound & 0xFF, missing.Item1);
        Assert.Equal("Input file does not exist. " + In("none.pdf"), missing.Item3.Trim());
    }

    [Fact]
    public void OptionValuesNeedAnEqualsSign()
    {
        var helper = new CmdlineOptionHelper();
        Assert.Equal("a=b", helper.GetOptionStrValue("-p=a=b", "p", "password"));
        Assert.Equal("x", helper.GetOptionStrValue("--password=x", "p", "password"));
        Assert.Null(helper.GetOptionStrValue("-p", "p", "password"));
        Assert.Null(helper.GetOptionStrValue("-pr=1", "p", "password"));
        Assert.True(helper.HasOption("--OVERWRITE", "ow", "overwrite"));
        Assert.False(helper.GetOptionBoolValue("-dt=yes", "dt", "detect-tables"));
        Assert.Equal(BoolWithAuto.Auto, helper.GetOptionBoolWithAutoValue("-fe=AUTO", "fe", "font-embed"));
        Assert.Equal(Tuple.Create(3, 4), helper.GetOptionIntTupleValue("-mis=3,,4", "mis", "min-img-size"));
        Assert.Null(helper.GetOptionIntTupleValue("-mis=3", "mis", "min-img-size"));
        Assert.Equal(1000, helper.GetOptionIntValue("-dpi=1,000", "dpi", "dpi"));
    }

    [Fact]
    public void UnreadableValuesAreIgnored()
    {
        var helper = new CmdlineOptionHelper();
        Assert.Equal(Color.Red.ToArgb(), helper.GetOptionFontColorValue("-fco=#FF0000", "fco", "font-color").Value.ToArgb());
        Assert.Equal(Color.Empty, helper.GetOptionFontColorValue("-fco=auto", "fco", "font-color"));
        Assert.Null(helper.GetOptionFontColorValue("-fco=#nocolour", "fco", "font-color"));
        Assert.Null(helper.GetOptionPageSizesValue("-psz=210,297", "psz", "page-size"));
        Assert.NotNull(helper.GetOptionPageSizesValue("-psz=210mm,0", "psz", "page-size"));
        Assert.Null(helper.GetOptionPageMarginsValue("-pml=5px", "pml", "page-margin-left"));
        Assert.Null(helper.GetOptionFontSizeValue("-fsz=-2", "fsz", "font-size"));
        Assert.Null(helper.GetOptionTextAlignmentValue("-tal=middle", "tal", "text-align"));
        Assert.Equal(Status.Ok, new FenriTo.FenriTo().ParseCmdArgs(new[] { "-fco=#nocolour", "-nds=,", "-ngs=.", "a", "b" }, out _));
    }
}
