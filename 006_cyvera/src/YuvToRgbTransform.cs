/*
 * Converts a three-component YCbCr image to RGB, or passes a single component through, as a stage
 * around another IPointMapper. UnmapPoint hands each component's buffers and the image to
 * PlaneFilterBase.Z and maps gim through x.MapPoint. Then, depending on image.RzFgZ() being 3 or
 * 4, it fills base.y from gim or base.U from base.C, converting all three planes together.
 * MapPoint calls UnmapPoint, so both directions do the same work.
 */
using System;
using System.Text;

internal sealed class YuvToRgbTransform : PlaneFilterBase
{
  /// <summary>
  /// Weights of Y, Cb and Cr for each RGB channel; they are static and writable, so a change
  /// affects every instance and both InvertPlanes overloads.
  /// </summary>
  protected internal static float YToRed = 1f;
  protected internal static float CbToRed = 0.0f;
  protected internal static float CrToRed = 1.402f;
  protected internal static float YToGreen = 1f;
  protected internal static float CbToGreen = -0.34413f;
  protected internal static float CrToGreen = -0.71414f;
  protected internal static float YToBlue = 1f;
  protected internal static float CbToBlue = 1.772f;
  protected internal static float CrToBlue = 0.0f;

  protected internal YuvToRgbTransform(IPointMapper mapper, ConvertOptions options)
    : base(mapper, options)
  {
    this.EnsureSupportedComponents();
  }

  public static IPointMapper Create(IPointMapper mapper, ConvertOptions options) => new YuvToRgbTransform(mapper, options);

  /// <summary>
  /// Only 1 or 3 components are accepted; any other d is logged at level 3 and thrown as
  /// ConversionException from the constructor.
  /// </summary>
  private void EnsureSupportedComponents()
  {
    if (this.d == 1 || this.d == 3)
      return;
    string s = ResourceStringDecoder.GetString(508292275) + this.d.ToString() + ResourceStringDecoder.GetString(508289538);
    Logger.iww().wMFgZ(3, s);
    throw new ConversionException(s);
  }

  public override ImageBuffer UnmapPoint(ImageBuffer image, int component)
  {
    int kind = image.RzFgZ();
    for (int index = 0; index < this.d; ++index)
    {
      PlaneFilterBase.Z((ImageBuffer) base.y[index], image);
      PlaneFilterBase.Z((ImageBuffer) base.U[index], image);
      PlaneFilterBase.Z((ImageBuffer) this.gim[index], image);
      PlaneFilterBase.Z((ImageBuffer) base.C[index], image);
      this.gim[index] = (ImageRegion) this.x.MapPoint((ImageBuffer) this.gim[index], index);
    }
    if (kind == 3)
    {
      // With one component the selected plane is shared as is, with no colour math; with three,
      // every plane is converted even though only component's result is reported on image.
      if (this.d == 1)
        base.y[component] = this.gim[component];
      else
        base.y = YuvToRgbTransform.InvertPlanes(this.gim);
      image.D = this.gim[component].D;
      image.RzFgZ(((ImageBuffer) base.y[component]).RzFgZ());
    }
    if (kind == 4)
    {
      if (this.d == 1)
        base.U[component] = base.C[component];
      else
        base.U = YuvToRgbTransform.InvertPlanes(base.C);
      image.D = base.C[component].D;
      image.RzFgZ(((ImageBuffer) base.U[component]).RzFgZ());
    }
    // Whatever the kind, image.U is reset to 0 and image.b set to image.C before returning.
    image.U = 0;
    image.b = image.C;
    return image;
  }

  public override ImageBuffer MapPoint(ImageBuffer image, int component) => this.UnmapPoint(image, component);

