// STAND-IN for the missing binary DOC translator (outside code; 006_cyvera/src/b2xtranslator holds one
// piece of it). This small replacement reads only the main text of a Word 97-2003 .doc: the compound
// file through OpenMcdf, the FIB, and the text pieces that the piece table (CLX) in the table stream
// points at. Formatting, pictures, headers and footnotes are not read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using OpenMcdf;

namespace b2xtranslator
{
    public static class DocText
    {
        /// <summary>
        /// The main document text as plain text: paragraph, cell and page or section ends become '\r',
        /// line breaks '\n'; tabs stay; of a field only its result is kept; other marks are dropped.
        /// Throws when the file is not a readable Word 97-2003 document.
        /// </summary>
        public static string Read(string path)
        {
            byte[] word, table;
            using (var root = RootStorage.OpenRead(path))
            {
                word = ReadAll(root.OpenStream("WordDocument"));
                if (word.Length < 0x1AA || BitConverter.ToUInt16(word, 0) != 0xA5EC)
                    throw new InvalidDataException("not a Word 97-2003 document");
                ushort flags = BitConverter.ToUInt16(word, 0x0A);
                if ((flags & 0x0100) != 0) throw new InvalidDataException("the document is encrypted");
                table = ReadAll(root.OpenStream((flags & 0x0200) != 0 ? "1Table" : "0Table"));
            }
            int ccpText = BitConverter.ToInt32(word, 76);
            int fcClx = BitConverter.ToInt32(word, 0x1A2), lcbClx = BitConverter.ToInt32(word, 0x1A6);
            return Clean(Pieces(word, table, fcClx, lcbClx, ccpText));
        }

        static byte[] ReadAll(Stream s)
        {
            using (s)
            {
                var m = new MemoryStream();
                s.CopyTo(m);
                return m.ToArray();
            }
        }

        // The CLX: Prc entries (0x01) to skip, then the Pcdt (0x02) with the piece table: n+1 CPs, n PCDs.
        static string Pieces(byte[] word, byte[] table, int fc, int lcb, int ccpText)
        {
            int end = fc + lcb;
            if (fc < 0 || lcb <= 0 || end > table.Length) throw new InvalidDataException("no piece table");
            int pos = fc;
            while (pos < end && table[pos] == 0x01) pos += 3 + BitConverter.ToInt16(table, pos + 1);
            if (pos + 5 > end || table[pos] != 0x02) throw new InvalidDataException("no piece table");
            int lcbPlc = BitConverter.ToInt32(table, pos + 1), plc = pos + 5, n = (lcbPlc - 4) / 12;
            if (n <= 0 || plc + lcbPlc > end) throw new InvalidDataException("bad piece table");
            var text = new StringBuilder();
            var cp1252 = Encoding.GetEncoding(1252);
            for (int i = 0; i < n && text.Length < ccpText; i++)
            {
                int cpStart = BitConverter.ToInt32(table, plc + 4 * i), cpEnd = BitConverter.ToInt32(table, plc + 4 * (i + 1));
                int count = Math.Min(cpEnd, ccpText) - cpStart;
                uint fcPiece = BitConverter.ToUInt32(table, plc + 4 * (n + 1) + 8 * i + 2);
                bool compressed = (fcPiece & 0x40000000) != 0;
                int offset = (int)(fcPiece & 0x3FFFFFFF);
                if (compressed) offset /= 2;
                if (count <= 0) continue;
                if (offset + count * (compressed ? 1 : 2) > word.Length) throw new InvalidDataException("piece out of range");
                text.Append(compressed ? cp1252.GetString(word, offset, count) : Encoding.Unicode.GetString(word, offset, count * 2));
            }
            return text.ToString();
        }

        // Word's marks: 0x07 cell/row end, 0x13 field begin, 0x14 separator, 0x15 field end,
        // (a row ends in two), 0x1E non-breaking hyphen, 0x1F optional hyphen; other control characters are objects.
        static string Clean(string raw)
        {
            var text = new StringBuilder(raw.Length);
            var hidden = new Stack<bool>(); // per open field: is its instruction being skipped
            char previous = '\0';
            foreach (char c in raw)
            {
                bool rowEnd = c == 0x07 && previous == 0x07; // a row's end mark follows its last cell's
                previous = c;
                if (rowEnd) continue;
                if (c == 0x13) { hidden.Push(true); continue; }
                if (c == 0x14) { if (hidden.Count > 0) { hidden.Pop(); hidden.Push(false); } continue; }
                if (c == 0x15) { if (hidden.Count > 0) hidden.Pop(); continue; }
                if (hidden.Contains(true)) continue;
                if (c == 0x07 || c == '\f') text.Append('\r');
                else if (c == '\v') text.Append('\n');
                else if (c == 0x1E) text.Append('-');
                else if (c == '\r' || c == '\t' || c >= 0x20) text.Append(c);
            }
            return text.ToString();
        }
    }
}
