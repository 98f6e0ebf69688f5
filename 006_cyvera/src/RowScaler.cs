internal sealed partial class RowScaler : ConverterBase
{
    /// <summary>
    /// The header supplies every size used here and receives the Fm codes passed through its Lm
    /// view.
    /// </summary>
    private ImageHeader header;

    /// <summary>
    /// currentComponent and rowOffset carry the component index and the current group's first input
    /// row from Process into the expand helpers, in place of parameters.
    /// </summary>
    private int currentComponent;

    private int rowOffset;

    private int rowPosition;

    /// <summary>
    /// Starts at header.q in Reset, counts down as rows are emitted, and caps each batch.
    /// </summary>
    private int rowsRemaining;

    /// <summary>
    /// Every per-component array has 10 slots, so header.her must not exceed 10.
    /// </summary>
    private RowBuffer[] buffers = new RowBuffer[10];

    private int[] bufferOffsets = new int[10];

    private RowScaler.RowMode[] modes = new RowScaler.RowMode[10];

    /// <summary>
    /// Holds input rows per group for each component (verticalSize). Process multiplies it by the
    /// group index to find the first input row.
    /// </summary>
    private int[] rowGroupSizes = new int[10];

    private byte[] horizontalFactors = new byte[10];

    private byte[] verticalFactors = new byte[10];

    public RowScaler(ImageHeader header)
    {
        this.header = header;
        this.ayu = false;
        if (header.CA)
        {
            ((Lm)header).Z(Fm.CcirSamplingNotSupported);
        }
        for (int i = 0; i < header.her; i++)
        {
            Sm component = header.llp()[i];
            // These sizes are compared with UA and bA below to pick a mode. For example, 1 against
            // 2 in both directions selects DoubleSize.
            int horizontalSize = (component.Right() * component.Column) / header.DA;
            int verticalSize = (component.Bottom() * component.Row) / header.tA;
            int maxHorizontal = header.UA;
            int maxVertical = header.bA;
            this.rowGroupSizes[i] = verticalSize;
            // Components whose IsHidden is false get Skip and no buffer. Direct components also
            // get none, because UseDirect points the slot at the input.
            if (!component.IsHidden)
            {
                this.modes[i] = RowScaler.RowMode.Skip;
            }
            else if ((horizontalSize == maxHorizontal) && (verticalSize == maxVertical))
            {
                this.modes[i] = RowScaler.RowMode.Direct;
            }
            else
            {
                // The expanded modes are checked in order: double width, double in both
                // directions, then any integer ratio. A ratio that does not divide evenly both
                // ways passes FractionalSamplingNotSupported to the header and assigns no mode,
                // though a buffer is still allocated.
                if ((horizontalSize * 2 == maxHorizontal) && (verticalSize == maxVertical))
                {
                    this.modes[i] = RowScaler.RowMode.DoubleWidth;
                }
                else if ((horizontalSize * 2 == maxHorizontal) && (verticalSize * 2 == maxVertical))
                {
                    this.modes[i] = RowScaler.RowMode.DoubleSize;
                }
                else if ((maxHorizontal % horizontalSize != 0) || (maxVertical % verticalSize != 0))
                {
                    ((Lm)header).Z(Fm.FractionalSamplingNotSupported);
                }
                else
                {
                    // Example: sizes 1 against maxima 3 and 3 give factors 3 and 3. The byte casts
                    // hold factors only up to 255.
                    this.modes[i] = RowScaler.RowMode.Integral;
                    this.horizontalFactors[i] = (byte)(maxHorizontal / horizontalSize);
                    this.verticalFactors[i] = (byte)(maxVertical / verticalSize);
                }
                RowBuffer rowBuffer = new RowBuffer();
                // Each expanded component gets its own buffer of bA rows, with width taken from
                // ArrayCopy.u(H, UA).
                rowBuffer.Z(Lm.hzz(ArrayCopy.u(header.H, header.UA), header.bA), (int[])null, 0);
                this.buffers[i] = rowBuffer;
            }
        }
    }

    public override void Reset()
    {
        // Setting rowPosition to bA makes the next Process call begin by expanding a new group.
        this.rowPosition = this.header.bA;
        this.rowsRemaining = this.header.q;
    }

    public override void Process(RowBuffer[] input, ref int inputGroup, int inputGroupCount, byte[][] output, ref int outputRow, int outputRowLimit)
    {
        // Components are expanded for the current input group only after the previous group's bA
        // rows have all been emitted.
        if (this.rowPosition >= this.header.bA)
        {
            for (int i = 0; i < this.header.her; i++)
            {
                // Offsets restart at 0 for expanded buffers; UseDirect overwrites them with
                // rowOffset.
                this.bufferOffsets[i] = 0;
                this.currentComponent = i;
                this.rowOffset = inputGroup * this.rowGroupSizes[i];
                this.Upsample(input[i]);
            }
            this.rowPosition = 0;
        }
        // The rows emitted are the smallest of three counts: what is left of this group, what is
        // left overall, and the caller's free space. For example, bA 2, rowPosition 0,
        // rowsRemaining 1 and 10 free rows give 1.
        int rows = this.header.bA - this.rowPosition;
        if (rows > this.rowsRemaining)
        {
            rows = this.rowsRemaining;
        }
        // outputRowLimit is reused to hold the caller's free space.
        outputRowLimit = outputRowLimit - outputRow;
        if (rows > outputRowLimit)
        {
            rows = outputRowLimit;
        }
        this.header.hA.Z(this.buffers, this.bufferOffsets, this.rowPosition, output, outputRow, rows);
        outputRow += rows;
        this.rowsRemaining -= rows;
        this.rowPosition = this.rowPosition + rows;
        // inputGroup advances only after the whole group is out. A call cut short by output space
        // resumes the same expanded group next time, without expanding it again.
        if (this.rowPosition >= this.header.bA)
        {
            inputGroup = inputGroup + 1;
        }
    }

    private void Upsample(RowBuffer input)
    {
        switch (this.modes[this.currentComponent])
        {
            case RowScaler.RowMode.Skip:
                RowScaler.SkipComponent();
                return;
            case RowScaler.RowMode.Direct:
                this.UseDirect(input);
                return;
            case RowScaler.RowMode.DoubleWidth:
                this.ExpandHorizontal(input);
                return;
            case RowScaler.RowMode.DoubleSize:
                this.ExpandBoth(input);
                return;
            case RowScaler.RowMode.Integral:
                this.ExpandIntegral(input);
                return;
            default:
                ((Lm)this.header).Z(Fm.InvalidUpsampleMode);
                return;
        }
    }

    /// <summary>
    /// Skipped components produce no rows, and their buffer slot stays as the constructor left it.
    /// </summary>
    private static void SkipComponent()
    {
    }

    private void UseDirect(RowBuffer input)
    {
        // Nothing is copied: the slot points at the input itself, offset to this group's first
        // row, so the rows are read in place.
        this.buffers[this.currentComponent] = input;
        this.bufferOffsets[this.currentComponent] = this.rowOffset;
    }

    private void ExpandHorizontal(RowBuffer input)
    {
        RowBuffer target = this.buffers[this.currentComponent];
        for (int i = 0; i < this.header.bA; i++)
        {
            int row = this.rowOffset + i;
            int outIndex = 0;
            // Target row i comes from input row rowOffset + i. Each source byte is written twice
            // until H bytes are filled, so [a, b] with H 4 gives [a, a, b, b].
            byte[] sourceRow = input[row];
            byte[] targetRow = target[i];
            int inIndex = 0;
            while (outIndex < this.header.H)
            {
                byte value = sourceRow[inIndex];
                targetRow[outIndex++] = value;
                targetRow[outIndex++] = value;
                inIndex++;
            }
        }
    }

    private void ExpandBoth(RowBuffer input)
    {
        RowBuffer target = this.buffers[this.currentComponent];
        int sourceIndex = 0;
        // Two target rows are filled per step while the source advances by one, so bA 4 reads
        // input rows rowOffset and rowOffset + 1.
        for (int i = 0; i < this.header.bA; i += 2)
        {
            int row = this.rowOffset + sourceIndex;
            int outIndex = 0;
            byte[] sourceRow = input[row];
            byte[] targetRow = target[i];
            int inIndex = 0;
            while (outIndex < this.header.H)
            {
                byte value = sourceRow[inIndex];
                targetRow[outIndex++] = value;
                targetRow[outIndex++] = value;
                inIndex++;
            }
            // The widened row i is duplicated into row i + 1 (one row of H bytes).
            ArrayCopy.Z(target, i, target, i + 1, 1, this.header.H);
            sourceIndex++;
        }
    }

    private void ExpandIntegral(RowBuffer input)
    {
        RowBuffer target = this.buffers[this.currentComponent];
        int horizontalFactor = this.horizontalFactors[this.currentComponent];
        int verticalFactor = this.verticalFactors[this.currentComponent];
        int sourceIndex = 0;
        // Each source row fills verticalFactor target rows, so sourceIndex advances once per step
        // of verticalFactor.
        for (int i = 0; i < this.header.bA; i += verticalFactor)
        {
            int row = this.rowOffset + sourceIndex;
            byte[] sourceRow = input[row];
            byte[] targetRow = target[i];
            int outIndex = 0;
            for (int j = 0; outIndex < this.header.H; j++)
            {
                byte value = sourceRow[j];
                // Each source byte is repeated horizontalFactor times; factor 3 turns [a, b] into
                // [a, a, a, b, b, b].
                for (int k = horizontalFactor; k > 0; k--)
                {
                    targetRow[outIndex++] = value;
                }
            }
            // The row just filled is copied into the verticalFactor - 1 rows below it; a factor of
            // 1 needs no copy.
            if (verticalFactor > 1)
            {
                ArrayCopy.Z(target, i, target, i + 1, verticalFactor - 1, this.header.H);
            }
            sourceIndex++;
        }
    }
}
