/*
 * Decodes block-coded image data one row group at a time, either straight to output in a single
 * pass or into whole-image coefficient arrays that are output later, optionally with coefficient
 * smoothing. The constructor picks the mode. Restart and StartRow reset the per-row cursor,
 * RunPass fills the buffers, UpdateState chooses the output path and Step dispatches to it. Every
 * decode loop can suspend when DecodeMcu returns false, then resume at the saved rowOffset and
 * mcuColumn on the next call. The shared header holds the row and scan counters (InputRow,
 * OutputRow, InputScan, OutputScan) that keep input and output in step.
 */
using System;

internal sealed partial class TileWalker
{
    private ImageHeader header;
    private bool singlePass;
    private WorkState state;
    /// <summary>
    /// mcuColumn and rowOffset record where a suspended decode loop stopped, so the next call
    /// resumes on that same MCU; StartRow clears both.
    /// </summary>
    private int mcuColumn;
    private int rowOffset;
    /// <summary>
    /// Number of MCU rows in the current row group, set by StartRow.
    /// </summary>
    private int rowsPerPass;
    private BlockList<ShortBuffer>[] blockSets;
    /// <summary>
    /// Six entries per component, filled by SmoothingOk; DecompressSmooth reads entries 1 to 5 of
    /// each group.
    /// </summary>
    private int[] coefficientBits;
    /// <summary>
    /// Block slots for one MCU, up to ten. In single-pass mode they own their buffers. In buffered
    /// mode RunPass points them at blocks inside wholeImage, so decoding writes in place.
    /// </summary>
    private ShortBuffer[] mcuBuffer = new ShortBuffer[10];
    /// <summary>
    /// One coefficient array per component, allocated only when the full buffer is needed.
    /// </summary>
    private BlockList<ShortBuffer>[] wholeImage = new BlockList<ShortBuffer>[10];

    public TileWalker(ImageHeader header, bool needFullBuffer)
    {
        this.header = header;
        if (needFullBuffer)
        {
            for (int index = 0; index < header.ComponentCount; index++)
            {
                LayerInfo component = header.GetComponents()[index];
                // Sized from ArrayCopy.RoundUp over SpacingY()/Right() columns and Flags/Bottom()
                // rows, then realized against the header before any rows are accessed.
                wholeImage[index] = Controller.CreateBlockArray(
                    ArrayCopy.RoundUp(component.SpacingY(), component.Right()),
                    ArrayCopy.RoundUp(component.Flags, component.Bottom()));
                wholeImage[index].Realize(header);
            }
            singlePass = false;
            state = WorkState.Buffered;
            blockSets = wholeImage;
            return;
        }
        // Single-pass mode decodes into these private buffers and transforms them at once, so
        // there is no whole-image storage and blockSets stays null.
        for (int index = 0; index < 10; index++)
        {
            mcuBuffer[index] = new ShortBuffer();
        }
        singlePass = true;
        state = WorkState.SinglePass;
        blockSets = null;
    }

    /// <summary>
    /// Starts a scan again from input row zero. It must run before a scan is decoded because
    /// StartRow resets rowsPerPass and the resume cursor.
    /// </summary>
    public void Restart()
    {
        header.InputRow = 0;
        StartRow();
    }

