/// <summary>
/// Holds a start row and column, row and column counts and a capacity. Parallel per-slot arrays of
/// sizes, spans, totals, nested arrays and marks are all sized to that capacity. SetTotal maintains
/// a running Total, and ToString lists every slot.
/// </summary>
internal sealed class SpanState {

    public int StartRow;

    public int StartCol;

    public int RowCount;

    public int ColCount;

    public int Capacity;

    public int[] Sizes;

    public int[] Spans;

    public int[] Totals;

    public int Total;

    public int[][] Nested;

    public int[] Marks;

    public SpanState(int startRow, int startCol, int rowCount, int colCount, int capacity) {
        StartRow = startRow;
        StartCol = startCol;
        RowCount = rowCount;
        ColCount = colCount;
        Capacity = capacity;
        Spans = new int[capacity];
        Sizes = new int[capacity];
        Totals = new int[capacity];
        Nested = new int[capacity][];
        Marks = new int[capacity];
        // Marks start at -1 in every slot. The other int arrays start at zero, and each Nested
        // entry stays null until it is assigned.
        for (int i = capacity - 1; i >= 0; i--) {
            Marks[i] = -1;
        }
    }

    /// <summary>
    /// Total is recomputed as the sum of Totals[0] through Totals[index], so later slots are
    /// ignored. Example: Totals {3, 4, 5} and SetTotal(1, 6) give Total 3 + 6 = 9, not 14. An index
    /// outside 0 to Capacity - 1 throws IndexOutOfRangeException.
    /// </summary>
    public void SetTotal(int index, int value) {
        Totals[index] = value;
        Total = 0;
        for (int i = 0; i <= index; i++) {
            Total += Totals[i];
        }
    }

    public override string ToString() {
        string text = ResourceStringDecoder.GetString(508272960) + StartRow.ToString() + ResourceStringDecoder.GetString(508195159) + StartCol.ToString() + ResourceStringDecoder.GetString(508195159) + RowCount.ToString() + ResourceStringDecoder.GetString(508195159) + ColCount.ToString();
        text = text + ResourceStringDecoder.GetString(508272983) + Capacity.ToString() + ResourceStringDecoder.GetString(508272928);
        if (Sizes != null) {
            // The loop runs to Sizes.Length and indexes Spans, Totals and Marks with the same i.
            // This relies on the arrays keeping the equal lengths the constructor gave them.
            for (int i = 0; i < Sizes.Length; i++) {
                text = text + ResourceStringDecoder.GetString(508272955) + i.ToString() + ResourceStringDecoder.GetString(508272901) + Spans[i].ToString() + ResourceStringDecoder.GetString(508272916) + Sizes[i].ToString() + ResourceStringDecoder.GetString(508273121) + Totals[i].ToString() + ResourceStringDecoder.GetString(508273134) + Marks[i].ToString();
                if (Nested != null && Nested[i] != null) {
                    text += ResourceStringDecoder.GetString(508273150);
                    for (int j = 0; j < Nested[i].Length; j++) {
                        text = text + Nested[i][j].ToString() + ResourceStringDecoder.GetString(508186923);
                    }
                    text += ResourceStringDecoder.GetString(508195081);
                }
                text += ResourceStringDecoder.GetString(508198635);
            }
        }
        text = text + ResourceStringDecoder.GetString(508273096) + Total.ToString();
        return text;
    }
}