  private static FloatPlane[] InvertPlanes(FloatPlane[] planes)
  {
    if (planes.Length != 3)
      throw new ArgumentException(ResourceStringDecoder.GetString(508292980));
    FloatPlane[] result = new FloatPlane[3];
    float[][] target = new float[3][];
    float[][] source = new float[3][];
    // The length comes from plane 0's y times C and is used for all three planes; sources are read
    // from their own U offset and targets written from 0, matching U = 0 on each result.
    int length = planes[0].y * planes[0].C;
    for (int plane = 0; plane < 3; ++plane)
    {
      source[plane] = planes[plane].FzFgZ();
      result[plane] = new FloatPlane();
      PlaneFilterBase.Z((ImageBuffer) result[plane], (ImageBuffer) planes[plane]);
      result[plane].U = 0;
      target[plane] = new float[length];
      result[plane].RzFgZ((object) target[plane]);
    }
    for (int i = 0; i < length; ++i)
    {
      // No 128 is subtracted, so Cb and Cr enter as stored: Y 100, Cb 0, Cr 10 give R 114.02, G
      // 92.8586, B 100.
      target[0][i] = YToRed * source[0][planes[0].U + i] + CbToRed * source[1][planes[1].U + i] + CrToRed * source[2][planes[2].U + i];
      target[1][i] = YToGreen * source[0][planes[0].U + i] + CbToGreen * source[1][planes[1].U + i] + CrToGreen * source[2][planes[2].U + i];
      target[2][i] = YToBlue * source[0][planes[0].U + i] + CbToBlue * source[1][planes[1].U + i] + CrToBlue * source[2][planes[2].U + i];
    }
    return result;
  }

  private static ImageRegion[] InvertPlanes(ImageRegion[] planes)
  {
    if (planes.Length != 3)
      throw new ArgumentException(ResourceStringDecoder.GetString(508292980));
    ImageRegion[] result = new ImageRegion[3];
    int[][] target = new int[3][];
    int[][] source = new int[3][];
    int length = planes[0].y * planes[0].C;
    for (int plane = 0; plane < 3; ++plane)
    {
      source[plane] = planes[plane].VzFgZ();
      result[plane] = new ImageRegion();
      PlaneFilterBase.Z((ImageBuffer) result[plane], (ImageBuffer) planes[plane]);
      result[plane].U = 0;
      target[plane] = new int[length];
      result[plane].RzFgZ((object) target[plane]);
    }
    for (int i = 0; i < length; ++i)
    {
      // The int overload casts each sum, truncating toward zero, so the same input gives R 114 and
      // G 92.
      target[0][i] = (int) (YToRed * source[0][planes[0].U + i] + CbToRed * source[1][planes[1].U + i] + CrToRed * source[2][planes[2].U + i]);
      target[1][i] = (int) (YToGreen * source[0][planes[0].U + i] + CbToGreen * source[1][planes[1].U + i] + CrToGreen * source[2][planes[2].U + i]);
      target[2][i] = (int) (YToBlue * source[0][planes[0].U + i] + CbToBlue * source[1][planes[1].U + i] + CrToBlue * source[2][planes[2].U + i]);
    }
    return result;
  }

  public override string ToString()
  {
    // Built from decoded strings: a header with d, then one line per component with vvFgy(i) and
    // vvFgC(i), each ended by PlaneFilterBase.gil. Casting x to PlaneView throws
    // InvalidCastException when x is another mapper.
    StringBuilder header = new StringBuilder(ResourceStringDecoder.GetString(508289997)).Append(Convert.ToString(this.d));
    StringBuilder components = new StringBuilder();
    for (int i = 0; i < this.d; i++)
    {
      components.Append(ResourceStringDecoder.GetString(508296919)).Append(ResourceStringDecoder.GetString(508289731)).Append(Convert.ToString(i)).Append(ResourceStringDecoder.GetString(508289748)).Append(((PlaneView) this.x).vvFgy(i)).Append(ResourceStringDecoder.GetString(508184828)).Append(((PlaneView) this.x).vvFgC(i)).Append(')').Append(PlaneFilterBase.gil);
    }
    StringBuilder text = new StringBuilder(ResourceStringDecoder.GetString(508292943));
    text.Append((object) header).Append(PlaneFilterBase.gil);
    text.Append((object) components).Append(ResourceStringDecoder.GetString(508296919));
    return text.Append(']').ToString();
  }
}