    /// <summary>
    /// Reads one row group of the current scan into the whole-image arrays. It does no output;
    /// DecompressBuffered and DecompressSmooth read the stored blocks later.
    /// </summary>
    public StepResult RunPass()
    {
        if (singlePass)
        {
            return StepResult.Suspended;
        }

        // One set of block rows per scan component; the four slots bound the number of components
        // in one scan.
        ShortBuffer[][][] buffers = new ShortBuffer[4][][];
        for (int scanIndex = 0; scanIndex < header.ScanComponentCount; scanIndex++)
        {
            LayerInfo component = header.GetComponents()[header.ScanComponents[scanIndex]];
            // Fetches Bottom() block rows starting at InputRow * Bottom(); e.g. InputRow 3 with
            // Bottom() 2 starts at block row 6.
            buffers[scanIndex] = wholeImage[component.Top()].AccessRows(header.InputRow * component.Bottom(), component.Bottom());
        }

        for (int yOffset = rowOffset; yOffset < rowsPerPass; yOffset++)
        {
            for (int column = mcuColumn; column < header.McusPerRow; column++)
            {
                int blockIndex = 0;
                for (int scanIndex = 0; scanIndex < header.ScanComponentCount; scanIndex++)
                {
                    LayerInfo component = header.GetComponents()[header.ScanComponents[scanIndex]];
                    // Slots are filled component by component, Span rows of Depth blocks each,
                    // starting at this MCU's column times Depth. This is the order in which they
                    // reach DecodeMcu.
                    int startColumn = column * component.Depth;
                    for (int y = 0; y < component.Span; y++)
                    {
                        for (int x = 0; x < component.Depth; x++)
                        {
                            mcuBuffer[blockIndex] = buffers[scanIndex][y + yOffset][startColumn + x];
                            blockIndex++;
                        }
                    }
                }
                // A false result suspends the pass. Saving yOffset and column makes the next call
                // retry this MCU without redecoding earlier ones.
                if (!header.Entropy.DecodeMcu(mcuBuffer))
                {
                    rowOffset = yOffset;
                    mcuColumn = column;
                    return StepResult.Suspended;
                }
            }
            // Every later MCU row in the group starts again from the first column.
            mcuColumn = 0;
        }

        // After the group, advance the input row; the last group ends the scan through FinishPass.
        header.InputRow++;
        if (header.InputRow < header.TotalRows)
        {
            StartRow();
            return StepResult.RowCompleted;
        }
        header.InputController.FinishPass();
        return StepResult.ScanCompleted;
    }

    /// <summary>
    /// Chooses the output path before output starts. With whole-image buffers, smoothing is used
    /// only when BlockSmoothing is set and SmoothingOk agrees; single-pass mode keeps its state.
    /// OutputRow restarts at zero in every case.
    /// </summary>
    public void UpdateState()
    {
        if (blockSets != null)
        {
            if (header.BlockSmoothing && SmoothingOk())
            {
                state = WorkState.Smoothed;
            }
            else
            {
                state = WorkState.Buffered;
            }
        }
        header.OutputRow = 0;
    }

    /// <summary>
    /// Produces one output row group through the method for the current state. An unknown state
    /// raises BadState through the header cast to Controller.
    /// </summary>
    public StepResult Step(RowBuffer[] output)
    {
        switch (state)
        {
            case WorkState.Buffered:
                return DecompressBuffered(output);
            case WorkState.Smoothed:
                return DecompressSmooth(output);
            case WorkState.SinglePass:
                return DecompressSinglePass(output);
            default:
                ((Controller)header).RaiseError(ErrorCode.BadState);
                return StepResult.Suspended;
        }
    }

    public BlockList<ShortBuffer>[] GetBlockSets()
    {
        return blockSets;
    }

    /// <summary>
    /// Decodes each MCU and transforms it straight into output, so each completed call moves both
    /// input and output forward by one row group.
    /// </summary>
    private StepResult DecompressSinglePass(RowBuffer[] output)
    {
        int lastColumn = header.McusPerRow - 1;
        int lastRow = header.TotalRows - 1;

        for (int yOffset = rowOffset; yOffset < rowsPerPass; yOffset++)
        {
            for (int column = mcuColumn; column <= lastColumn; column++)
            {
                // mcuBuffer is reused for every MCU. When SpectralEnd is nonzero its cells are
                // zeroed, so values from the previous MCU stay out of any cell this decode leaves
                // untouched.
                if (header.SpectralEnd != 0)
                {
                    for (int index = 0; index < header.BlocksInMcu; index++)
                    {
                        Array.Clear(mcuBuffer[index].cells, 0, mcuBuffer[index].cells.Length);
                    }
                }
                if (!header.Entropy.DecodeMcu(mcuBuffer))
                {
                    rowOffset = yOffset;
                    mcuColumn = column;
                    return StepResult.Suspended;
                }

                int blockIndex = 0;
                for (int scanIndex = 0; scanIndex < header.ScanComponentCount; scanIndex++)
                {
                    LayerInfo component = header.GetComponents()[header.ScanComponents[scanIndex]];
                    // Only components whose IsHidden is true are written to output; the others
                    // just move blockIndex past their Extent blocks.
                    if (!component.IsHidden)
                    {
                        blockIndex += component.Extent;
                    }
                    else
                    {
                        // The last MCU column writes Stride blocks instead of Depth. blockIndex
                        // still steps by Depth per row, so the following rows stay aligned.
                        int blockWidth = column < lastColumn ? component.Depth : component.Stride;
                        int outputRow = yOffset * component.Row;
                        int startColumn = column * component.Count;
                        for (int y = 0; y < component.Span; y++)
                        {
                            // On the last row group, only block rows whose index yOffset + y is
                            // below Weight are transformed.
                            if (header.InputRow < lastRow || yOffset + y < component.Weight)
                            {
                                int outputColumn = startColumn;
                                for (int x = 0; x < blockWidth; x++)
                                {
                                    // Each block lands at outputRow/outputColumn in this
                                    // component's output rows, stepping Column across and Row
                                    // down.
                                    header.InverseTransform.Apply(component.Top(), mcuBuffer[blockIndex + x].cells, output[component.Top()], outputRow, outputColumn);
                                    outputColumn += component.Column;
                                }
                            }
                            blockIndex += component.Depth;
                            outputRow += component.Row;
                        }
                    }
                }
            }
            mcuColumn = 0;
        }

        // Both counters advance because this mode outputs each row group as soon as it is read.
        header.OutputRow++;
        header.InputRow++;
        if (header.InputRow < header.TotalRows)
        {
            StartRow();
            return StepResult.RowCompleted;
        }
        header.InputController.FinishPass();
        return StepResult.ScanCompleted;
    }

