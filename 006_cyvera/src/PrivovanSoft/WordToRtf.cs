using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

[assembly: InternalsVisibleTo("Tests")]

namespace PrivovanSoft
{
    /// <summary>
    /// The body of a .docx as RTF for the plain RTF engine: paragraphs and their alignment, runs with
    /// bold, italic, underline and size, tabs, line and page breaks, each table cell's paragraphs in turn.
    /// </summary>
    internal static class WordToRtf
    {
        static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        const string OfficeDocument = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
        const string Header = "{\\rtf1\\ansi\\deff0\r\n";

        /// <summary>The body of the package's main document part; throws when there is none.</summary>
        public static XElement ReadDocxBody(string path)
        {
            using (var package = Package.Open(path, FileMode.Open, FileAccess.Read))
            {
                var main = package.GetRelationshipsByType(OfficeDocument).First();
                var uri = PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), main.TargetUri);
                using (var stream = package.GetPart(uri).GetStream())
                    return XDocument.Load(stream).Root.Element(W + "body") ?? throw new InvalidDataException("no document body");
            }
        }

        public static string FromDocx(XElement body)
        {
            var rtf = new StringBuilder(Header);
            Blocks(body, rtf);
            return rtf.Append('}').ToString();
        }

        static void Blocks(XElement parent, StringBuilder rtf)
        {
            foreach (var e in parent.Elements())
            {
                if (e.Name == W + "p") Paragraph(e, rtf);
                else if (e.Name == W + "tbl") foreach (var cell in e.Elements(W + "tr").Elements(W + "tc")) Blocks(cell, rtf);
                else if (e.Name == W + "sdt" || e.Name == W + "sdtContent") Blocks(e, rtf);
            }
        }

        static void Paragraph(XElement p, StringBuilder rtf)
        {
            var jc = (string)p.Element(W + "pPr")?.Element(W + "jc")?.Attribute(W + "val");
            rtf.Append("\\pard").Append(Alignment(jc)).Append(' ');
            Runs(p, rtf);
            rtf.Append("\\par\r\n");
        }

        static string Alignment(string jc)
        {
            switch (jc)
            {
                case "center": return "\\qc";
                case "right": case "end": return "\\qr";
                case "both": case "distribute": return "\\qj";
                default: return "\\ql";
            }
        }

        // Runs, also those inside hyperlinks, insertions, smart tags, simple fields and content controls.
        static void Runs(XElement parent, StringBuilder rtf)
        {
            foreach (var e in parent.Elements())
            {
                if (e.Name == W + "r") Run(e, rtf);
                else if (e.Name == W + "hyperlink" || e.Name == W + "ins" || e.Name == W + "smartTag"
                    || e.Name == W + "fldSimple" || e.Name == W + "sdt" || e.Name == W + "sdtContent") Runs(e, rtf);
            }
        }

        static void Run(XElement r, StringBuilder rtf)
        {
            var pr = r.Element(W + "rPr");
            var format = new StringBuilder();
            if (On(pr, "b")) format.Append("\\b");
            if (On(pr, "i")) format.Append("\\i");
            var u = pr?.Element(W + "u");
            if (u != null && (string)u.Attribute(W + "val") != "none") format.Append("\\ul");
            if (int.TryParse((string)pr?.Element(W + "sz")?.Attribute(W + "val"), out int halfPoints)) format.Append("\\fs").Append(halfPoints);
            rtf.Append('{').Append(format);
            if (format.Length > 0) rtf.Append(' ');
            foreach (var e in r.Elements())
            {
                if (e.Name == W + "t") rtf.Append(Escape(e.Value));
                else if (e.Name == W + "tab") rtf.Append(Escape("\t"));
                else if (e.Name == W + "br") rtf.Append(Escape((string)e.Attribute(W + "type") == "page" ? "\f" : "\v"));
                else if (e.Name == W + "cr") rtf.Append(Escape("\v"));
                else if (e.Name == W + "noBreakHyphen") rtf.Append('-');
            }
            rtf.Append('}');
        }

        // A toggle property is on when present, unless its value turns it off.
        static bool On(XElement pr, string name)
        {
            var e = pr?.Element(W + name);
            var val = (string)e?.Attribute(W + "val");
            return e != null && val != "0" && val != "false" && val != "off";
        }

        /// <summary>
        /// RTF text: \ { } escaped; tab, line and page break as control words; other non-ASCII
        /// characters as \uN with the Windows-1252 byte (or ?) for readers that skip \u.
        /// </summary>
        public static string Escape(string text)
        {
            var rtf = new StringBuilder(text.Length);
            var ansi = Encoding.GetEncoding(1252, EncoderFallback.ReplacementFallback, DecoderFallback.ReplacementFallback);
            foreach (char c in text)
            {
                if (c == '\\' || c == '{' || c == '}') rtf.Append('\\').Append(c);
                else if (c == '\t') rtf.Append("\\tab ");
                else if (c == '\v') rtf.Append("\\line ");
                else if (c == '\f') rtf.Append("\\page ");
                else if (c >= 0x20 && c < 0x80) rtf.Append(c);
                else if (c >= 0x80)
                {
                    byte b = ansi.GetBytes(new[] { c })[0];
                    rtf.Append("\\u").Append((short)c).Append(b < 0x80 ? "?" : "\\'" + b.ToString("x2"));
                }
            }
            return rtf.ToString();
        }
    }
}
