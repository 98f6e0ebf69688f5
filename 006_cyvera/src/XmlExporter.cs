/*
 * Writes a list of IStyleItem entries to a stream in three forms: a paged binary form through
 * PageWriter, an XML document, and plain text. Each exporter walks the list in order, keeps at
 * most one item per ikx() key, and writes no item whose y() is null. A y() whose runtime type name
 * matches one decoded string is cast to string[] and written element by element. Any other value
 * is written through ToString().
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;

static class XmlExporter
{
    /// <summary>
    /// The header, a fixed seven-byte line and the closing lines come from decoded resource strings
    /// and writer calls; only the per-item body depends on the list.
    /// </summary>
    public static void WriteBinaryExport(Stream _stream, oJ list)
    {
        PageWriter wFunc = new PageWriter(_stream, null);
        wFunc.Z(ResourceStringDecoder.GetString(508454720));
        wFunc.Z(ResourceStringDecoder.GetString(508162766));
        wFunc.NewLine(false);
        wFunc.Z(new byte[] { 0x25, 0xce, 0xbc, 0xe1, 0xbf, 0xa6, 0x20 });
        wFunc.NewLine(false);
        wFunc.Z(ResourceStringDecoder.GetString(508454732));
        wFunc.NewLine(false);
        wFunc.u();
        wFunc.Z(ResourceStringDecoder.GetString(508454746));
        wFunc.y();
        // Holds the keys already seen, and List.Contains is a linear scan. A key is recorded
        // before the null check, so a later item with the same key is skipped even when its value
        // is set.
        List<string> bab = new List<string>();

        foreach (IStyleItem qwerty in list)
        {
            if (bab.Contains(qwerty.ikx()) == false)
            {
                bab.Add(qwerty.ikx());
                if (qwerty.y() != null)
                {
                    // Each written item is bracketed by u() and C(), and an array value is further
                    // bracketed by y() and U().
                    wFunc.u();
                    wFunc.Z(ResourceStringDecoder.GetString(508454715));
                    wFunc.Z(ResourceStringDecoder.GetString(508184773) + qwerty.ikx() + ResourceStringDecoder.GetString(508184781));
                    wFunc.Z(ResourceStringDecoder.GetString(508454660));
                    if (qwerty.y().GetType().Name == ResourceStringDecoder.GetString(508454669))
                    {
                        wFunc.y();
                        foreach (var str in (string[])qwerty.y())
                        {
                            wFunc.Z(ResourceStringDecoder.GetString(508184773));
                            // Strings whose highest character is below 256 are written directly;
                            // any other string goes through the hasher overload. An empty string is
                            // written directly.
                            if (str.ToCharArray().DefaultIfEmpty().Max<char>() < 256)
                            {
                                // Before writing, every occurrence of one decoded substring is
                                // replaced by another; the same replacement is used for single
                                // values and in the text export.
                                wFunc.Z(str.Replace(ResourceStringDecoder.GetString(508451510), ResourceStringDecoder.GetString(508109142)));
                            }
                            else
                            {
                                wFunc.Z(str.Replace(ResourceStringDecoder.GetString(508451510), ResourceStringDecoder.GetString(508109142)), (IHasher)ColorFactory.t());
                            }
                            wFunc.Z(ResourceStringDecoder.GetString(508184781));
                        }
                        wFunc.U();
                    }
                    else
                    {
                        wFunc.Z(ResourceStringDecoder.GetString(508184773));
                        // Single values get the same character test and replacement, applied to
                        // ToString().
                        if (qwerty.y().ToString().ToCharArray().DefaultIfEmpty().Max<char>() < 256)
                        {
                            wFunc.Z(qwerty.y().ToString().Replace(ResourceStringDecoder.GetString(508451510), ResourceStringDecoder.GetString(508109142)));
                        }
                        else
                        {
                            wFunc.Z(qwerty.y().ToString().Replace(ResourceStringDecoder.GetString(508451510), ResourceStringDecoder.GetString(508109142)), (IHasher)ColorFactory.t());
                        }
                        wFunc.Z(ResourceStringDecoder.GetString(508184781));
                    }
                    wFunc.C();
                }
            }
        }
        // Issued after the loop, this pairs with the y() before it. The trailer that follows does
        // not depend on the list.
        wFunc.U();
        wFunc.Z(ResourceStringDecoder.GetString(508454684));
        wFunc.NewLine(false);
        wFunc.Z(ResourceStringDecoder.GetString(508138950));
        wFunc.NewLine(false);
        wFunc.Z(ResourceStringDecoder.GetString(508138899));
        wFunc.NewLine(false);
        wFunc.u();
        wFunc.Z(ResourceStringDecoder.GetString(508454887));
        wFunc.C();
        wFunc.NewLine(false);
        wFunc.Z(ResourceStringDecoder.GetString(508159877));
    }

    public static void WriteXmlExport(Stream _stream, oJ list)
    {
        // The keys and values are escaped before concatenation, so the result is well-formed
        // XML for LoadXml.
        string text = string.Empty;
        // The document start is three decoded pieces. Each kept item adds a decoded opening with
        // its escaped key, one wrapped piece per value, and a decoded close.
        text += (ResourceStringDecoder.GetString(508454905));
        text += (ResourceStringDecoder.GetString(508454827));
        text += (ResourceStringDecoder.GetString(508454511));
        List<string> bab = new List<string>();
        foreach (IStyleItem str in list)
        {
            // As in the binary export, the key is recorded even when y() is null.
            if (bab.Contains(str.ikx()) == false)
            {
                bab.Add(str.ikx());
                if (str.y() != null)
                {
                    text += ResourceStringDecoder.GetString(508454526);
                    text += $"{(object) SecurityElement.Escape(str.ikx())}";
                    text += ResourceStringDecoder.GetString(508123292);
                    if (str.y().GetType().Name == ResourceStringDecoder.GetString(508454669))
                    {
                        foreach (var tib in (string[])str.y())
                        {
                            text += ResourceStringDecoder.GetString(508454482);
                            // SecurityElement.Escape replaces ampersands, angle brackets, quotes
                            // and apostrophes with entities.
                            text += $"{(object) SecurityElement.Escape(tib)}";
                            text += ResourceStringDecoder.GetString(508454432);
                        }
                    }
                    else
                    {
                        text += ResourceStringDecoder.GetString(508454482);
                        text += $"{(object) SecurityElement.Escape(str.y().ToString())}";
                        text += ResourceStringDecoder.GetString(508454432);
                    }
                    text += ResourceStringDecoder.GetString(508454447);
                }
            }
        }
        text += ResourceStringDecoder.GetString(508454462);
        text += ResourceStringDecoder.GetString(508454414);
        System.Xml.XmlDocument cib = new XmlDocument();
        // LoadXml parses the whole string first. If the text is not well-formed, an XmlException
        // is thrown and nothing reaches the stream.
        cib.LoadXml(text);
        cib.Save(_stream);
    }

    public static void WriteTextExport(Stream _stream, oJ list)
    {
        // The whole text is built in memory. qwerty and tib start empty and become a decoded
        // separator after the first write, so separators fall only between items and between array
        // elements.
        string text = ResourceStringDecoder.GetString(508195089);
        List<string> bab = new List<string>();
        var qwerty = string.Empty;
        foreach (IStyleItem str in list)
        {
            // Here the key is recorded only when y() is set, so a later item with the same key and
            // a value is still written, unlike in the other two exports.
            if (str.y() != null && bab.Contains(str.ikx()) == false)
            {
                bab.Add(str.ikx());
                text += qwerty;
                text += ResourceStringDecoder.GetString(508212304) + $"{(object) str.ikx()}" + ResourceStringDecoder.GetString(508454428);
                // An array value is enclosed between two decoded pieces, and each element is
                // wrapped on both sides by the same piece that opens the key.
                if (str.y().GetType().Name == ResourceStringDecoder.GetString(508454669))
                {
                    text += ResourceStringDecoder.GetString(508184617);
                    var tib = string.Empty;
                    foreach (var dsa in (string[])str.y())
                    {
                        text += tib;
                        text += ResourceStringDecoder.GetString(508212304);
                        text += $"{(object) dsa.Replace(ResourceStringDecoder.GetString(508451510), ResourceStringDecoder.GetString(508109142))}";
                        text += ResourceStringDecoder.GetString(508212304);
                        tib = ResourceStringDecoder.GetString(508195159);
                    }
                    text += ResourceStringDecoder.GetString(508184625);
                }
                else
                {
                    // The text export applies no escaping and no character test, only the
                    // substring replacement.
                    text += ResourceStringDecoder.GetString(508212304);
                    text += $"{(object) str.y().ToString().Replace(ResourceStringDecoder.GetString(508451510), ResourceStringDecoder.GetString(508109142))}";
                    text += ResourceStringDecoder.GetString(508212304);
                }
                qwerty = ResourceStringDecoder.GetString(508195159);
            }
        }
        text += ResourceStringDecoder.GetString(508195081);
        // StreamWriter(Stream) encodes UTF-8 without a byte order mark. It is flushed but not
        // disposed, so the caller's stream stays open.
        System.IO.StreamWriter sw = new System.IO.StreamWriter(_stream);
        sw.Write(text);
        sw.Flush();
    }
}
