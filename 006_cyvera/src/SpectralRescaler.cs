/*
 * Rescales decoded image samples for one component, taking data from base.u either as an integer
 * buffer (type 3) or as a strided region copied into a packed float plane (type 4). Per-tile flags
 * from the grid source choose between a plain right shift, allowed only for integer buffers, and
 * multiplication by a factor built from the grid model's coefficients and the block's bit counts.
 * Negative samples carry a sign bit with the magnitude in the low 31 bits.
 */
using System;

internal sealed class SpectralRescaler : NM
{
  private GridSource gridSource;
  private IM gridModel;
  private ConstraintGrid constraints;
  private ImageRegion region;
  private int bufferType;

  public SpectralRescaler(IPixelTransform transform, int[] components, DecodeParams parameters)
    : base(transform, components, parameters)
  {
    // The transform must report as many components as are passed, otherwise construction fails.
    if (components.Length != ((IMetricSet) transform).FoFgC())
      throw new ArgumentException(ResourceStringDecoder.GetString(508041576));
    this.gridModel = parameters.y;
    this.gridSource = parameters.C;
    this.constraints = parameters.U;
  }

  public override int ScaleOffset(int component) => 0;

  public override ImageBuffer ProcessFrame(int component, int x, int y, c6 block, ImageBuffer buffer) => this.ApplyScaling(component, x, y, block, buffer);

  public override ImageBuffer ApplyScaling(int component, int x, int y, c6 block, ImageBuffer buffer)
  {
    bool flag1 = this.gridSource.dMFgu(((vz) this).Z, component);
    bool flag2 = this.gridSource.dMFgZ(((vz) this).Z, component);
    cM coefficients = (cM) ((GridBase) this.gridModel).GoFgZ(((vz) this).Z, component);
    _ = (int) ((GridBase) this.constraints).GoFgZ(((vz) this).Z, component);
    this.bufferType = buffer.RzFgZ();
    if (flag1 && this.bufferType != 3)
      throw new ArgumentException(ResourceStringDecoder.GetString(508041538));
    int[] numArray = (int[]) null;
    float[] values = (float[]) null;
    int[] source = (int[]) null;
    switch (this.bufferType)
    {
      case 3:
        buffer = base.u.Transform(component, x, y, block, buffer);
        numArray = (int[]) buffer.RzFgZ();
        break;
      case 4:
        this.region = (ImageRegion) base.u.TransformInPlace(component, x, y, block, this.region);
        source = this.region.VzFgZ();
        if (buffer == null)
          buffer = (ImageBuffer) new FloatPlane();
        buffer.cxa = this.region.cxa;
        buffer.u = this.region.u;
        buffer.C = this.region.C;
        buffer.y = this.region.y;
        buffer.U = 0;
        buffer.b = buffer.C;
        buffer.D = this.region.D;
        values = (float[]) buffer.RzFgZ();
        // The plane's array is reused when big enough and replaced otherwise; U = 0 and b = C make
        // the plane packed with no offset.
        if (values == null || values.Length < buffer.C * buffer.y)
        {
          values = new float[buffer.C * buffer.y];
          buffer.RzFgZ((object) values);
          break;
        }
        break;
    }
    int t = block.t;
    if (flag1)
    {
      int shift = 31 - t;
      for (int index = numArray.Length - 1; index >= 0; --index)
      {
        int num = numArray[index];
        // Sign-magnitude to two's complement with a shift of 31 - t; e.g. t = 10 and a magnitude
        // of 1 << 25 gives 16.
        numArray[index] = num >= 0 ? num >> shift : -((num & int.MaxValue) >> shift);
      }
    }
    else
    {
      float factor;
      if (flag2)
      {
        int offset = ((IIndexedMetrics) base.u).FoFgZ(this.FoFgy(), component).y;
        // With flag2 the first coefficient is combined with the offset from FoFgZ; otherwise the
        // block's y and D select the coefficient.
        factor = coefficients.u[0][0] * (1L << base.C[component] + ((SourceModel) block).b + offset - block.C);
      }
      else
      {
        factor = coefficients.u[block.y][((SourceModel) block).D] * (1L << base.C[component] + ((SourceModel) block).b);
      }
      int shift = 31 - t;
      // The same 31 - t shift is folded into the factor; e.g. coefficient 0.5, exponent 3 and t =
      // 29 give 0.5 * 8 / 4 = 1.
      factor /= 1 << shift;
      switch (this.bufferType)
      {
        case 3:
          for (int index = numArray.Length - 1; index >= 0; --index)
          {
            int num = numArray[index];
            numArray[index] = (int) ((num >= 0 ? num : -(num & int.MaxValue)) * factor);
          }
          break;
        case 4:
          int columns = buffer.C;
          int rows = buffer.y;
          int targetIndex = columns * rows - 1;
          // Copying runs backwards: the source uses the region's offset U and stride b, the target
          // a stride of columns; e.g. 4 columns, 2 rows, stride 6 and offset 0 start at source 9
          // and target 7, and after a row the source steps back by 6 - 4 to index 3.
          int sourceIndex = this.region.U + (rows - 1) * this.region.b + columns - 1;
          int rowStart = columns * (rows - 1);
          while (targetIndex >= 0)
          {
            while (targetIndex >= rowStart)
            {
              int value = source[sourceIndex];
              values[targetIndex] = (value >= 0 ? value : -(value & int.MaxValue)) * factor;
              --sourceIndex;
              --targetIndex;
            }
            sourceIndex -= this.region.b - columns;
            rowStart -= columns;
          }
          break;
      }
    }
    return buffer;
  }
}
