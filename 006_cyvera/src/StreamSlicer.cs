/*
 * Splits a document stream into one MemoryStream per page, each saved as a new single-page
 * document that keeps the source's minimum version or falls back to Version17. Both overloads are
 * lazy iterators. The count-based one checks its arguments and forwards to the range-based one.
 * The range-based one opens the source once and builds each page only when the caller advances.
 * The process-wide default format is switched while enumeration runs and is restored once no split
 * remains active, tracked by a shared counter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal static class StreamSlicer {
    private static readonly object formatLock = new object();

    /// <summary>
    /// Number of enumerations currently between their increment and decrement; the default format
    /// is put back only when this drops to zero.
    /// </summary>
    private static int activeSplits;

    /// <summary>
    /// Default format seen by the first active enumeration; restored when the count drops to zero.
    /// </summary>
    private static FormatDetector.DocumentFormat savedFormat;

    public static IEnumerable<Stream> Split(Stream source, DocumentState state, int start, int count) {
        if (start < 0) {
            throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508153652));
        }

        if (count < 0) {
            throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508153604));
        }

        if (count == 0) {
            yield break;
        }

        foreach (Stream stream in Split(source, state, new PageRange(start, count))) {
            yield return stream;
        }
    }

    public static IEnumerable<Stream> Split(Stream source, DocumentState state, params PageRange[] ranges) {
        if (ranges.Length == 0) {
            yield break;
        }

        try {
            lock (formatLock) {
                if (activeSplits++ == 0) {
                    savedFormat = Document2.GetDefaultFormat();
                }
                Document2.SetDefaultFormat(FormatDetector.DocumentFormat.Default);
            }

            using (Document2 document = Document2.OpenStream(source, state)) {
                foreach (PageRange range in ranges) {
                    // Pages are zero-based and the end is clamped to the document: start 3 and
                    // count 5 on a 6-page source give last = min(7, 5) = 5, so pages 3 to 5; a
                    // start past the end yields nothing.
                    int last = Math.Min(range.GetStart() + range.GetCount() - 1, document.Info().Count - 1);
                    for (int index = range.GetStart(); index <= last; index++) {
                        MemoryStream output = new MemoryStream();
                        using (Document2 page = new Document2()) {
                            page.Info().Import(document.Info()[index]);
                            DocumentOptions options = new DocumentOptions();
                            options.SetMinimumVersion(document.MinimumVersion().GetValueOrDefault(ObjectType.Version17));
                            page.Save(output, options);
                        }

                        output.Seek(0L, SeekOrigin.Begin);
                        yield return output;
                    }
                }
            }
        } finally {
            lock (formatLock) {
                if (--activeSplits == 0) {
                    Document2.SetDefaultFormat(savedFormat);
                }
            }
        }
    }
}
