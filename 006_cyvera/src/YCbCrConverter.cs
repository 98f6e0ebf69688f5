/// <summary>
/// Converts YCbCr rows into interleaved three-byte RGB using fixed-point lookup tables built once
/// in the constructor, with each Cb/Cr sample shared by two adjacent luma samples. When header.bA
/// is 2, one chroma row also covers two luma rows, and a pair may be split across calls through
/// spareRow. AmFgZ() resets the row count and spare state before a pass, and the six-argument AmFgZ
/// then converts and advances inRow and outRow.
/// </summary>
internal sealed class YCbCrConverter : ConverterBase
{
  private ImageHeader header;
  private bool twoRowMode;
  private int[] crToRed;
  /// <summary>
  /// Each table is indexed by a chroma byte and holds the term for byte - 128. crToRed and cbToBlue
  /// are already shifted to whole units, while the green tables stay in 16.16 form so their sum is
  /// rounded once.
  /// </summary>
  private int[] cbToBlue;
  private int[] crToGreen;
  private int[] cbToGreen;
  /// <summary>
  /// Takes the lower row of a converted pair when only one output slot is free; spareRowPending
  /// marks that this row is still owed to the next call.
  /// </summary>
  private byte[] spareRow;
  private bool spareRowPending;
  private int rowLength;
  private int rowsRemaining;

  public YCbCrConverter(ImageHeader header)
  {
    this.header = header;
    this.ayu = false;
    this.rowLength = header.H * header.c;
    if (header.bA == 2)
    {
      this.twoRowMode = true;
      this.spareRow = new byte[this.rowLength];
    }
    else
      this.twoRowMode = false;
    // ImageFormat3 value 7 selects tables with every coefficient doubled.
    if (header.hes == (ImageFormat3)7)
      this.BuildScaledTables();
    else
      this.BuildTables();
  }

  public override void AmFgZ()
  {
    this.spareRowPending = false;
    // ConvertRowPair clamps against rowsRemaining, so each pass needs this reset to header.q and a
    // cleared spare flag.
    this.rowsRemaining = this.header.q;
  }

  public override void AmFgZ(RowBuffer[] rows, ref int inRow, int inRowCount, byte[][] output, ref int outRow, int outRowCount)
  {
    if (this.twoRowMode)
      this.ConvertRowPair(rows, ref inRow, output, ref outRow, outRowCount);
    else
      this.ConvertRow(rows, ref inRow, output, ref outRow);
  }

  private void ConvertRow(RowBuffer[] rows, ref int inRow, byte[][] output, ref int outRow)
  {
    this.ConvertSingleRow(rows, inRow, output, outRow);
    outRow = outRow + 1;
    inRow = inRow + 1;
  }

  /// <summary>
  /// Writes up to two output rows per chroma row, and inRow advances only once both rows are out.
  /// Example with one free slot and 5 rows left: the pair is converted with its lower row put in
  /// spareRow, outRow goes up by 1, 4 rows remain, and inRow stays. The next call copies spareRow,
  /// which leaves 3 rows and advances inRow.
  /// </summary>
  private void ConvertRowPair(RowBuffer[] rows, ref int inRow, byte[][] output, ref int outRow, int outRowCount)
  {
    int count;
    if (this.spareRowPending)
    {
      ArrayCopy.Z(new byte[][] { this.spareRow }, 0, output, outRow, 1, this.rowLength);
      count = 1;
      this.spareRowPending = false;
    }
    else
    {
      count = 2;
      if (count > this.rowsRemaining)
        count = this.rowsRemaining;
      if (count > outRowCount - outRow)
        count = outRowCount - outRow;
      byte[][] pair = new byte[2][];
      pair[0] = output[outRow];
      if (count > 1)
        pair[1] = output[outRow + 1];
      else
      {
        pair[1] = this.spareRow;
        this.spareRowPending = true;
      }
      this.ConvertDoubleRow(rows, inRow, pair);
    }
    outRow = outRow + count;
    this.rowsRemaining = this.rowsRemaining - count;
    if (this.spareRowPending)
      return;
    inRow = inRow + 1;
  }