    /// <summary>
    /// Outputs one row group from the whole-image arrays, without smoothing, once input has moved
    /// far enough ahead.
    /// </summary>
    private StepResult DecompressBuffered(RowBuffer[] output)
    {
        // Keeps consuming input while input is on an earlier scan, or on the same scan with
        // InputRow not yet past OutputRow. If input suspends, output suspends too.
        while (header.InputScan < header.OutputScan || header.InputScan == header.OutputScan && header.InputRow <= header.OutputRow)
        {
            if (header.InputController.ConsumeInput() == StepResult.Suspended)
            {
                return StepResult.Suspended;
            }
        }

        int lastRow = header.TotalRows - 1;
        for (int componentIndex = 0; componentIndex < header.ComponentCount; componentIndex++)
        {
            LayerInfo component = header.GetComponents()[componentIndex];
            if (component.IsHidden)
            {
                ShortBuffer[][] rows = wholeImage[componentIndex].AccessRows(header.OutputRow * component.Bottom(), component.Bottom());
                int blockRows;
                if (header.OutputRow < lastRow)
                {
                    blockRows = component.Bottom();
                }
                else
                {
                    // The last group may be partial. Flags % Bottom() gives the leftover block
                    // rows, and zero means the group is full; e.g. Flags 37 with Bottom() 2 gives
                    // 1, and Flags 36 gives 2.
                    blockRows = component.Flags % component.Bottom();
                    if (blockRows == 0)
                    {
                        blockRows = component.Bottom();
                    }
                }

                int outputRow = 0;
                for (int y = 0; y < blockRows; y++)
                {
                    int outputColumn = 0;
                    for (int x = 0; x < component.SpacingY(); x++)
                    {
                        header.InverseTransform.Apply(component.Top(), rows[y][x].cells, output[componentIndex], outputRow, outputColumn);
                        outputColumn += component.Column;
                    }
                    outputRow += component.Row;
                }
            }
        }

        header.OutputRow++;
        if (header.OutputRow < header.TotalRows)
        {
            return StepResult.RowCompleted;
        }
        return StepResult.ScanCompleted;
    }

