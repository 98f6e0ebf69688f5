/*
 * Buffers incoming rows per component and passes them on one group of info.ZA rows at a time
 * through info.AA.Z(buffers, index, output, outGroup). When info.AA.Z() is true, each component
 * keeps three groups in a circular array and emission trails reading by one group. Otherwise a
 * single group is filled and passed on. Reset must run before Process, which advances inRow and
 * outGroup in place and keeps partial progress in fields between calls. Once rowsToGo reaches
 * zero, short groups and leftover output are completed from the last filled row through
 * ArrayCopy.Z.
 */
using System;
using System.Runtime;
using System.Linq;

internal sealed class OverlapBuffer {
    private    am info;

    /// <summary>
    /// Slot of the first real row in each component buffer. It is 0 in simple mode and info.ZA in
    /// context mode, where the slots above it alias the last group.
    /// </summary>
    private    int rowOffset;
    private    int rowsToGo;
    private    int nextRow;
    private    int rowGroup;
    private    int nextStop;
    /// <summary>
    /// One slot per component index below info.H. An info.H above 10 throws
    /// IndexOutOfRangeException in the constructor.
    /// </summary>
    private    byte[][][] buffers = new byte[10][][];

    public OverlapBuffer(am info)
    {
        this.info = info;
        if (info.AA.Z())
        {
            this.CreateContextBuffers();
            return;
        }
        for (int i = 0; i < info.H; i++)
        {
            this.rowOffset = 0;
            this.buffers[i] = Lm.hzz(info.jfz()[i].SpacingY() * info.uA * info.o / info.jfz()[i].Right(), info.ZA);
        }
    }

    /// <summary>
    /// Must run before Process. A non-default mode is reported with Fm.BadBufferMode through info
    /// cast to Lm, and the counters are reset anyway. nextStop starts at 2 * info.ZA because
    /// context mode emits its first group only after two groups are read.
    /// </summary>
    public void Reset(aE mode)
    {
        if (mode != default(aE))
        {
            ((Lm)this.info).Z(Fm.BadBufferMode);
        }
        this.rowsToGo = this.info.eeh;
        this.nextRow = 0;
        this.rowGroup = 0;
        this.nextStop = 2 * this.info.ZA;
        return;
    }

    public void Process(byte[][] input, ref int inRow, int inRowsAvailable, byte[][][] output, ref int outGroup, int outGroupsAvailable)
    {
        if (this.info.AA.Z())
        {
            this.ProcessWithContext(input, ref inRow, inRowsAvailable, output, ref outGroup, outGroupsAvailable);
            return;
        }
        this.ProcessSimple(input, ref inRow, inRowsAvailable, output, ref outGroup, outGroupsAvailable);
        return;
    }

    /// <summary>
    /// Builds 5 * ZA slots over 3 * ZA rows. Slots ZA to 4ZA-1 are the rows in order, slots 0 to
    /// ZA-1 alias the last group, and slots 4ZA to 5ZA-1 alias the first. With ZA = 2, slot 0 is
    /// row 4 and slot 8 is row 0, so any rowOffset + rowGroup has a full group of valid slots on
    /// each side.
    /// </summary>
    private void CreateContextBuffers()
    {
        int groupRows = this.info.ZA;
        for (int i = 0; i < this.info.H; i++)
        {
            int width = this.info.jfz()[i].SpacingY() * this.info.uA * this.info.o / this.info.jfz()[i].Right();
            byte[][] pointers = new byte[5 * groupRows][];
            for (int row = 1; row < 4 * groupRows; row++)
            {
                pointers[row] = new byte[width];
            }
            byte[][] rows = Lm.hzz(width, 3 * groupRows);
            for (int row = 0; row < 3 * groupRows; row++)
            {
                pointers[groupRows + row] = rows[row];
            }
            for (int row = 0; row < groupRows; row++)
            {
                pointers[row] = rows[2 * groupRows + row];
                pointers[4 * groupRows + row] = rows[row];
            }
            this.buffers[i] = pointers;
            this.rowOffset = groupRows;
        }
    }

