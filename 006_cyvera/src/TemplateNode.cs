/*
 * Represents one numbered section of a text stream read through DocumentReader and rewrites its
 * text with regular expressions. Create either measures and reads the section from a stream offset
 * or builds it from given content, and wraps Root sections in TrailerRewriter. The query methods
 * pull numbers and titles out of Text, while GetLeaves and Collect follow references into other
 * sections fetched from the reader. Resolve renumbers references through a map before WriteTo2
 * writes the text as Latin-1, and ReadContent separately decompresses a block found after a
 * marker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

internal class TemplateNode
{
    /// <summary>
    /// Start of the section in the source stream; nodes built from content hold -1 here and -1 in
    /// ByteLength.
    /// </summary>
    internal long StreamOffset;

    internal int EntryId;

    internal int ByteLength;

    internal string Text;

    internal DocumentReader Source;

    /// <summary>
    /// Bound to ReplaceReference in Create after any TrailerRewriter wrap, so it targets the node
    /// actually returned.
    /// </summary>
    private MatchEvaluator referenceEvaluator;

    protected NodeKind3 Kind;

    /// <summary>
    /// Set by Resolve and read by ReplaceReference; it stays null until Resolve runs.
    /// </summary>
    private Hashtable numberMap;

    public TemplateNode()
    {
    }

    internal static TemplateNode Create(DocumentReader reader, int entryId, long offset)
    {
        TemplateNode node = new TemplateNode();
        node.Source = reader;
        node.EntryId = entryId;
        node.StreamOffset = offset;
        // MeasureLength must run first, because LoadText reads exactly ByteLength bytes from the
        // offset.
        node.MeasureLength(reader);
        node.LoadText();
        // The kind is computed from the loaded text, and a Root node is replaced by a
        // TrailerRewriter around it.
        if (node.GetKind() == NodeKind3.Root)
        {
            node = new TrailerRewriter(node);
        }
        node.referenceEvaluator = new MatchEvaluator(node.ReplaceReference);
        return node;
    }

    internal static TemplateNode Create(DocumentReader reader, int entryId, string content)
    {
        TemplateNode node = new TemplateNode();
        node.Source = reader;
        node.EntryId = entryId;
        node.StreamOffset = -1L;
        node.ByteLength = -1;
        // Text is built from the entry id, a decoded prefix, the content and a decoded suffix,
        // with no stream position behind it.
        string[] strArray = new string[] { node.EntryId.ToString(), ResourceStringDecoder.GetString(508451480), content, ResourceStringDecoder.GetString(508446054) };
        node.Text = string.Concat(strArray);
        if (node.GetKind() == NodeKind3.Root)
        {
            node = new TrailerRewriter(node);
        }
        node.referenceEvaluator = new MatchEvaluator(node.ReplaceReference);
        return node;
    }

    private void LoadText()
    {
        // The reader seeks back because MeasureLength left the stream past the section. Each byte
        // becomes one char of the same value.
        this.Source.BaseStream.Seek(this.StreamOffset, SeekOrigin.Begin);
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < this.ByteLength; i++)
        {
            stringBuilder.Append((char)this.Source.BaseStream.ReadByte());
        }
        this.Text = stringBuilder.ToString();
    }

    private void MeasureLength(DocumentReader reader)
    {
        Stream stream = reader.BaseStream;
        // Bytes are counted from the offset until the current run of consecutive bytes valued 98
        // to 111 equals a decoded marker; any other byte resets the run, and end of stream also
        // stops the loop. Following bytes that match a decoded pattern are counted too. The first
        // byte that fails the pattern is read but not counted.
        stream.Seek(this.StreamOffset, SeekOrigin.Begin);
        Regex.Match(string.Empty, ResourceStringDecoder.GetString(508446069));
        int num = 0;
        this.ByteLength = 0;
        String str = string.Empty;
        while (num != -1)
        {
            num = stream.ReadByte();
            this.ByteLength++;
            if ((num > 97) && (num < 112))
            {
                str = str + ((char)num).ToString();
                if (str == ResourceStringDecoder.GetString(508138950))
                {
                    num = -1;
                }
            }
            else
            {
                str = string.Empty;
            }
        }
        for (char ch = (char)stream.ReadByte(); Regex.IsMatch(ch.ToString(), ResourceStringDecoder.GetString(508113678)); ch = (char)stream.ReadByte())
        {
            this.ByteLength++;
        }
    }

    internal NodeKind3 GetKind()
    {
        // Kind 0 means not yet computed. The result is cached, so later edits to Text do not
        // change it.
        if (this.Kind == 0)
        {
            // Leaf needs the first pattern present and the second absent. Both patterns are
            // evaluated because & does not short-circuit.
            if (Regex.IsMatch(this.Text, ResourceStringDecoder.GetString(508446021)) & !Regex.IsMatch(this.Text, ResourceStringDecoder.GetString(508446033)))
            {
                this.Kind = NodeKind3.Leaf;
                return this.Kind;
            }
            if (Regex.IsMatch(this.Text, ResourceStringDecoder.GetString(508138934)))
            {
                this.Kind = NodeKind3.Root;
                return this.Kind;
            }
            this.Kind = NodeKind3.Other;
        }
        return this.Kind;
    }

    internal int GetNumber(string key)
    {
        // The key is spliced into a decoded pattern. No match gives 0, and int.Parse throws on a
        // value outside int range.
        Match match = Regex.Match(this.Text, string.Concat(ResourceStringDecoder.GetString(508168406), key, ResourceStringDecoder.GetString(508446046)), RegexOptions.ExplicitCapture);
        int num = 0;
        if (match.Success)
        {
            num = int.Parse(match.Groups[ResourceStringDecoder.GetString(508090658)].Value);
        }
        return num;
    }

    internal int[] GetNumbers(string key)
    {
        ArrayList arrayLists = new ArrayList();
        // Every capture of the named group in the first match is parsed; no match gives an empty
        // array.
        foreach (Capture capture in Regex.Match(this.Text, string.Concat(new string[] { ResourceStringDecoder.GetString(508168406), key, ResourceStringDecoder.GetString(508446001) }), RegexOptions.ExplicitCapture).Groups[ResourceStringDecoder.GetString(508172874)].Captures)
        {
            arrayLists.Add(int.Parse(capture.Value));
        }
        return arrayLists.ToArray(typeof(int)) as int[];
    }

    internal ArrayList GetLeaves()
    {
        ArrayList arrayLists = new ArrayList();
        // Numbers under a decoded key name other sections. Leaves are kept, and any other kind is
        // expanded recursively with no visited table, so these references must not form a cycle.
        foreach (int num in this.GetNumbers(ResourceStringDecoder.GetString(508145971)))
        {
            TemplateNode node = this.Source.GetSection(num);
            if (node.GetKind() == NodeKind3.Leaf)
            {
                arrayLists.Add(node);
            }
            else
            {
                arrayLists.AddRange(node.GetLeaves());
            }
        }
        return arrayLists;
    }

    internal void Collect(DocumentReader reader, Hashtable visited)
    {
        // visited is keyed by EntryId and filled before recursing, which stops cycles and repeat
        // visits.
        if (!visited.ContainsKey(this.EntryId))
        {
            visited.Add(this.EntryId, this);
            for (Match match = Regex.Match(this.Text, ResourceStringDecoder.GetString(508445972), RegexOptions.ExplicitCapture); match.Success; match = match.NextMatch())
            {
                int num = int.Parse(match.Groups[ResourceStringDecoder.GetString(508172874)].Value);
                // A reference is followed only when a decoded group is empty in the match and its
                // number is not yet visited. A null section from the reader is skipped.
                if ((match.Groups[ResourceStringDecoder.GetString(508446149)].Length == 0) & !visited.Contains(num))
                {
                    TemplateNode node = reader.GetSection(num);
                    if ((node != null) && !visited.Contains(node.EntryId))
                    {
                        node.Collect(reader, visited);
                    }
                }
            }
        }
    }

    private string ReplaceReference(Match match)
    {
        int num = int.Parse(match.Groups[ResourceStringDecoder.GetString(508172874)].Value);
        string value = match.Groups[ResourceStringDecoder.GetString(508185765)].Value;
        // A mapped number is rewritten and the middle text and tail are kept: map 5→2, number 5,
        // middle x and tail y give 2xy. An unmapped number returns the tail alone, dropping the
        // number and the middle text.
        if (this.numberMap.ContainsKey(num))
        {
            string str = match.Groups[ResourceStringDecoder.GetString(508446162)].Value;
            return ((int)this.numberMap[num]).ToString() + str + value;
        }
        return value;
    }

    internal TemplateNode GetParent()
    {
        // Resolve's upward walk ends when this returns null.
        return this.Source.FindSection(this.Text, ResourceStringDecoder.GetString(508149390));
    }

    internal string GetTitle()
    {
        // One pattern is tried first. If it finds nothing, a second pattern locates a section
        // number in the text.
        string str = ResourceStringDecoder.GetString(508446173);
        string value = Regex.Match(this.Text, str).Value;
        if (value == string.Empty)
        {
            str = ResourceStringDecoder.GetString(508445766);
            value = Regex.Match(this.Text, str).Value;
            if (value != string.Empty)
            {
                // The first 9 characters are dropped and the rest trimmed. Convert.ToInt32 throws
                // if what remains is not a base-10 number.
                value = value.Remove(0, 9);
                value = value.Trim();
                int num1 = Convert.ToInt32(value, 10);
                // Only indexes 1 to Count - 1 are looked up, and the third pattern's match there
                // is returned behind a decoded prefix. Out of range, the trimmed number text
                // itself is returned.
                if ((num1 > 0) & (num1 < this.Source.Sections.Count))
                {
                    str = ResourceStringDecoder.GetString(508445788);
                    value = Regex.Match(((TemplateNode)this.Source.Sections[num1]).Text, str).Value;
                    value = ResourceStringDecoder.GetString(508445945) + value;
                }
            }
        }
        return value;
    }

    internal virtual void Resolve(Hashtable map)
    {
        // A leaf without its own title takes the first non-empty title found by walking up
        // GetParent, spliced in through a decoded pattern.
        if ((this.GetKind() == NodeKind3.Leaf) && (this.GetTitle() == string.Empty))
        {
            TemplateNode node = this.GetParent();
            while (node != null)
            {
                String str = node.GetTitle();
                if (str == string.Empty)
                {
                    node = node.GetParent();
                }
                else
                {
                    this.Text = Regex.Replace(this.Text, ResourceStringDecoder.GetString(508445898), ResourceStringDecoder.GetString(508445918) + str);
                    node = null;
                }
            }
        }
        // The map must be stored before the replace below, because ReplaceReference reads
        // numberMap for each match.
        this.numberMap = map;
        this.Text = Regex.Replace(this.Text, ResourceStringDecoder.GetString(508445873), this.referenceEvaluator, RegexOptions.ExplicitCapture);
        // One last fixed substitution, with a decoded pattern and replacement, runs after
        // renumbering.
        this.Text = Regex.Replace(this.Text, ResourceStringDecoder.GetString(508446561), ResourceStringDecoder.GetString(508446588));
    }

    internal virtual long WriteTo2(Stream stream)
    {
        // The writer is flushed but not disposed, so the caller's stream stays open. The return
        // value counts chars, which under Latin-1 is one byte each.
        StreamWriter streamWriter = new StreamWriter(stream, Encoding.GetEncoding(28591));
        streamWriter.Write(this.Text);
        streamWriter.Flush();
        return (long)this.Text.Length;
    }

    internal string ReadContent()
    {
        // The byte count comes from a decoded pattern in Text; if it is missing, the count is 0.
        Match match = Regex.Match(this.Text, ResourceStringDecoder.GetString(508451418), RegexOptions.ExplicitCapture);
        int num = 0;
        if (match.Success)
        {
            num = int.Parse(match.Groups[ResourceStringDecoder.GetString(508090658)].Value);
        }
        this.Source.BaseStream.Seek(this.StreamOffset, SeekOrigin.Begin);
        // The marker is searched from the section's start, and an empty string is returned when it
        // is not found.
        long num1 = DocumentReader.IndexOfMarker(this.Source.BaseStream, ResourceStringDecoder.GetString(508446546));
        if (num1 == -1L)
        {
            return string.Empty;
        }
        // Reading starts 8 bytes past the marker's position.
        this.Source.BaseStream.Seek(num1 + 8L, SeekOrigin.Begin);
        long available = this.Source.BaseStream.Length - (num1 + 8L);
        if (available < 0L)
        {
            available = 0L;
        }
        // The count is clamped to what the stream holds: length 1000 with the marker at 900 leaves
        // 92 available, so a declared 200 becomes 92. Negative counts become 0.
        if (num < 0)
        {
            num = 0;
        }
        else if (num > available)
        {
            num = (int)available;
        }
        byte[] numArray = new byte[num];
        this.Source.BaseStream.Read(numArray, 0, num);
        // The raw bytes are decompressed by DocumentReader and decoded as UTF-8.
        byte[] numArray1 = DocumentReader.Decompress(numArray);
        return Encoding.UTF8.GetString(numArray1, 0, numArray1.Length);
    }
}
