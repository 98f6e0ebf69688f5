using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PrivovanSoft;
using Xunit;

public class DocxTests
{
    static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "docx");

    // The words of the PDF's text, as pdftotext gives it, joined by single spaces.
    static string PdfWords(string pdf)
    {
        var pdftotext = Process.Start(new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { RedirectStandardOutput = true, UseShellExecute = false });
        var words = pdftotext.StandardOutput.ReadToEnd().Split(new[] { ' ', '\n', '\r', '\f' }, StringSplitOptions.RemoveEmptyEntries);
        pdftotext.WaitForExit();
        return string.Join(" ", words);
    }

    [Fact]
    public void DocxFileBecomesPdfWithItsTextInOrder()
    {
        string pdf = Path.Combine(Path.GetTempPath(), "docxtests-sample.docx.pdf");
        File.Delete(pdf);
        Assert.Equal(0, new RenlaZa().DocxToPdfConvertFile(Path.Combine(Data, "sample.docx"), pdf));
        Assert.Contains("Quarterly Report The first paragraph has a bold word and an italic word. Second paragraph: underlined after tab next line "
            + "Cell A1 Cell B1 Cell A2 Caf\u00e9 B2 Closing paragraph.", PdfWords(pdf));
    }

    [Fact]
    public void DocFileBecomesPdfWithItsTextInOrder()
    {
        string pdf = Path.Combine(Path.GetTempPath(), "docxtests-sample.doc.pdf");
        File.Delete(pdf);
        Assert.Equal(0, new RenlaZa().DocToPdfConvertFile(Path.Combine(Data, "sample.doc"), pdf));
        Assert.Contains("First paragraph of the Word document. Second paragraph, caf\u00e9", PdfWords(pdf));
    }

    [Theory]
    [InlineData("sample.docx")]
    [InlineData("sample.doc")]
    public void DamagedOrMissingInputReturnsOne(string name)
    {
        byte[] whole = File.ReadAllBytes(Path.Combine(Data, name));
        string damaged = Path.Combine(Path.GetTempPath(), "docxtests-damaged-" + name), pdf = damaged + ".pdf";
        File.WriteAllBytes(damaged, whole.Take(whole.Length / 2).ToArray());
        Func<string, string, int> convert = name.EndsWith(".docx") ? new RenlaZa().DocxToPdfConvertFile : (Func<string, string, int>)new RenlaZa().DocToPdfConvertFile;
        Assert.Equal(1, convert(damaged, pdf));
        Assert.Equal(1, convert(Path.Combine(Data, "absent-" + name), pdf));
        Assert.False(File.Exists(pdf));
    }

    static string Rtf(string bodyXml) => WordToRtf.FromDocx(XElement.Parse(
        "<w:body xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\">" + bodyXml + "</w:body>"));

    [Fact]
    public void RtfTextIsEscaped()
    {
        Assert.Equal(@"a\\b\{c\}", WordToRtf.Escape(@"a\b{c}"));
        Assert.Equal(@"caf\u233\'e9 \u321?\u8364\'80\u-255?", WordToRtf.Escape("caf\u00e9 \u0141\u20ac\uff01"));
        Assert.Equal(@"a\tab b\line c\page d", WordToRtf.Escape("a\tb\vc\fd"));
    }

    [Theory]
    [InlineData("<w:jc w:val=\"center\"/>", @"\pard\qc ")]
    [InlineData("<w:jc w:val=\"right\"/>", @"\pard\qr ")]
    [InlineData("<w:jc w:val=\"both\"/>", @"\pard\qj ")]
    [InlineData("", @"\pard\ql ")]
    public void ParagraphAlignmentBecomesRtf(string pPr, string expected)
    {
        Assert.Contains(expected + "{x}\\par", Rtf("<w:p><w:pPr>" + pPr + "</w:pPr><w:r><w:t>x</w:t></w:r></w:p>"));
    }

    [Fact]
    public void RunFormattingIsOnlyWhatIsSwitchedOn()
    {
        var rtf = Rtf("<w:p><w:r><w:rPr><w:b/><w:i w:val=\"1\"/><w:u w:val=\"single\"/><w:sz w:val=\"28\"/></w:rPr><w:t>on</w:t></w:r>"
            + "<w:r><w:rPr><w:b w:val=\"0\"/><w:i w:val=\"false\"/><w:u w:val=\"none\"/></w:rPr><w:t xml:space=\"preserve\"> off</w:t></w:r></w:p>");
        Assert.Contains(@"{\b\i\ul\fs28 on}{ off}", rtf);
    }

    [Fact]
    public void BreaksTabsAndLinkedRunsAreKeptDeletedTextIsNot()
    {
        var rtf = Rtf("<w:p><w:r><w:t>a</w:t><w:tab/><w:t>b</w:t><w:br/><w:t>c</w:t><w:br w:type=\"page\"/></w:r>"
            + "<w:hyperlink><w:r><w:t>link</w:t></w:r></w:hyperlink><w:del><w:r><w:delText>gone</w:delText></w:r></w:del></w:p>");
        Assert.Contains(@"{a\tab b\line c\page }{link}\par", rtf);
        Assert.DoesNotContain("gone", rtf);
    }

    [Fact]
    public void EachTableCellParagraphIsItsOwnParagraphInReadingOrder()
    {
        string Cell(string t) => "<w:tc><w:tcPr/><w:p><w:r><w:t>" + t + "</w:t></w:r></w:p></w:tc>";
        var rtf = Rtf("<w:tbl><w:tr>" + Cell("A1") + Cell("B1") + "</w:tr><w:tr>" + Cell("A2")
            + "<w:tc><w:tbl><w:tr>" + Cell("inner") + "</w:tr></w:tbl></w:tc></w:tr></w:tbl>");
        Assert.Contains(@"\pard\ql {A1}\par" + "\r\n" + @"\pard\ql {B1}\par" + "\r\n" + @"\pard\ql {A2}\par" + "\r\n" + @"\pard\ql {inner}\par", rtf);
    }
}
