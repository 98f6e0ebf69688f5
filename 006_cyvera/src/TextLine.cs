/*
 * Holds one line of LayoutSpec items with spare (the summed item weights), a limit, a scale and a
 * horizontal position. Create measures the items and picks the limit and scale. Align sets the
 * position or, for Justify, widens gaps and raises spare to the target width. ApplyKerning shifts
 * neighbouring items by pair kerning and adds the total to spare. Both Justify and ApplyKerning
 * replace entries of the items array in place, so the array passed to Create changes too.
 */
using System;
using System.Runtime;
using System.Linq;

internal sealed class TextLine {
    private    double       spare;

    private readonly    double       limit;

    private readonly    LayoutSpec[] items;

    private readonly    double       scale;

    private    double       position;

    private TextLine(LayoutSpec[] items, double spare, double limit, double scale)
    {
        this.spare = spare;
        this.scale = scale;
        this.limit = limit;
        this.items = items;
    }

    public int GlyphCount()
    {
        return this.Items().Sum(x => x.GetIndices().Length);
    }

    public double Spare()
    {
        return this.spare;
    }

    public double Limit()
    {
        return this.limit;
    }

    internal LayoutSpec[] Items()
    {
        return this.items;
    }

    internal double Scale()
    {
        return this.scale;
    }

    internal double Position()
    {
        return this.position;
    }

    private void SetPosition(double position)
    {
        this.position = position;
        return;
    }

    public override string ToString()
    {
        return new string(CharClass2.Z(this.Items().SelectMany(x => x.GetIndices())).ToArray());
    }

    /// <summary>
    /// Position is where the line starts within width: with width 100 and spare 80, Center gives 10
    /// and Right gives 20. Justify leaves the position alone. Any other mode, or Justify when spare
    /// is not below width, changes nothing.
    /// </summary>
    internal void Align(OrientationKind mode, double width)
    {
        switch (mode)
        {
            case OrientationKind.Center:
                this.SetPosition((width - this.Spare()) / 2d);
                return;
            case OrientationKind.Right:
                this.SetPosition(width - this.Spare());
                return;
            case OrientationKind.Justify:
                if (this.Spare() < width)
                {
                    // Trailing items that are empty, or whose indices all satisfy CharClass2.t,
                    // are excluded. gaps counts the remaining single items whose first index
                    // satisfies CharClass2.C.
                    int last = this.Items().Length - 1;
                    while (last >= 0 && (this.Items()[last].GetIndices().All(c => CharClass2.t(c)) || this.Items()[last].IsEmpty()))
                    {
                        last--;
                    }
                    int gaps = 0;
                    for (int i = 0; i <= last; i++)
                    {
                        if (this.Items()[i].IsSingle() && CharClass2.C(this.Items()[i].GetFirstIndex()))
                        {
                            gaps++;
                        }
                    }
                    // The extra width is split evenly and given to the item after each gap item as
                    // its offset, replacing the old offset rather than adding to it. Width 100,
                    // spare 80 and 4 gaps give each such item an offset of 5, and spare becomes
                    // 100.
                    if (gaps != 0)
                    {
                        double extra = width - this.Spare();
                        double perGap = extra / gaps;
                        bool afterGap = false;
                        for (int i = 0; i <= last; i++)
                        {
                            LayoutSpec item = this.Items()[i];
                            if (afterGap)
                            {
                                this.Items()[i] = new LayoutSpec(item.GetSegments(), item.GetIndices(), item.GetStyle(), item.GetFlags(), item.GetWeight(), perGap);
                                if ((gaps = gaps - 1) == 0)
                                {
                                    break;
                                }
                                afterGap = false;
                            }
                            afterGap = item.IsSingle() && CharClass2.C(item.GetFirstIndex());
                        }
                        this.spare += extra;
                    }
                }
                return;
            default:
                return;
        }
    }

    /// <summary>
    /// Checks each neighbouring pair of one-segment items that match on style.Z(), ish(), C() and
    /// IsFlagged(), with ish() at least minimumSize. For such a pair, the FontFile2 kerning of
    /// their first glyph ids is scaled by ish() and added to the later item's offset. A value of
    /// -0.05 at ish() 12 moves the item by -0.6 and lowers spare by 0.6.
    /// </summary>
    internal void ApplyKerning(double minimumSize)
    {
        double total = 0d;
        for (int i = 1; i < this.Items().Length; i++)
        {
            LayoutSpec current = this.Items()[i];
            RunMetrics currentStyle = current.GetStyle();
            LayoutSpec previous = this.Items()[i - 1];
            RunMetrics previousStyle = previous.GetStyle();
            if (current.GetSegments().Length == 1 && previous.GetSegments().Length == 1 && currentStyle.Z().Equals(previousStyle.Z()) && currentStyle.ish() == previousStyle.ish() && currentStyle.C() == previousStyle.C() && current.IsFlagged() == previous.IsFlagged() && currentStyle.ish() >= minimumSize)
            {
                FontFile2 font = currentStyle.Z().Z();
                Glyph glyph = previous.GetFirstSegment();
                int previousId = glyph.Z();
                glyph = current.GetFirstSegment();
                double kerning = font.GetKerningValue(previousId, glyph.Z()) * currentStyle.ish();
                if (kerning != 0d)
                {
                    total += kerning;
                    this.Items()[i] = new LayoutSpec(current.GetSegments(), current.GetIndices(), current.GetStyle(), current.GetFlags(), current.GetWeight(), current.GetOffset() + kerning);
                }
            }
        }
        this.spare += total;
    }

    /// <summary>
    /// Walks from the end. Trailing items that are empty, or whose indices all satisfy
    /// CharClass2.t, count toward line height but not toward spare, while the rest add their
    /// weights too. Metrics come from the first strictly tallest item found, so a tie keeps the
    /// item nearer the end.
    /// </summary>
    internal static TextLine Create(LayoutSpec[] items, double size)
    {
        RunMetrics style;
        double lineHeight = 0d;
        double descent = 0d;
        double lineGap = 0d;
        int i = items.Length - 1;
        while (i >= 0 && (items[i].GetIndices().All(c => CharClass2.t(c)) || items[i].IsEmpty()))
        {
            style = items[i].GetStyle();
            double height = style.Z().Z().GetLineHeight() * style.ish();
            if (lineHeight < height)
            {
                lineHeight = height;
                descent = style.Z().Z().GetHorizontalDescent() * style.ish();
                lineGap = style.Z().Z().GetHorizontalLineGap() * style.ish();
            }
            i--;
        }
        double weight = 0d;
        for (; i >= 0; i--)
        {
            weight += items[i].GetWeight();
            style = items[i].GetStyle();
            double height = style.Z().Z().GetLineHeight() * style.ish();
            if (lineHeight < height)
            {
                lineHeight = height;
                descent = style.Z().Z().GetHorizontalDescent() * style.ish();
                lineGap = style.Z().Z().GetHorizontalLineGap() * style.ish();
            }
        }
        // With lineHeight 10, descent -2 and lineGap 0, ratio is 0.8. A size of 20 then gives
        // limit 20 and scale 16, while size 0 gives limit 10 and scale 8. With no measured height
        // and size 0, both limit and scale are 0.
        double ratio = lineHeight != 0d ? 1d + (descent - lineGap / 2d) / lineHeight : 0.8;
        if (size > 0d)
        {
            return new TextLine(items, weight, size, size * ratio);
        }
        return new TextLine(items, weight, lineHeight, lineHeight * ratio);
    }
}
