/*
 * Loads a document from a file or a byte array, records its page count, and turns a page-range
 * string into zero-based page numbers. Progress reported by the reader during Load goes through
 * RaiseProgress to a multicast handler. That handler starts as a no-op, so raising it needs no
 * null check. Callers extend or shrink it with lock-free compare-and-swap loops. When no range is
 * given, GetSelectedPages relies on PageCount, so a load call must come first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class PageRangeLoader
{
    ProgressHandler progressHandler;

    public string FilePath;

    /// <summary> 
    /// Stores the pages (from where to where) you wish to select.  
    /// </summary>
    internal string PageRange;
    public PageRangeLoader()
    {
        this.progressHandler = new ProgressHandler(this.IgnoreProgress);
    }

    void IgnoreProgress(int page, int pageCount)
    {
    }

    /// <summary>
    /// Holds the number of pages of the loaded document.
    /// </summary>
    public int PageCount;
    internal void AddProgressHandler(ProgressHandler handler)
    {
        ProgressHandler current = this.progressHandler;
        ProgressHandler previous;
        do
        {
            // Retries until no other thread replaced the handler between the read and the swap.
            // CompareExchange returns the value it found, and the loop ends only when that value
            // equals the snapshot the new chain was built from.
            previous = current;
            ProgressHandler combined = ( ProgressHandler ) System.Delegate.Combine(previous, handler);
            current = System.Threading.Interlocked.CompareExchange( ref this.progressHandler, combined, previous);
        } while ((object) current != ( object ) previous);
    }
    internal void RemoveProgressHandler(ProgressHandler handler)
    {
        ProgressHandler current = this.progressHandler;
        ProgressHandler previous;
        do
        {
            previous = current;
            ProgressHandler remaining = ( ProgressHandler ) System.Delegate.Remove(previous, handler);
            current = System.Threading.Interlocked.CompareExchange( ref this.progressHandler, remaining, previous);
        } while ((object) current != ( object ) previous);
    }

    /// <summary>
    /// Returns the zero-based numbers of the selected pages.
    /// </summary>
    public int[] GetSelectedPages()
    {
        int start;

        ArrayList pages = new ArrayList();

        // A null or empty range selects every page from 0 to PageCount - 1; with PageCount 3 this
        // gives {0, 1, 2}.
        if (this.PageRange == null || this.PageRange.Length == 0)
        {
            for (int page = 0; page < this.PageCount; ++page)
            {
                pages.Add(page);
            }
        }
        else
        {
            // Commas, spaces and semicolons all separate parts, and empty parts from repeated
            // separators are dropped, so "1, 3-5" yields "1" and "3-5".
            string[] parts = this.PageRange.Split(new char[3] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
            for (int z = 0; z < parts.Length; ++z)
            {
                string s = parts[z];
                // Parts that match the range pattern are read as two numbers around '-'. Every
                // other part goes to int.Parse, which throws a FormatException on non-numeric
                // text.
                if (Regex.IsMatch(s, ResourceStringDecoder.GetString(508445053)))
                {
                    start = int.Parse(s.Split(new char[1] { '-' })[0]);
                    int end = int.Parse(s.Split(new char[1] { '-' })[1]);
                    if (start > end)
                    {
                        throw new FormatException(s);
                    }

                    while (start <= end)
                    {
                        // Range numbers are one-based and stored zero-based: "3-5" adds 2, 3 and
                        // 4.
                        pages.Add(start - 1);
                        ++start;
                    }
                }
                else
                {
                    pages.Add(int.Parse(s) - 1);
                }
            }
        }

        // Order and duplicates follow the range string as written, so "2,2" yields {1, 1}.
        return pages.ToArray(typeof(int)) as int[];
    }

    /// <summary>
    /// Reads the file and counts its pages.
    /// </summary>
    /// <param name = "fileName">Path of the file to read</param>
    public void LoadFromFile(string fileName)
    {
        this.FilePath = fileName;
        FileStream stream = File.OpenRead(fileName);
        try
        {
            DocumentReader reader = new DocumentReader(stream);
            reader.AddHandler(new ProgressHandler(this.RaiseProgress));
            // RaiseProgress is attached before Load, so handlers added earlier hear its progress.
            // PageCount is read only after Load returns.
            reader.Load();
            this.PageCount = reader.CountItems();
        }
        finally
        {
            stream.Close();
        }
    }
    public void LoadFromBytes(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        DocumentReader reader = new DocumentReader(stream);
        reader.AddHandler(new ProgressHandler(this.RaiseProgress));
        reader.Load();
        this.PageCount = reader.CountItems();
        stream.Close();
    }

    void RaiseProgress(int page, int pageCount)
    {
        // Invokes the current chain; with only the initial no-op handler this does nothing.
        this.progressHandler(page, pageCount);
    }
}
