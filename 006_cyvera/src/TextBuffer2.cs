/*
 * Pairs a text string with a list of page-range loaders and counts how many pages those ranges
 * cover in total.
 */
using System;
using System.Collections;

internal sealed class TextBuffer2
{
    public String Text;
    public ArrayList Runs;

    public TextBuffer2(String text)
    {
        this.Runs = new ArrayList();
        this.Text = text;
    }

    public int GetTotalLength()
    {
        int total = 0;
        // The typed foreach casts each ArrayList element, so an element that is not a
        // PageRangeLoader throws InvalidCastException.
        foreach (PageRangeLoader range in this.Runs)
        {
            // A range with no selection adds its whole PageCount; otherwise only the number of
            // selected pages is added. For example, one range with PageCount 10 and no selection
            // plus one range selecting two pages gives 12.
            if (range.GetSelectedPages() == null)
            {
                total += range.PageCount;
            }
            else
            {
                total += range.GetSelectedPages()!.Length;
            }
        }
        return total;
    }
}