  private void ConvertSingleRow(RowBuffer[] rows, int row, byte[][] output, int outRow)
  {
    byte[] rangeLimit = this.header.eA;
    int rangeOffset = this.header.mA;
    byte[] yRow = rows[0][row];
    byte[] cbRow = rows[1][row];
    byte[] crRow = rows[2][row];
    int yIndex = 0;
    int cbIndex = 0;
    int crIndex = 0;
    int outIndex = 0;
    // Each step consumes one Cb and one Cr byte for two luma bytes and writes two RGB triples; an
    // odd width leaves a last pixel, handled below with its own chroma sample.
    for (int pairs = this.header.H >> 1; pairs > 0; --pairs)
    {
      int cb = (int) cbRow[cbIndex++];
      int cr = (int) crRow[crIndex++];
      int red = this.crToRed[cr];
      // >> binds looser than +, so the two green terms are summed in fixed point and shifted once;
      // for Cb = Cr = 128 this is (32768 + 0) >> 16 = 0.
      int green = this.cbToGreen[cb] + this.crToGreen[cr] >> 16;
      int blue = this.cbToBlue[cb];
      int luma = (int) yRow[yIndex++];
      output[outRow][outIndex] = rangeLimit[rangeOffset + luma + red];
      output[outRow][outIndex + 1] = rangeLimit[rangeOffset + luma + green];
      output[outRow][outIndex + 2] = rangeLimit[rangeOffset + luma + blue];
      outIndex += 3;
      luma = (int) yRow[yIndex++];
      output[outRow][outIndex] = rangeLimit[rangeOffset + luma + red];
      output[outRow][outIndex + 1] = rangeLimit[rangeOffset + luma + green];
      output[outRow][outIndex + 2] = rangeLimit[rangeOffset + luma + blue];
      outIndex += 3;
    }
    if ((this.header.H & 1) == 0)
      return;
    int lastCb = (int) cbRow[cbIndex];
    int lastCr = (int) crRow[crIndex];
    int lastRed = this.crToRed[lastCr];
    int lastGreen = this.cbToGreen[lastCb] + this.crToGreen[lastCr] >> 16;
    int lastBlue = this.cbToBlue[lastCb];
    int lastLuma = (int) yRow[yIndex];
    output[outRow][outIndex] = rangeLimit[rangeOffset + lastLuma + lastRed];
    output[outRow][outIndex + 1] = rangeLimit[rangeOffset + lastLuma + lastGreen];
    output[outRow][outIndex + 2] = rangeLimit[rangeOffset + lastLuma + lastBlue];
  }

