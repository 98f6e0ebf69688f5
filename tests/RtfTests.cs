using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PrivovanSoft;
using Xunit;

public class RtfTests : IDisposable
{
    static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
    const string TwoPages = @"{\rtf1\ansi\deff0{\fonttbl{\f0 Times New Roman;}}\f0\fs24 Plain {\b bold} {\i italic} {\fs40 big}\par\page Second\par}";
    readonly string dir = Path.Combine(Path.GetTempPath(), "RtfTests" + Guid.NewGuid().ToString("N"));

    public RtfTests() { Directory.CreateDirectory(dir); }
    public void Dispose() { Directory.Delete(dir, true); }

    string Write(string name, byte[] data) { var p = Path.Combine(dir, name); File.WriteAllBytes(p, data); return p; }
    string Write(string name, string rtf) => Write(name, Latin1.GetBytes(rtf));

    // Converts with conv (a new RenlaZa if null) and returns the PDF as one char per byte.
    string Pdf(Func<RenlaZa, string, string, int> job, string input, RenlaZa conv = null)
    {
        var output = Path.Combine(dir, "out.pdf");
        Assert.Equal(0, job(conv ?? new RenlaZa(), input, output));
        return Latin1.GetString(File.ReadAllBytes(output));
    }

    [Fact]
    public void RtfBecomesPdfWithItsStylesAndPages()
    {
        var conv = new RenlaZa();
        conv.SetSerial("YOUR-SERIAL-NUMBER");
        var pdf = Pdf((c, i, o) => c.RtfToPdfConvertFile(i, o), Write("in.rtf", TwoPages), conv);
        Assert.StartsWith("%PDF-1.4", pdf);
        Assert.Contains("/Count 2", pdf);
        Assert.Contains("/BaseFont /Times-Bold", pdf);
        Assert.Contains("/BaseFont /Times-Italic", pdf);
        Assert.Contains("20.00 Tf", pdf);
        Assert.Contains("(Second) Tj", pdf);
    }

    [Fact]
    public void BoldTextInTheDefaultFontStaysTimes()
    {
        // No \f in the body: the text takes the engine's Times entry, whose name a later font must not overwrite.
        var pdf = Pdf((c, i, o) => c.RtfToPdfConvertFile(i, o), Write("in.rtf", @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}Plain {\b bold}\par}"));
        Assert.Contains("/BaseFont /Times-Bold", pdf);
        Assert.DoesNotContain("Helvetica-Bold", pdf);
    }

    [Fact]
    public void ConvertFileTakesRtfByItsExtension()
    {
        Assert.Contains("(Second) Tj", Pdf((c, i, o) => c.ConvertFile(i, o), Write("1.rtf", TwoPages)));
    }

    [Fact]
    public void TextBecomesPdfWithAccentsAndEscapes()
    {
        var pdf = Pdf((c, i, o) => c.TextToPdfConvertFile(i, o), Write("in.txt", Encoding.UTF8.GetBytes("caf\u00e9 {\u00fcber}\r\nnext line")));
        Assert.Contains(@"(caf\351 \{\374ber\}) Tj", pdf);
        Assert.Contains("(next line) Tj", pdf);
        // A file that is not UTF-8 is read as Latin-1.
        Assert.Contains(@"(caf\351) Tj", Pdf((c, i, o) => c.TextToPdfConvertFile(i, o), Write("latin.txt", Latin1.GetBytes("caf\u00e9"))));
    }

    [Fact]
    public void ReturnCodesTellWhatFailed()
    {
        var conv = new RenlaZa();
        var input = Write("in.rtf", TwoPages);
        Assert.Equal(1, conv.RtfToPdfConvertFile(Path.Combine(dir, "missing.rtf"), Path.Combine(dir, "a.pdf")));
        Assert.Equal(1, conv.TextToPdfConvertFile(Path.Combine(dir, "missing.txt"), Path.Combine(dir, "a.pdf")));
        Assert.Equal(2, conv.RtfToPdfConvertFile(input, Path.Combine(dir, "no", "such", "a.pdf")));
        Assert.Equal(3, conv.RtfToPdfConvertFile(Write("plain.rtf", "just text"), Path.Combine(dir, "b.pdf")));
        Assert.False(File.Exists(Path.Combine(dir, "b.pdf")));
    }

    [Fact]
    public void HeaderFooterRtfFileLoadsOrThrows()
    {
        var header = new eHeaderFooter(new cyvera.Converter());
        header.FromRtfFile(Write("head.rtf", @"{\rtf1 Head\par}"));
        Assert.Equal(@"{\rtf1 Head\par}", header.Get());
        Assert.Throws<FileNotFoundException>(() => header.FromRtfFile(Path.Combine(dir, "missing.rtf")));
        Assert.Equal(@"{\rtf1 Head\par}", header.Get());
        // A file that another program holds open for reading only is still read.
        var foot = Write("foot.rtf", @"{\rtf1 Foot\par}");
        using (new FileStream(foot, FileMode.Open, FileAccess.Read, FileShare.Read))
            header.FromRtfFile(foot);
        Assert.Equal(@"{\rtf1 Foot\par}", header.Get());
    }