    private void ProcessSimple(byte[][] input, ref int inRow, int inRowsAvailable, byte[][][] output, ref int outGroup, int outGroupsAvailable)
    {
        while (inRow < inRowsAvailable && outGroup < outGroupsAvailable)
        {
            int available = inRowsAvailable - inRow;
            int count = this.info.ZA - this.nextRow;
            count = Math.Min(count, available);
            this.info.cA.chm(input, inRow, this.buffers, this.rowOffset + this.nextRow, count);
            inRow = inRow + count;
            this.nextRow += count;
            this.rowsToGo -= count;
            // Input ended mid-group. The last filled row is fed to ExpandBottomEdge for the rest
            // of the group, so a full group is still passed on.
            if (this.rowsToGo == 0 && this.nextRow < this.info.ZA)
            {
                for (int i = 0; i < this.info.H; i++)
                {
                    OverlapBuffer.ExpandBottomEdge(this.buffers[i], this.rowOffset, this.info.eeg, this.nextRow, this.info.ZA);
                }
                this.nextRow = this.info.ZA;
            }
            if (this.nextRow == this.info.ZA)
            {
                this.info.AA.Z(this.buffers, this.rowOffset, output, outGroup);
                this.nextRow = 0;
                outGroup = outGroup + 1;
            }
            // After the last input row, remaining output groups are completed in the output
            // itself. Per component, rows per group is Bottom() * Row / info.CA; with 2 rows,
            // outGroup 1 and 3 groups available, row 1 is the source for rows 2 to 5. outGroup
            // then jumps to the end.
            if (this.rowsToGo == 0 && outGroup < outGroupsAvailable)
            {
                for (int i = 0; i < this.info.H; i++)
                {
                    Sm component = this.info.jfz()[i];
                    int rows = component.Bottom() * component.Row / this.info.CA;
                    OverlapBuffer.ExpandBottomEdge(output[i], 0, component.SpacingY() * component.Column, outGroup * rows, outGroupsAvailable * rows);
                }
                outGroup = outGroupsAvailable;
                return;
            }
        }
    }

    private void ProcessWithContext(byte[][] input, ref int inRow, int inRowsAvailable, byte[][][] output, ref int outGroup, int outGroupsAvailable)
    {
        while (outGroup < outGroupsAvailable)
        {
            if (inRow < inRowsAvailable)
            {
                int available = inRowsAvailable - inRow;
                int count = this.nextStop - this.nextRow;
                count = Math.Min(count, available);
                this.info.cA.chm(input, inRow, this.buffers, this.rowOffset + this.nextRow, count);
                // True only on the first chunk, before rowsToGo drops. Row rowOffset is then the
                // source for each of the ZA slots directly above it.
                if (this.rowsToGo == this.info.eeh)
                {
                    for (int i = 0; i < this.info.H; i++)
                    {
                        for (int row = 1; row <= this.info.ZA; row++)
                        {
                            ArrayCopy.Z(this.buffers[i], this.rowOffset, this.buffers[i], this.rowOffset - row, 1, this.info.eeg);
                        }
                    }
                }
                inRow = inRow + count;
                this.nextRow += count;
                this.rowsToGo -= count;
            }
            else
            {
                // No input is left but rows are still expected, so return and let the caller
                // supply more.
                if (this.rowsToGo != 0)
                {
                    break;
                }
                if (this.nextRow < this.nextStop)
                {
                    for (int i = 0; i < this.info.H; i++)
                    {
                        OverlapBuffer.ExpandBottomEdge(this.buffers[i], this.rowOffset, this.info.eeg, this.nextRow, this.nextStop);
                    }
                    this.nextRow = this.nextStop;
                }
            }
            // With ZA = 2, rows 0-3 are read before rowGroup 0 is emitted. nextStop then moves to
            // 6 for rowGroup 2, and when nextRow reaches 6 (3 * ZA) it wraps to 0 with nextStop 2
            // for rowGroup 4.
            if (this.nextRow == this.nextStop)
            {
                this.info.AA.Z(this.buffers, this.rowOffset + this.rowGroup, output, outGroup);
                outGroup = outGroup + 1;
                this.rowGroup += this.info.ZA;
                int bufferHeight = this.info.ZA * 3;
                if (this.rowGroup >= bufferHeight)
                {
                    this.rowGroup = 0;
                }
                if (this.nextRow >= bufferHeight)
                {
                    this.nextRow = 0;
                }
                this.nextStop = this.nextRow + this.info.ZA;
            }
        }
    }

    /// <summary>
    /// Calls ArrayCopy.Z with row offset + inputRows - 1 as the source for each row from inputRows
    /// up to outputRows - 1. With inputRows 3, outputRows 5 and offset 0, the source is 2 and the
    /// targets are 3 and 4. If inputRows is not below outputRows, nothing happens.
    /// </summary>
    private static void ExpandBottomEdge(byte[][] rows, int offset, int columns, int inputRows, int outputRows)
    {
        for (int row = inputRows; row < outputRows; row++)
        {
            ArrayCopy.Z(rows, offset + inputRows - 1, rows, offset + row, 1, columns);
        }
        return;
    }
}