  private void ConvertDoubleRow(RowBuffer[] rows, int row, byte[][] output)
  {
    byte[] rangeLimit = this.header.eA;
    int rangeOffset = this.header.mA;
    // Luma rows 2·row and 2·row+1 share chroma row row, so each Cb/Cr pair colours a 2×2 block;
    // output[0] takes the upper row and output[1] the lower.
    byte[] upperYRow = rows[0][row * 2];
    byte[] lowerYRow = rows[0][row * 2 + 1];
    byte[] cbRow = rows[1][row];
    byte[] crRow = rows[2][row];
    int upperIndex = 0;
    int lowerIndex = 0;
    int cbIndex = 0;
    int crIndex = 0;
    int upperOut = 0;
    int lowerOut = 0;
    for (int pairs = this.header.H >> 1; pairs > 0; --pairs)
    {
      int cb = (int) cbRow[cbIndex++];
      int cr = (int) crRow[crIndex++];
      int red = this.crToRed[cr];
      int green = this.cbToGreen[cb] + this.crToGreen[cr] >> 16;
      int blue = this.cbToBlue[cb];
      int luma = (int) upperYRow[upperIndex++];
      output[0][upperOut] = rangeLimit[rangeOffset + luma + red];
      output[0][upperOut + 1] = rangeLimit[rangeOffset + luma + green];
      output[0][upperOut + 2] = rangeLimit[rangeOffset + luma + blue];
      upperOut += 3;
      luma = (int) upperYRow[upperIndex++];
      output[0][upperOut] = rangeLimit[rangeOffset + luma + red];
      output[0][upperOut + 1] = rangeLimit[rangeOffset + luma + green];
      output[0][upperOut + 2] = rangeLimit[rangeOffset + luma + blue];
      upperOut += 3;
      luma = (int) lowerYRow[lowerIndex++];
      output[1][lowerOut] = rangeLimit[rangeOffset + luma + red];
      output[1][lowerOut + 1] = rangeLimit[rangeOffset + luma + green];
      output[1][lowerOut + 2] = rangeLimit[rangeOffset + luma + blue];
      lowerOut += 3;
      luma = (int) lowerYRow[lowerIndex++];
      output[1][lowerOut] = rangeLimit[rangeOffset + luma + red];
      output[1][lowerOut + 1] = rangeLimit[rangeOffset + luma + green];
      output[1][lowerOut + 2] = rangeLimit[rangeOffset + luma + blue];
      lowerOut += 3;
    }
    if ((this.header.H & 1) == 0)
      return;
    int lastCb = (int) cbRow[cbIndex];
    int lastCr = (int) crRow[crIndex];
    int lastRed = this.crToRed[lastCr];
    int lastGreen = this.cbToGreen[lastCb] + this.crToGreen[lastCr] >> 16;
    int lastBlue = this.cbToBlue[lastCb];
    int lastLuma = (int) upperYRow[upperIndex];
    output[0][upperOut] = rangeLimit[rangeOffset + lastLuma + lastRed];
    output[0][upperOut + 1] = rangeLimit[rangeOffset + lastLuma + lastGreen];
    output[0][upperOut + 2] = rangeLimit[rangeOffset + lastLuma + lastBlue];
    lastLuma = (int) lowerYRow[lowerIndex];
    output[1][lowerOut] = rangeLimit[rangeOffset + lastLuma + lastRed];
    output[1][lowerOut + 1] = rangeLimit[rangeOffset + lastLuma + lastGreen];
    output[1][lowerOut + 2] = rangeLimit[rangeOffset + lastLuma + lastBlue];
  }

  private void BuildTables()
  {
    this.crToRed = new int[256];
    this.cbToBlue = new int[256];
    this.crToGreen = new int[256];
    this.cbToGreen = new int[256];
    int index = 0;
    int chroma = -128;
    while (index <= (int) byte.MaxValue)
    {
      // ToFixed(1.402) is 91881, so byte 255 (chroma 127) gives (91881·127 + 32768) >> 16 = 178
      // and byte 0 gives -179, which is 1.402 × chroma rounded.
      this.crToRed[index] = YCbCrConverter.ToFixed(1.402) * chroma + 32768 >> 16;
      this.cbToBlue[index] = YCbCrConverter.ToFixed(1.772) * chroma + 32768 >> 16;
      // The green coefficients are negated, and the 32768 rounding bias is added only to cbToGreen
      // so the summed value is rounded once.
      this.crToGreen[index] = -YCbCrConverter.ToFixed(0.714136286) * chroma;
      this.cbToGreen[index] = -YCbCrConverter.ToFixed(0.344136286) * chroma + 32768;
      index++;
      chroma++;
    }
  }

  private void BuildScaledTables()
  {
    this.crToRed = new int[256];
    this.cbToBlue = new int[256];
    this.crToGreen = new int[256];
    this.cbToGreen = new int[256];
    int index = 0;
    int chroma = -128;
    while (index <= (int) byte.MaxValue)
    {
      this.crToRed[index] = YCbCrConverter.ToFixed(2.804) * chroma + 32768 >> 16;
      this.cbToBlue[index] = YCbCrConverter.ToFixed(3.544) * chroma + 32768 >> 16;
      this.crToGreen[index] = -YCbCrConverter.ToFixed(1.428272572) * chroma;
      this.cbToGreen[index] = -YCbCrConverter.ToFixed(0.688272572) * chroma + 32768;
      index++;
      chroma++;
    }
  }

  /// <summary>
  /// Rounds to 16.16 fixed point: 1.772 × 65536 = 116129.79, plus 0.5 truncates to 116130.
  /// </summary>
  private static int ToFixed(double value)
  {
    return (int) (value * 65536.0 + 0.5);
  }
}
