/*
 * Discovers fonts lazily from three kinds of source: embedded resource entries, files in a folder,
 * and collection streams that hold several fonts behind one header. Single-font entries go
 * straight to Load. Collection entries go through LoadStreams, which reads the header's offset
 * table once and then gives Load a fresh stream slice for each offset. Every loader is an
 * iterator, so nothing is opened until the caller enumerates, and fonts for which Load returns
 * null are dropped. GetUnicodeRanges turns the four 32-bit range fields of the font's OS/2 record
 * into bit numbers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PrivovanSoft.Common;

internal sealed partial class FontFile2 {
    /// <summary>
    /// Nothing runs until enumeration. The opener may be called many times: once for the header,
    /// and once per font through the slices that share holder.
    /// </summary>
    internal static IEnumerable<FontFile2> LoadStreams(Func<Stream> opener, Uri uri) {
        StreamOpenerHolder holder = new StreamOpenerHolder();
        holder.Opener = opener;
        int[] offsets;
        // The header stream is disposed before any font is loaded, so the whole offsets array must
        // be read inside this block.
        using (Stream stream = holder.Opener()) {
            byte[] buffer = new byte[4];
            try {
                // The first four bytes are a tag, lower-cased and compared with a decoded resource
                // string. Any other tag means the stream is not a collection, and the method
                // yields nothing.
                stream.Read(buffer, 0, 4);
                if (!ResourceStringDecoder.GetString(508089795).Equals(Encoding.ASCII.GetString(buffer).ToLower())) {
                    yield break;
                }
                // Skips the four bytes after the tag, so the next read lands on the font count.
                stream.Seek(4, SeekOrigin.Current);
                stream.Read(buffer, 0, 4);
                // The field is big-endian, so its bytes are reversed before BitConverter reads it
                // on a little-endian platform; for example, bytes 00 00 00 03 become 3.
                int count = BitConverter.ToInt32(buffer.Reverse().ToArray(), 0);
                if (count == 0) {
                    yield break;
                }
                offsets = new int[count];
                for (int i = 0; i < count; i++) {
                    stream.Read(buffer, 0, 4);
                    offsets[i] = BitConverter.ToInt32(buffer.Reverse().ToArray(), 0);
                }
            }
            catch {
                // A truncated or unreadable header ends the sequence quietly instead of throwing
                // to the caller.
                yield break;
            }
        }
        for (int i = 0; i < offsets.Length; i++) {
            // Each slice pairs the shared opener with one offset, so Load reads one font from
            // inside the collection.
            StreamSlice slice = new StreamSlice();
            slice.Source = holder;
            slice.Offset = offsets[i];
            FontFile2 font = Load(slice.OpenStream, uri, false);
            if (font != null) {
                yield return font;
            }
        }
    }

    /// <summary>
    /// Yields bit numbers grouped by bit position, not sorted. For example, with UnicodeRange1 =
    /// 0x5 and UnicodeRange2 = 0x1 the order is 0, 32, 2.
    /// </summary>
    internal IEnumerable<int> GetUnicodeRanges() {
        for (int bit = 0; bit < 32; bit++) {
            if ((os2Record.UnicodeRange1 & 1 << bit) != 0) {
                yield return bit;
            }
            if ((os2Record.UnicodeRange2 & 1 << bit) != 0) {
                yield return bit + 32;
            }
            if ((os2Record.UnicodeRange3 & 1 << bit) != 0) {
                yield return bit + 64;
            }
            if ((os2Record.UnicodeRange4 & 1 << bit) != 0) {
                yield return bit + 96;
            }
        }
    }

    internal static IEnumerable<FontFile2> LoadFiles(string resourceRoot, string resourcePath) {
        // Entries matching the first decoded pattern are single fonts. Entries matching the second
        // are collections, and they are all loaded after every single font.
        foreach (var entry in ResourceUtils.EnumerateEntries(resourceRoot, resourcePath, ResourceStringDecoder.GetString(508089790))) {
            FontFile2 font = Load(entry.Item1, entry.Item2, false);
            if (font != null) {
                yield return font;
            }
        }
        foreach (var entry in ResourceUtils.EnumerateEntries(resourceRoot, resourcePath, ResourceStringDecoder.GetString(508089740))) {
            foreach (FontFile2 font in LoadStreams(entry.Item1, entry.Item2)) {
                yield return font;
            }
        }
    }

    internal static IEnumerable<FontFile2> LoadDirectory(string path, bool bold = false) {
        DirectoryScanner scanner = new DirectoryScanner();
        try {
            // A relative path is resolved against the current working directory at the time of
            // enumeration.
            if (!Path.IsPathRooted(path)) {
                path = Path.Combine(Directory.GetCurrentDirectory(), path);
            }
            scanner.Directory = new DirectoryInfo(path);
            if (!scanner.Directory.Exists) {
                yield break;
            }
        }
        catch {
            // A bad path or a missing folder yields an empty sequence rather than an exception.
            yield break;
        }
        string[] filePatterns = new string[] { ResourceStringDecoder.GetString(508089806), ResourceStringDecoder.GetString(508089818) };
        // Single-font patterns use ScanFiles, while the collection patterns below use
        // ScanFilesByPattern. Results are joined in pattern order.
        foreach (FileInfo file in filePatterns.SelectMany(scanner.ScanFiles)) {
            FileSource source = new FileSource();
            source.File = file;
            FontFile2 font = Load(source.OpenFile, new Uri(source.File.FullName), false);
            if (font == null) {
                continue;
            }
            // The bold flag is applied to every font from this folder, including each font taken
            // from a collection.
            font.SetBold(bold);
            yield return font;
        }
        string[] collectionPatterns = new string[] { ResourceStringDecoder.GetString(508089766), ResourceStringDecoder.GetString(508089778) };
        foreach (FileInfo file in collectionPatterns.SelectMany(scanner.ScanFilesByPattern)) {
            FileStreamSource source = new FileStreamSource();
            source.File = file;
            foreach (FontFile2 font in LoadStreams(source.OpenFileStream, new Uri(source.File.FullName))) {
                font.SetBold(bold);
                yield return font;
            }
        }
    }
}
