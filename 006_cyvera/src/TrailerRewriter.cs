/*
 * Splits a template node's block into a text header, ending where the first match of a resource
 * pattern in Text ends, and the raw bytes after it, then writes the header text followed by those
 * bytes unchanged.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

internal sealed class TrailerRewriter : TemplateNode
{
    private byte[] contentBytes;
    private int headerLength;
    private int contentLength;
    internal TrailerRewriter(TemplateNode node)
    {
        this.StreamOffset = node.StreamOffset;
        this.ByteLength = node.ByteLength;
        this.Text = node.Text;
        this.EntryId = node.EntryId;
        this.Source = node.Source;
        this.SplitStreamData();
    }
    /// <summary>
    /// headerLength counts characters in Text but also serves as the byte offset into Source.C, so
    /// the split lines up only while header characters are single bytes. With no match, Index is 0
    /// and Value is empty, so the whole block becomes content.
    /// </summary>
    private void SplitStreamData()
    {
        var r1 = System.Text.RegularExpressions.Regex.Match(this.Text,
            ResourceStringDecoder.GetString(508446497)
        );
        headerLength = r1.Index + r1.Value.Length;
        contentLength = this.ByteLength - headerLength;

        contentBytes = new byte[contentLength];
        this.Source.C.Seek(this.StreamOffset + headerLength, System.IO.SeekOrigin.Begin);
        this.Source.C.Read(contentBytes, 0, contentLength);

        this.Source.C.Seek(this.StreamOffset, System.IO.SeekOrigin.Begin);
        System.IO.StreamReader r = new System.IO.StreamReader(this.Source.C);
        char[] buff = new char[headerLength];
        r.ReadBlock(buff, 0, headerLength);

        System.Text.StringBuilder sb = new StringBuilder();
        sb.Append(buff);
        this.Text = sb.ToString();
    }
    internal override void Resolve(
        System.Collections.Hashtable table)
    {
        base.Resolve(table);
    }
    /// <summary>
    /// The header is flushed before the bytes are copied so that they follow it; the returned count
    /// adds Text characters, not encoded bytes.
    /// </summary>
    internal override long WriteTo2(
        System.IO.Stream stream)
    {
        System.IO.StreamWriter s = new System.IO.StreamWriter(stream);

        s.Write(this.Text);
        s.Flush();

        System.IO.MemoryStream m = new System.IO.MemoryStream(contentBytes);

        m.WriteTo(stream);
        s.Flush();

        return contentLength + this.Text.Length;
    }
}
