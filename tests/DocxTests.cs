using System.Xml.Linq;
using PrivovanSoft;
using Xunit;

public class DocxTests
{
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

    [Fact]
    public void DocTextParagraphsBecomeRtfParagraphs()
    {
        Assert.Equal("{\\rtf1\\ansi\\deff0\r\n\\pard\\ql one\\tab two\\par\r\n\\pard\\ql \\{3\\}\\par\r\n}", WordToRtf.FromText("one\ttwo\r{3}\r"));
    }
}
