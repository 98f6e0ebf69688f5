using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using cyvera;
using PrivovanSoft;
using Xunit;

public class HtmlTests
{
    static string Rtf(string html) => new Converter().ConvertString(html);

    static string PdfText(string pdf)
    {
        var p = Process.Start(new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { RedirectStandardOutput = true, UseShellExecute = false });
        string text = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return text;
    }

    [Fact]
    public void HtmlFileBecomesPdfWithItsTextInOrder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "htmltests");
        Directory.CreateDirectory(dir);
        string html = Path.Combine(dir, "page.html"), pdf = Path.Combine(dir, "page.pdf");
        File.WriteAllText(html, "<html><body>\n<h1>Quarterly Report</h1>\n<p>First paragraph with <b>bold</b> words.</p>\n"
            + "<ul>\n<li>Apple item</li>\n<li>Banana item</li>\n</ul>\n<table border=\"1\">\n<tr><td>Cell one</td> <td>Cell two</td></tr>\n</table>\n"
            + "<img src=\"missing.png\">\n<p>Closing words.</p>\n</body></html>");
        File.Delete(pdf);

        Assert.Equal(0, new RenlaZa().HtmlToPdfConvertFile(html, pdf));
        string text = string.Join(" ", PdfText(pdf).Split(new[] { ' ', '\n', '\r', '\f' }, System.StringSplitOptions.RemoveEmptyEntries));
        Assert.Contains("Quarterly Report First paragraph with bold words. Apple item Banana item Cell one Cell two Closing words.", text);
        using (new FileStream(html, FileMode.Open, FileAccess.Read, FileShare.Read))
            Assert.Equal(0, new RenlaZa().HtmlToPdfConvertFile(html, pdf));
        Assert.Equal(1, new RenlaZa().HtmlToPdfConvertFile(Path.Combine(dir, "absent.html"), pdf));
    }

    [Fact]
    public void UnreadableTagNamesLeaveTheTextInOrderAndDoNotThrow()
    {
        // The tag names are hidden strings (some of them empty), so no tag is recognised: the text
        // must still come through, one paragraph, in document order.
        string rtf = Rtf("<h1>Head</h1>\n<p>One <b>two</b></p>\n<ul><li>three</li></ul>\n<caption>four</caption>");
        Assert.StartsWith(@"{\rtf1\ansi", rtf);
        Assert.Contains("Head One two three four", rtf);
        Assert.EndsWith("\\par\r\n}", rtf);
    }

    [Fact]
    public void TextIsEscapedAndEntitiesAndUtf8AreDecoded()
    {
        string rtf = Rtf("a\\b{c} caf\u00c3\u00a9 \u00e2\u0082\u00ac x&lt;y&amp;z&#65;&nbsp;!");
        Assert.Contains(@"a\\b\{c\} caf\'e9 \u8364? x<y&zA\~!", rtf);
    }

    [Fact]
    public void WhitespaceCollapsesAndCommentsAreDropped()
    {
        string rtf = Rtf("one \r\n\t two<!-- gone -->three");
        Assert.Contains("one twothree", rtf);
        Assert.DoesNotContain("gone", rtf);
    }

    [Fact]
    public void StyleBlocksAreNotText()
    {
        string rtf = Rtf("<html><head><style>\np { color: #ff0000 }\n</style></head><body>body text</body></html>");
        Assert.Contains(@"\ql \plain\f0\fs24 body text\par", rtf);
        Assert.DoesNotContain("#ff0000", rtf);
    }

    [Fact]
    public void PageSizeOrientationAndMarginsBecomePaperAndMargins()
    {
        var c = new Converter { PageSize = ePageSize.A4, PageOrientation = ePageOrientation.Landscape, PageMarginLeft = 20, PageMarginTop = 5 };
        string rtf = c.ConvertString("x");
        Assert.Contains(@"\paperw16839\paperh11907\margl1134\margr567\margt283\margb567", rtf);
    }

    [Fact]
    public void MissingHtmlFileGivesNoText()
    {
        Assert.Equal("", new Converter().ConvertFileToString(Path.Combine(Path.GetTempPath(), "no-such-page.html")));
    }

    [Fact]
    public void ConvertFileConvertsAWebPage()
    {
        // a one-request web server on 127.0.0.1 stands in for the web site
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        var serve = Task.Run(() =>
        {
            using (var client = server.AcceptTcpClient())
            using (var stream = client.GetStream())
            {
                var reader = new StreamReader(stream);
                while (reader.ReadLine().Length > 0) { }
                byte[] reply = System.Text.Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: text/html\r\n\r\n<p>Web page text</p>");
                stream.Write(reply, 0, reply.Length);
            }
        });
        string rtf = Path.Combine(Path.GetTempPath(), "htmltests", "web.rtf");
        Directory.CreateDirectory(Path.GetDirectoryName(rtf));
        File.Delete(rtf);
        var c = new Converter();
        c.BeforeImageDownload += request => request.Proxy = null;
        int code = c.ConvertFile("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/page.html", rtf);
        serve.Wait(10000);
        server.Stop();

        Assert.Equal(0, code);
        Assert.Contains("Web page text", File.ReadAllText(rtf));
    }

    [Fact]
    public void ConvertFileWritesAnOutputNamedWithoutAFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "htmltests", "bare"), was = Directory.GetCurrentDirectory();
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "page.html"), "<p>Bare name text</p>");
        File.Delete(Path.Combine(dir, "out.rtf"));
        Directory.SetCurrentDirectory(dir);
        try
        {
            Assert.Equal(0, new Converter().ConvertFile("page.html", "out.rtf"));
            Assert.Contains("Bare name text", File.ReadAllText("out.rtf"));
            Assert.Equal(0, new Converter().ConvertFile("page.html", "out.rtf"));
            File.WriteAllText("out", "");
            Assert.Equal(0, new Converter().ConvertFile("page.html", "out"));
        }
        finally
        {
            Directory.SetCurrentDirectory(was);
        }
    }
}
