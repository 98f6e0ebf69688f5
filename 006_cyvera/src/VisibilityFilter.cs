/*
 * Matches a column element by its position counted from the last column of its parent, where each
 * column covers as many positions as its Span.
 */
using System;

internal sealed class VisibilityFilter : OffsetReference, IFilter {
    public VisibilityFilter(int step, int offset, IFilter filter) : base(RuleKind.NthLastColumn, step, offset, filter) {
    }

    public bool IsTargetVisible(IElement element, IElement scope) {
        IElement parent = ((Container)element).Parent;
        if (parent != null) {
            int sign = Math.Sign(Index());
            int total = 0;
            // Walks the children from last to first and sums the spans of column elements only, so
            // total becomes the end position of the element counted from the right.
            for (int index = ((Container)parent).Children.Length - 1; index >= 0; index--) {
                ColumnElement column = ((Container)parent).Children[index] as ColumnElement;
                if (column != null) {
                    int span = column.Span;
                    total += span;
                    if (ReferenceEquals(column, element)) {
                        // Each covered position is tested, starting from the highest. For example,
                        // with Index 2 and Offset 1 and three columns of span 1, the last column
                        // gives position 1-1=0 and matches. The middle column gives 2-1=1, which
                        // is not divisible by 2, so it does not match.
                        int position = total - this.Offset();
                        int step = 0;
                        while (step < span) {
                            // When Index() is 0, its sign is 0, so only position 0 can match, and
                            // the sign test short-circuits before the modulo runs.
                            if (position == 0 || Math.Sign(position) == sign && position % Index() == 0) {
                                return true;
                            }

                            step++;
                            position -= 1;
                        }

                        return false;
                    }
                }
            }
        }

        return false;
    }
}