    [Fact]
    public void XrefOffsetsSizeAndStreamsAreExact()
    {
        var pdf = Pdf((c, i, o) => c.RtfToPdfConvertFile(i, o), Write("in.rtf", TwoPages));
        var startxref = int.Parse(Regex.Match(pdf, @"startxref\r(\d+)\r%%EOF$").Groups[1].Value);
        Assert.StartsWith("xref\r0 ", pdf.Substring(startxref));
        var entries = Regex.Matches(pdf.Substring(startxref), @"(\d{10}) 00000 n\r\n").Cast<Match>().ToList();
        Assert.Contains("0000000000 65535 f\r\n", pdf);
        Assert.Contains("/Size " + (entries.Count + 1) + "\r", pdf);
        for (int n = 1; n <= entries.Count; n++)
            Assert.StartsWith(n + " 0 obj", pdf.Substring(int.Parse(entries[n - 1].Groups[1].Value)));
        foreach (Match m in Regex.Matches(pdf, @"/Length (\d+)\r>>\rstream\r\n"))
            Assert.StartsWith("endstream", pdf.Substring(m.Index + m.Length + int.Parse(m.Groups[1].Value)));
    }

    [Fact]
    public void TrialLimitsStayWithASerial()
    {
        var conv = new RenlaZa();
        conv.Serial = "YOUR-SERIAL-NUMBER";
        var rtf = @"{\rtf1\ansi " + string.Concat(Enumerable.Range(1, 12).Select(i => "Page " + i + @"\par\page ")) + "}";
        var pdf = Pdf((c, i, o) => c.RtfToPdfConvertFile(i, o), Write("long.rtf", rtf), conv);
        Assert.Contains("/Count 10", pdf);
        Assert.DoesNotContain("(Page 11)", pdf);
        Assert.Contains("(Converted by trial version", pdf);
        Assert.Contains("/URI (www.pdfvendor.example/products/renlaza/order.php)", pdf);
    }

    [Fact]
    public void PageSettingsReachThePdf()
    {
        var conv = new RenlaZa();
        conv.PageSettings.Size.A4();
        conv.PageSettings.Orientation = RenlaZa.PageSetting.Orientations.Landscape;
        conv.PageSettings.MarginLeft.Mm(50);
        conv.PageSettings.MarginTop = new RenlaZa.PageSetting.Margins();
        conv.PageSettings.MarginTop.Inch(2);
        var pdf = Pdf((c, i, o) => c.RtfToPdfConvertFile(i, o), Write("in.rtf", TwoPages), conv);
        Assert.Contains("/MediaBox [0 0 842 595.35]", pdf);
        // 50 mm from the left; the first line's baseline sits below a top margin of 2 inches.
        Assert.Matches(@"1 0 0 1 141\.750 (\d+)\.\d+ Tm\r\(Plain", pdf);
        Assert.True(int.Parse(Regex.Match(pdf, @"1 0 0 1 141\.750 (\d+)\.\d+ Tm\r\(Plain").Groups[1].Value) < 595 - 144);

        conv = new RenlaZa();
        conv.PageSettings.Size.Width.Inch = 5;
        conv.PageSettings.Size.Height = RenlaZa.Sizes.FromMm(100);
        Assert.Matches(@"/MediaBox \[0 0 360\.0\d 283\.5\]", Pdf((c, i, o) => c.TextToPdfConvertFile(i, o), Write("in.txt", "x"), conv));
    }

    [Fact]
    public void TextSettingsReachThePdf()
    {
        var conv = new RenlaZa();
        conv.TextSettings.FontFace.Courier();
        conv.TextSettings.FontSize = 15;
        conv.TextSettings.FontColor = Color.Red;
        conv.TextSettings.Aligment.Right();
        var pdf = Pdf((c, i, o) => c.TextToPdfConvertFile(i, o), Write("in.txt", "right"), conv);
        Assert.Matches(@"/F(\d+) 15\.00 Tf", pdf);
        Assert.Contains("/Name /F" + Regex.Match(pdf, @"/F(\d+) 15\.00 Tf").Groups[1].Value + "\r/BaseFont /Courier\r", pdf);
        Assert.Contains("1.000 .000 .000 rg", pdf);
        // Courier is 600/1000 wide: 5 letters at 15 pt end at the right margin, 612 - 90.
        var x = float.Parse(Regex.Match(pdf, @"15\.00 Tf\r1 0 0 1 ([\d.]+) [\d.]+ Tm\r\(right\)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        Assert.InRange(x + 5 * 9, 612 - 90 - 5, 612 - 90 + 1);
    }

    [Fact]
    public void LinesAreMeasuredAndPlacedByTheirText()
    {
        // A right-aligned line starts where its width puts it: I with diaeresis is as wide as I.
        Func<string, string> startOf = text => Regex.Match(Pdf((c, i, o) => c.RtfToPdfConvertFile(i, o), Write("in.rtf", @"{\rtf1\ansi\qr " + text + @"\par}")), @"1 0 0 1 ([\d.]+) [\d.]+ Tm\r\(").Groups[1].Value;
        Assert.Equal(startOf("IIII"), startOf(@"\'cf\'cf\'cf\'cf"));
        // Text lowered with \dn pushes the next line down.
        Func<string, string> nextLine = line => Regex.Match(Pdf((c, i, o) => c.RtfToPdfConvertFile(i, o), Write("in.rtf", @"{\rtf1\ansi " + line + @"\par Next\par}")), @"1 0 0 1 [\d.]+ ([\d.]+) Tm\r\(Next").Groups[1].Value;
        Assert.True(float.Parse(nextLine(@"A {\dn6 low} line"), System.Globalization.CultureInfo.InvariantCulture) < float.Parse(nextLine("A low line"), System.Globalization.CultureInfo.InvariantCulture));
    }
}