    /// <summary>
    /// Outputs one row group like DecompressBuffered. First it predicts missing low-order
    /// coefficients of each block from the DC values of the block and its eight neighbours, working
    /// on a copy of the block.
    /// </summary>
    private StepResult DecompressSmooth(RowBuffer[] output)
    {
        // Consumes input until input is past this output group on the current scan or the input
        // has ended. When SpectralStart is zero, input must be one group further ahead, because
        // smoothing reads DC values from the following group.
        while (header.InputScan <= header.OutputScan && !header.InputController.IsEndReached())
        {
            if (header.InputScan == header.OutputScan)
            {
                int delta = header.SpectralStart == 0 ? 1 : 0;
                if (header.InputRow > header.OutputRow + delta)
                {
                    break;
                }
            }
            if (header.InputController.ConsumeInput() == StepResult.Suspended)
            {
                return StepResult.Suspended;
            }
        }

        int lastRow = header.TotalRows - 1;
        for (int componentIndex = 0; componentIndex < header.ComponentCount; componentIndex++)
        {
            LayerInfo component = header.GetComponents()[componentIndex];
            if (component.IsHidden)
            {
                int blockRows;
                int accessRows;
                bool lastBlockRow;
                if (header.OutputRow < lastRow)
                {
                    blockRows = component.Bottom();
                    // Not the last group, so the following group is fetched too for the next-row
                    // DC values; e.g. Bottom() 2 gives 4 rows.
                    accessRows = blockRows * 2;
                    lastBlockRow = false;
                }
                else
                {
                    blockRows = component.Flags % component.Bottom();
                    if (blockRows == 0)
                    {
                        blockRows = component.Bottom();
                    }
                    accessRows = blockRows;
                    lastBlockRow = true;
                }

                ShortBuffer[][] rows;
                int rowBase = 0;
                bool firstBlockRow;
                if (header.OutputRow > 0)
                {
                    // The preceding group is added in front, and rowBase skips it so that
                    // rows[rowBase + y] is the current row. E.g. Bottom() 2 with OutputRow 3
                    // fetches 6 rows from block row 4, so the current rows are rows[2] and
                    // rows[3].
                    accessRows += component.Bottom();
                    rows = wholeImage[componentIndex].AccessRows((header.OutputRow - 1) * component.Bottom(), accessRows);
                    rowBase = component.Bottom();
                    firstBlockRow = false;
                }
                else
                {
                    rows = wholeImage[componentIndex].AccessRows(0, accessRows);
                    firstBlockRow = true;
                }

                // Each component has six slots in coefficientBits, in the layout SmoothingOk
                // writes.
                int bitsOffset = componentIndex * 6;
                // Divisors from Owner.buffer positions 0, 1, 8, 16, 9 and 2. SmoothingOk has
                // already required all of them to be nonzero, because Predict divides by them.
                int q00 = component.Owner.buffer[0];
                int q01 = component.Owner.buffer[1];
                int q10 = component.Owner.buffer[8];
                int q20 = component.Owner.buffer[16];
                int q11 = component.Owner.buffer[9];
                int q02 = component.Owner.buffer[2];
                int outputRow = 0;

                for (int y = 0; y < blockRows; y++)
                {
                    int row = rowBase + y;
                    int previousRow;
                    // At the top and bottom edges of the image, the current block row stands in
                    // for the missing neighbour row.
                    if (firstBlockRow && y == 0)
                    {
                        previousRow = row;
                    }
                    else
                    {
                        previousRow = row - 1;
                    }
                    int nextRow;
                    if (lastBlockRow && y == blockRows - 1)
                    {
                        nextRow = row;
                    }
                    else
                    {
                        nextRow = row + 1;
                    }

                    // dc1-dc3, dc4-dc6 and dc7-dc9 hold the previous, current and next rows' DC
                    // values for the left, centre and right columns. At column 0 the left values
                    // copy the centre, which repeats the edge block.
                    int dc1 = rows[previousRow][0][0];
                    int dc2 = dc1;
                    int dc3 = dc1;
                    int dc4 = rows[row][0][0];
                    int dc5 = dc4;
                    int dc6 = dc4;
                    int dc7 = rows[nextRow][0][0];
                    int dc8 = dc7;
                    int dc9 = dc7;
                    int outputColumn = 0;

                    int lastColumn = component.SpacingY() - 1;
                    for (int x = 0; x <= lastColumn; x++)
                    {
                        ShortBuffer work = new ShortBuffer();
                        // BlockCopy counts bytes, hence Length * 2 for the 16-bit cells. Working
                        // on the copy leaves the stored block unchanged for later scans and
                        // passes.
                        Buffer.BlockCopy(rows[row][x].cells, 0, work.cells, 0, work.cells.Length * 2);
                        // At the last column the right-hand values are not refreshed, so after the
                        // shift below they equal the centre, repeating the right edge.
                        if (x < lastColumn)
                        {
                            dc3 = rows[previousRow][x + 1][0];
                            dc6 = rows[row][x + 1][0];
                            dc9 = rows[nextRow][x + 1][0];
                        }

                        // A coefficient is predicted only when it is still zero and its bits entry
                        // is nonzero. Each numerator weights a difference of neighbouring DC
                        // values by q00.
                        int bits = coefficientBits[bitsOffset + 1];
                        if (bits != 0 && work[1] == 0)
                        {
                            work[1] = Predict(36 * q00 * (dc4 - dc6), q01, bits);
                        }
                        bits = coefficientBits[bitsOffset + 2];
                        if (bits != 0 && work[8] == 0)
                        {
                            work[8] = Predict(36 * q00 * (dc2 - dc8), q10, bits);
                        }
                        bits = coefficientBits[bitsOffset + 3];
                        if (bits != 0 && work[16] == 0)
                        {
                            work[16] = Predict(9 * q00 * (dc2 + dc8 - 2 * dc5), q20, bits);
                        }
                        bits = coefficientBits[bitsOffset + 4];
                        if (bits != 0 && work[9] == 0)
                        {
                            work[9] = Predict(5 * q00 * (dc1 - dc3 - dc7 + dc9), q11, bits);
                        }
                        bits = coefficientBits[bitsOffset + 5];
                        if (bits != 0 && work[2] == 0)
                        {
                            work[2] = Predict(9 * q00 * (dc4 + dc6 - 2 * dc5), q02, bits);
                        }

                        header.InverseTransform.Apply(component.Top(), work.cells, output[componentIndex], outputRow, outputColumn);

                        // Slides the three-column window one block to the right.
                        dc1 = dc2;
                        dc2 = dc3;
                        dc4 = dc5;
                        dc5 = dc6;
                        dc7 = dc8;
                        dc8 = dc9;
                        outputColumn += component.Column;
                    }
                    outputRow += component.Row;
                }
            }
        }

        header.OutputRow++;
        if (header.OutputRow < header.TotalRows)
        {
            return StepResult.RowCompleted;
        }
        return StepResult.ScanCompleted;
    }

