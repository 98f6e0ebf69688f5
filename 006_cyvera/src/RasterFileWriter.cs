/*
 * Writes one colour component of an image to a raw file: an ASCII header followed by a grid of
 * samples that are 1, 2 or 4 bytes wide depending on the bit depth. The constructor clears the
 * path, opens the stream, writes the header and sets the clamp range. Step takes the current
 * tile's size from the grid and calls Initialize in strips of at most 64 rows. Initialize fetches
 * samples through MapPoint, biases and clamps them, and writes each row at its file offset. Begin
 * pads the file to full size and closes it, so it must come last.
 */
using System;
using System.IO;

// File based raster writer
internal sealed class RasterFileWriter : GridWalker
{
  internal int MaxValue;
  internal int MinValue;
  internal int Offset;
  internal bool Signed;
  private int bitDepth;
  private FileStream stream;
  /// <summary>
  /// Header byte count; every seek starts after it.
  /// </summary>
  private int headerLength;
  private int shift;
  private int component;
  private int bytesPerSample;
  private byte[] lineBuffer;
  private ImageRegion region = new ImageRegion();

  public RasterFileWriter(FileInfo file, IPointMapper mapper, int component, bool signed)
  {
    this.component = component;
    // Recorded before deleting so the check below can tell whether something at the path survived;
    // Directory.Delete without recursion throws IOException for a directory that is not empty.
    bool existed = File.Exists(file.FullName) || Directory.Exists(file.FullName);
    bool deleted;
    if (File.Exists(file.FullName))
    {
      File.Delete(file.FullName);
      deleted = true;
    }
    else if (Directory.Exists(file.FullName))
    {
      Directory.Delete(file.FullName);
      deleted = true;
    }
    else
    {
      deleted = false;
    }
    if (existed && !deleted)
    {
      throw new IOException(ResourceStringDecoder.GetString(508042592));
    }
    this.stream = BitHelpers.FileOpener.Z(file, ResourceStringDecoder.GetString(508042619));
    this.Signed = signed;
    base.Grid = mapper;
    // Rows is also the number of samples per file row in the seek offsets below.
    base.Rows = ((PlaneView)base.Grid).vvFgU();
    base.Layers = ((PlaneView)base.Grid).vvFgb();
    // The mapper's index for this component is the shift given to BitHelpers.Z for every sample;
    // zero skips that call.
    this.shift = mapper.MapIndex(component);
    this.bitDepth = ((PlaneView)base.Grid).vvFgU(this.component);
    // Only depths 1 to 31 are accepted; 12 bits, for example, then gives 2-byte samples and 20
    // bits gives 4.
    if (this.bitDepth <= 0 || this.bitDepth > 31)
    {
      this.stream.Dispose();
      throw new IOException(ResourceStringDecoder.GetString(508039401));
    }
    if (this.bitDepth <= 8)
    {
      this.bytesPerSample = 1;
    }
    else if (this.bitDepth <= 16)
    {
      this.bytesPerSample = 2;
    }
    else
    {
      this.bytesPerSample = 4;
    }
    string header = ResourceStringDecoder.GetString(508042519) + (this.Signed ? ResourceStringDecoder.GetString(508042733) : ResourceStringDecoder.GetString(508042724)) + this.bitDepth.ToString() + ResourceStringDecoder.GetString(508186923) + ((GridWalker)this).Rows.ToString() + ResourceStringDecoder.GetString(508186923) + ((GridWalker)this).Layers.ToString() + ResourceStringDecoder.GetString(508198635);
    byte[] headerBytes = System.Text.Encoding.ASCII.GetBytes(header);
    for (int index = 0; index < headerBytes.Length; index++)
    {
      this.stream.WriteByte(headerBytes[index]);
    }
    this.headerLength = headerBytes.Length;

    // Set minimal and maximum values after compensation
    this.MaxValue = this.Signed ? (1 << ((PlaneView)base.Grid).vvFgU(component) - 1) - 1 : (1 << ((PlaneView)base.Grid).vvFgU(component)) - 1;
    // Since - binds tighter than <<, the range uses 1 << (depth - 1): at 8 bits a signed component
    // clamps to -128..127 with no bias, while an unsigned one clamps to 0..255 and has a bias of
    // 128 added to each sample.
    this.MinValue = this.Signed ? -1 * (1 << ((PlaneView)base.Grid).vvFgU(component) - 1) : 0;
    this.Offset = this.Signed ? 0 : 1 << ((PlaneView)base.Grid).vvFgU(component) - 1;
  }
  public RasterFileWriter(string path, IPointMapper mapper, int component, bool signed)
      : this(new FileInfo(path), mapper, component, signed)
  {

  }
  public override void Begin()
  {
    // Pad the output file to its full size
    if (this.stream.Length != base.Rows * base.Layers * this.bytesPerSample + this.headerLength)
    {
      this.stream.Seek(this.stream.Length, SeekOrigin.Begin);
      for (int index = this.headerLength + base.Rows * base.Layers * this.bytesPerSample - (int)this.stream.Length; index > 0; index--)
      {
        this.stream.WriteByte(0);
      }
    }
    this.stream.Dispose();
    base.Grid = null;
    this.stream = null;
    this.region = null;
  }
  /// <summary>
  /// Initialize allocates a new row buffer on its next call.
  /// </summary>
  public override void Release()
  {
    this.lineBuffer = null;
  }
  public override void Initialize(int x, int y, int width, int height)
  {
    int sampleShift = this.shift;
    this.region.Index = x;
    this.region.Rows = y;
    this.region.Columns = width;
    this.region.Offset = height;

    // Calculate border difference
    int columnOffset = ((PlaneView)base.Grid).vvFgb(this.component) - (int)Math.Ceiling(base.Grid.vvFgm() / (double)((PlaneView)base.Grid).vvFgZ(this.component));
    int rowOffset = ((PlaneView)base.Grid).vvFgD(this.component) - (int)Math.Ceiling(base.Grid.vvFgk() / (double)((PlaneView)base.Grid).vvFgu(this.component));

    // Data too small for width * height samples is dropped before MapPoint fills the region.
    if (this.region.Data != null && this.region.Data.Length < width * height)
    {
      this.region.Data = null;
    }

    // MapPoint is repeated while the returned region has IsEnabled set; the final region supplies
    // Data, Stride and Length.
    do
    {
      this.region = (ImageRegion)base.Grid.MapPoint(this.region, this.component);
    } while (this.region.IsEnabled);

    // The row buffer only grows, so one allocation serves all strips of the same or smaller width.
    if (this.lineBuffer == null || this.lineBuffer.Length < this.bytesPerSample * width)
    {
      this.lineBuffer = new byte[this.bytesPerSample * width];
    }
    switch (this.bytesPerSample)
    {
      case 1:
        for (int row = 0; row < height; row++)
        {
          // Offset example: header 20, Rows 100, y 3, row 1, x 5 and zero border offsets give byte
          // 20 + 100 * 4 + 5 = 425.
          this.stream.Seek(this.headerLength + base.Rows * (y + rowOffset + row) + x + columnOffset, SeekOrigin.Begin);
          if (sampleShift == 0)
          {
            // Reading starts at the row's last sample, Stride plus row times Length, and moves
            // left as the buffer fills from its end; the bias is added before clamping.
            int source = this.region.Stride + row * this.region.Length + width - 1;
            for (int index = width - 1; index >= 0; index--)
            {
              int value = this.region.Data[source] + this.Offset;
              this.lineBuffer[index] = (byte)(value < this.MinValue ? this.MinValue : value > this.MaxValue ? this.MaxValue : value);
              source--;
            }
          }
          else
          {
            int source = this.region.Stride + row * this.region.Length + width - 1;
            for (int index = width - 1; index >= 0; index--)
            {
              int value = BitHelpers.Z(this.region.Data[source], sampleShift) + this.Offset;
              this.lineBuffer[index] = (byte)(value < this.MinValue ? this.MinValue : value > this.MaxValue ? this.MaxValue : value);
              source--;
            }
          }
          this.stream.Write(this.lineBuffer, 0, width);
        }
        break;
      case 2:
        for (int row = 0; row < height; row++)
        {
          // As in the 1-byte case, scaled by 2 bytes per sample.
          this.stream.Seek(this.headerLength + 2 * (base.Rows * (y + rowOffset + row) + x + columnOffset), SeekOrigin.Begin);
          if (sampleShift == 0)
          {
            int source = this.region.Stride + row * this.region.Length + width - 1;
            // Each pass fills two slots, one by the inner index-- and one by the loop's; width 3
            // fills slots 5/4, 3/2, 1/0, with the value's low byte in the later slot and
            // BitHelpers.Z(value, 8) before it.
            for (int index = (width << 1) - 1; index >= 0; index--)
            {
              int value = this.region.Data[source] + this.Offset;
              value = value < this.MinValue ? this.MinValue : value > this.MaxValue ? this.MaxValue : value;
              this.lineBuffer[index--] = (byte)value;
              this.lineBuffer[index] = (byte)BitHelpers.Z(value, 8);
              source--;
            }
          }
          else
          {
            int source = this.region.Stride + row * this.region.Length + width - 1;
            for (int index = (width << 1) - 1; index >= 0; index--)
            {
              int value = BitHelpers.Z(this.region.Data[source], sampleShift) + this.Offset;
              value = value < this.MinValue ? this.MinValue : value > this.MaxValue ? this.MaxValue : value;
              this.lineBuffer[index--] = (byte)value;
              this.lineBuffer[index] = (byte)BitHelpers.Z(value, 8);
              source--;
            }
          }
          this.stream.Write(this.lineBuffer, 0, width << 1);
        }
        break;
      case 4:
        for (int row = 0; row < height; row++)
        {
          this.stream.Seek(this.headerLength + 4 * (base.Rows * (y + rowOffset + row) + x + columnOffset), SeekOrigin.Begin);
          if (sampleShift == 0)
          {
            int source = this.region.Stride + row * this.region.Length + width - 1;
            // Four slots per sample: the value's low byte goes last, with BitHelpers.Z at 8, 16
            // and 24 in the three slots before it.
            for (int index = (width << 2) - 1; index >= 0; index--)
            {
              int value = this.region.Data[source] + this.Offset;
              value = value < this.MinValue ? this.MinValue : value > this.MaxValue ? this.MaxValue : value;
              this.lineBuffer[index--] = (byte)value;
              this.lineBuffer[index--] = (byte)BitHelpers.Z(value, 8);
              this.lineBuffer[index--] = (byte)BitHelpers.Z(value, 16);
              this.lineBuffer[index] = (byte)BitHelpers.Z(value, 24);
              source--;
            }
          }
          else
          {
            int source = this.region.Stride + row * this.region.Length + width - 1;
            for (int index = (width << 2) - 1; index >= 0; index--)
            {
              int value = BitHelpers.Z(this.region.Data[source], sampleShift) + this.Offset;
              value = value < this.MinValue ? this.MinValue : value > this.MaxValue ? this.MaxValue : value;
              this.lineBuffer[index--] = (byte)value;
              this.lineBuffer[index--] = (byte)BitHelpers.Z(value, 8);
              this.lineBuffer[index--] = (byte)BitHelpers.Z(value, 16);
              this.lineBuffer[index] = (byte)BitHelpers.Z(value, 24);
              source--;
            }
          }
          this.stream.Write(this.lineBuffer, 0, width << 2);
        }
        break;
      default:
        throw new IOException(ResourceStringDecoder.GetString(508039401));
    }
  }
  /// <summary>
  /// Tile index comes from vvFgt and its size for this component from vvFgZ and vvFgu; a height of
  /// 150 gives strips of 64, 64 and 22 rows.
  /// </summary>
  public override void Step()
  {
    int tileIndex = base.Grid.vvFgt();
    int width = ((PlaneView)base.Grid).vvFgZ(tileIndex, component);
    int height = ((PlaneView)base.Grid).vvFgu(tileIndex, component);
    for (int row = 0; row < height; row += 64)
    {
      Initialize(0, row, width, Math.Min(64, height - row));
    }
  }

  public override string ToString()
  {
    return ResourceStringDecoder.GetString(508042742) + ((GridWalker)this).Rows.ToString() + ResourceStringDecoder.GetString(508256986) + ((GridWalker)this).Layers.ToString() + ResourceStringDecoder.GetString(508042705) + this.component.ToString() + ResourceStringDecoder.GetString(508042662) + this.bitDepth.ToString() + ResourceStringDecoder.GetString(508039323) + this.Signed.ToString() + ResourceStringDecoder.GetString(508042546) + this.stream.ToString();
  }
}