    /// <summary>
    /// Divides the numerator by quant * 256, rounding half up in magnitude and treating negatives
    /// the same way, then caps the magnitude at 2^bits - 1 when bits is positive. E.g. quant 2 and
    /// numerator 1000 give (256 + 1000) / 512 = 2, and bits 1 caps that at 1.
    /// </summary>
    private static short Predict(int numerator, int quant, int bits)
    {
        int prediction;
        if (numerator >= 0)
        {
            prediction = ((quant << 7) + numerator) / (quant << 8);
            if (bits > 0 && prediction >= 1 << bits)
            {
                prediction = (1 << bits) - 1;
            }
        }
        else
        {
            prediction = ((quant << 7) - numerator) / (quant << 8);
            if (bits > 0 && prediction >= 1 << bits)
            {
                prediction = (1 << bits) - 1;
            }
            prediction = -prediction;
        }
        return (short)prediction;
    }

    /// <summary>
    /// Checks whether smoothing can run and copies each component's entries 1 to 5 into
    /// coefficientBits as it goes. It needs a progressive image with CoefficientBits, and for each
    /// component a table with all six divisor entries nonzero and a non-negative entry 0. It
    /// returns true only if some copied entry is nonzero.
    /// </summary>
    private bool SmoothingOk()
    {
        if (!header.IsProgressive || header.CoefficientBits == null)
        {
            return false;
        }
        if (coefficientBits == null)
        {
            coefficientBits = new int[header.ComponentCount * 6];
        }

        int offset = 0;
        bool useful = false;
        for (int componentIndex = 0; componentIndex < header.ComponentCount; componentIndex++)
        {
            BitState table = header.GetComponents()[componentIndex].Owner;
            if (table == null)
            {
                return false;
            }
            if (table.buffer[0] == 0 || table.buffer[1] == 0 || table.buffer[8] == 0 || table.buffer[16] == 0 || table.buffer[9] == 0 || table.buffer[2] == 0)
            {
                return false;
            }
            if (header.CoefficientBits[componentIndex][0] < 0)
            {
                return false;
            }
            for (int k = 1; k <= 5; k++)
            {
                coefficientBits[offset + k] = header.CoefficientBits[componentIndex][k];
                if (header.CoefficientBits[componentIndex][k] != 0)
                {
                    useful = true;
                }
            }
            offset += 6;
        }
        return useful;
    }

    /// <summary>
    /// Resets the resume cursor and sets rowsPerPass. A scan with several components has one MCU
    /// row per group; a single-component scan has Bottom() rows, or Weight on the last group.
    /// </summary>
    private void StartRow()
    {
        if (header.ScanComponentCount > 1)
        {
            rowsPerPass = 1;
        }
        else
        {
            LayerInfo component = header.GetComponents()[header.ScanComponents[0]];
            if (header.InputRow < header.TotalRows - 1)
            {
                rowsPerPass = component.Bottom();
            }
            else
            {
                rowsPerPass = component.Weight;
            }
        }
        mcuColumn = 0;
        rowOffset = 0;
    }
}
