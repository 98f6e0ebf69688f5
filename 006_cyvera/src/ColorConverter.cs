/*
 * Converts interleaved input rows into separate component planes for JPEG compression. The
 * constructor checks component counts against the input and JPEG colour spaces, reports mismatches
 * or unsupported pairs through ReportError, and stores one conversion method in converter. Prepare
 * must run before converter is called, because the RGB-to-YCbCr, RGB-to-gray and CMYK-to-YCCK
 * methods read the fixed-point table that only BuildTables fills.
 */
#nullable disable

#nullable enable
internal sealed class ColorConverter
{
  private ImageData image;
  private bool skipTables;
  private int[] table;
  internal ColorConverter.ConvertMethod converter;

  public ColorConverter(ImageData image)
  {
    this.image = image;
    // Stays true unless a table-driven method is chosen below; the other methods never touch the
    // table.
    this.skipTables = true;
    // First check: the input colour space fixes how many interleaved components each pixel must
    // have, and unknown spaces only need at least one. A mismatch is reported through ReportError.
    switch (image.InputColorSpace)
    {
      case ImageFormat3.Grayscale:
        if (image.InputComponents != 1)
        {
          image.ReportError(ErrorCode.InvalidInputComponents);
          break;
        }
        break;
      case ImageFormat3.Rgb:
      case ImageFormat3.BgRgb:
        if (image.InputComponents != 3)
        {
          image.ReportError(ErrorCode.InvalidInputComponents);
          break;
        }
        break;
      case ImageFormat3.YCbCr:
      case ImageFormat3.BgYcc:
        if (image.InputComponents != 3)
        {
          image.ReportError(ErrorCode.InvalidInputComponents);
          break;
        }
        break;
      case ImageFormat3.Cmyk:
      case ImageFormat3.Ycck:
        if (image.InputComponents != 4)
        {
          image.ReportError(ErrorCode.InvalidInputComponents);
          break;
        }
        break;
      default:
        if (image.InputComponents <= 0)
        {
          image.ReportError(ErrorCode.InvalidInputComponents);
          break;
        }
        break;
    }
    // A non-identity ColorTransform is only accepted when the JPEG colour space is Rgb or BgRgb.
    if (image.ColorTransform != ChannelOrder.Identity && image.GetJpegColorSpace() != ImageFormat3.Rgb && image.GetJpegColorSpace() != ImageFormat3.BgRgb)
      image.ReportError(ErrorCode.ConversionNotSupported);
    // Second check: the method is picked from the JPEG and input colour spaces, and the output
    // component count must match the JPEG space (1, 3 or 4).
    switch (image.JpegColorSpace)
    {
      case ImageFormat3.Grayscale:
        if (image.ComponentCount != 1)
          image.ReportError(ErrorCode.InvalidOutputComponents);
        switch (image.InputColorSpace)
        {
          // Gray output from Grayscale, YCbCr or BgYcc input keeps only the first component of
          // each pixel.
          case ImageFormat3.Grayscale:
          case ImageFormat3.YCbCr:
          case ImageFormat3.BgYcc:
            this.converter = new ColorConverter.ConvertMethod(this.GrayscaleCopy);
            return;
          case ImageFormat3.Rgb:
            this.skipTables = false;
            this.converter = new ColorConverter.ConvertMethod(this.RgbToGray);
            return;
          default:
            image.ReportError(ErrorCode.ConversionNotSupported);
            return;
        }
      case ImageFormat3.Rgb:
      case ImageFormat3.BgRgb:
        if (image.ComponentCount != 3)
          image.ReportError(ErrorCode.InvalidOutputComponents);
        // RGB output needs the same input space: Identity copies the channels, and SubtractGreen
        // stores differences from green.
        if (image.InputColorSpace == image.GetJpegColorSpace())
        {
          switch (image.ColorTransform)
          {
            case ChannelOrder.Identity:
              this.converter = new ColorConverter.ConvertMethod(this.RgbCopy);
              return;
            case ChannelOrder.SubtractGreen:
              this.converter = new ColorConverter.ConvertMethod(this.RgbToRgb1);
              return;
            default:
              image.ReportError(ErrorCode.ConversionNotSupported);
              return;
          }
        }
        image.ReportError(ErrorCode.ConversionNotSupported);
        return;
      case ImageFormat3.YCbCr:
        if (image.ComponentCount != 3)
          image.ReportError(ErrorCode.InvalidOutputComponents);
        switch (image.InputColorSpace)
        {
          case ImageFormat3.Rgb:
            this.skipTables = false;
            this.converter = new ColorConverter.ConvertMethod(this.RgbToYcc);
            return;
          case ImageFormat3.YCbCr:
            this.converter = new ColorConverter.ConvertMethod(this.NullConvert);
            return;
          default:
            image.ReportError(ErrorCode.ConversionNotSupported);
            return;
        }
      case ImageFormat3.BgYcc:
        if (image.ComponentCount != 3)
          image.ReportError(ErrorCode.InvalidOutputComponents);
        switch (image.InputColorSpace)
        {
          case ImageFormat3.Rgb:
            // Converting into BgYcc from Rgb or YCbCr input marks the second and third components
            // as Needed before the method is chosen.
            image.GetComponents()[1].Needed = true;
            image.GetComponents()[2].Needed = true;
            this.skipTables = false;
            this.converter = new ColorConverter.ConvertMethod(this.RgbToYcc);
            return;
          case ImageFormat3.YCbCr:
            image.GetComponents()[1].Needed = true;
            image.GetComponents()[2].Needed = true;
            this.converter = new ColorConverter.ConvertMethod(this.NullConvert);
            return;
          case ImageFormat3.BgYcc:
            this.converter = new ColorConverter.ConvertMethod(this.NullConvert);
            return;
          default:
            image.ReportError(ErrorCode.ConversionNotSupported);
            return;
        }
      case ImageFormat3.Cmyk:
        if (image.ComponentCount != 4)
          image.ReportError(ErrorCode.InvalidOutputComponents);
        if (image.InputColorSpace == ImageFormat3.Cmyk)
        {
          this.converter = new ColorConverter.ConvertMethod(this.NullConvert);
          return;
        }
        image.ReportError(ErrorCode.ConversionNotSupported);
        return;
      case ImageFormat3.Ycck:
        if (image.ComponentCount != 4)
          image.ReportError(ErrorCode.InvalidOutputComponents);
        switch (image.InputColorSpace)
        {
          case ImageFormat3.Cmyk:
            this.skipTables = false;
            this.converter = new ColorConverter.ConvertMethod(this.CmykToYcck);
            return;
          case ImageFormat3.Ycck:
            this.converter = new ColorConverter.ConvertMethod(this.NullConvert);
            return;
          default:
            image.ReportError(ErrorCode.ConversionNotSupported);
            return;
        }
      default:
        // Any other colour space passes through unchanged, but must match the input space and
        // component count.
        if (image.JpegColorSpace != image.InputColorSpace || image.ComponentCount != image.InputComponents)
          image.ReportError(ErrorCode.ConversionNotSupported);
        this.converter = new ColorConverter.ConvertMethod(this.NullConvert);
        return;
    }
  }

  public void Prepare()
  {
    // Only methods that read the table clear skipTables, so the 2048-entry table is built only
    // when needed.
    if (this.skipTables)
      return;
    this.BuildTables();
  }

  private void BuildTables()
  {
    // Eight 256-entry sections in 16.16 fixed point. Sections 0-2 hold the luminance weights for
    // R, G and B, with the B section adding 32768 (one half) for rounding. The remaining sections
    // hold the chroma weights, and section 1280 serves as both the B weight of Cb and the R weight
    // of Cr.
    this.table = new int[2048];
    for (int index = 0; index <= (int) byte.MaxValue; ++index)
    {
      this.table[index] = ColorConverter.ToFixed(0.299) * index;
      this.table[index + 256] = ColorConverter.ToFixed(0.587) * index;
      this.table[index + 512] = ColorConverter.ToFixed(0.114) * index + 32768;
      this.table[index + 768] = -ColorConverter.ToFixed(0.168735892) * index;
      this.table[index + 1024] = -ColorConverter.ToFixed(0.331264108) * index;
      // 8388608 is 128 << 16, which centres chroma on 128, and 32768 - 1 rounds just under one
      // half. With B = 255 and R = G = 0, Cb sums to 255 * 65536 + 65535, which shifts to 255
      // rather than 256.
      this.table[index + 1280] = ColorConverter.ToFixed(0.5) * index + 8388608 + 32768 - 1;
      this.table[index + 1536] = -ColorConverter.ToFixed(0.418687589) * index;
      this.table[index + 1792] = -ColorConverter.ToFixed(0.081312411) * index;
    }
  }

  /// <summary>
  /// Rounds to 16.16 fixed point: ToFixed(0.5) is 32768 and ToFixed(0.299) is 19595.
  /// </summary>
  private static int ToFixed(double value) => (int) (value * 65536.0 + 0.5);

  private void RgbToYcc(byte[][] bufferInput, int bufferInputOffset, byte[][][] buffer, int dstLine, int height)
  {
    int width = this.image.ImageWidth;
    for (int index1 = 0; index1 < height; ++index1)
    {
      int index2 = 0;
      for (int index3 = 0; index3 < width; ++index3)
      {
        int index4 = (int) bufferInput[bufferInputOffset + index1][index2];
        int index5 = (int) bufferInput[bufferInputOffset + index1][index2 + 1];
        int index6 = (int) bufferInput[bufferInputOffset + index1][index2 + 2];
        index2 += 3;
        // Y = 0.299R + 0.587G + 0.114B is summed from three sections and shifted down 16 bits; +
        // binds tighter than >>, so the whole sum is shifted. White (255, 255, 255) gives 255.
        buffer[0][dstLine][index3] = (byte) (this.table[index4] + this.table[index5 + 256] + this.table[index6 + 512] >> 16);
        // Cb and Cr are built the same way around 128. Gray input such as (100, 100, 100) gives
        // 128 for both, because each row's fixed-point weights cancel exactly.
        buffer[1][dstLine][index3] = (byte) (this.table[index4 + 768] + this.table[index5 + 1024] + this.table[index6 + 1280] >> 16);
        buffer[2][dstLine][index3] = (byte) (this.table[index4 + 1280] + this.table[index5 + 1536] + this.table[index6 + 1792] >> 16);
      }
      ++dstLine;
    }
  }

  private void RgbToGray(byte[][] bufferInput, int bufferInputOffset, byte[][][] buffer, int dstLine, int height)
  {
    int width = this.image.ImageWidth;
    for (int index1 = 0; index1 < height; ++index1)
    {
      int index2 = 0;
      for (int index3 = 0; index3 < width; ++index3)
      {
        int index4 = (int) bufferInput[bufferInputOffset + index1][index2];
        int index5 = (int) bufferInput[bufferInputOffset + index1][index2 + 1];
        int index6 = (int) bufferInput[bufferInputOffset + index1][index2 + 2];
        index2 += 3;
        // Same luminance sum as RgbToYcc, written to the single output plane.
        buffer[0][dstLine][index3] = (byte) (this.table[index4] + this.table[index5 + 256] + this.table[index6 + 512] >> 16);
      }
      ++dstLine;
    }
  }

  private void CmykToYcck(byte[][] bufferInput, int bufferInputOffset, byte[][][] buffer, int dstLine, int height)
  {
    int width = this.image.ImageWidth;
    for (int index1 = 0; index1 < height; ++index1)
    {
      int index2 = 0;
      for (int index3 = 0; index3 < width; ++index3)
      {
        // CMY values are inverted to RGB and converted as in RgbToYcc, while K is copied
        // unchanged; K must be read before index2 advances by four.
        int index4 = 255 - (int) bufferInput[bufferInputOffset + index1][index2];
        int index5 = 255 - (int) bufferInput[bufferInputOffset + index1][index2 + 1];
        int index6 = 255 - (int) bufferInput[bufferInputOffset + index1][index2 + 2];
        buffer[3][dstLine][index3] = bufferInput[bufferInputOffset + index1][index2 + 3];
        index2 += 4;
        buffer[0][dstLine][index3] = (byte) (this.table[index4] + this.table[index5 + 256] + this.table[index6 + 512] >> 16);
        buffer[1][dstLine][index3] = (byte) (this.table[index4 + 768] + this.table[index5 + 1024] + this.table[index6 + 1280] >> 16);
        buffer[2][dstLine][index3] = (byte) (this.table[index4 + 1280] + this.table[index5 + 1536] + this.table[index6 + 1792] >> 16);
      }
      ++dstLine;
    }
  }

  private void RgbToRgb1(byte[][] bufferInput, int bufferInputOffset, byte[][][] buffer, int dstLine, int height)
  {
    int width = this.image.ImageWidth;
    for (int index1 = 0; index1 < height; ++index1)
    {
      int index2 = 0;
      for (int index3 = 0; index3 < width; ++index3)
      {
        int red = (int) bufferInput[bufferInputOffset + index1][index2];
        int green = (int) bufferInput[bufferInputOffset + index1][index2 + 1];
        int blue = (int) bufferInput[bufferInputOffset + index1][index2 + 2];
        // Red and blue become differences from green offset by 128, wrapping modulo 256 in the
        // byte cast: R = 10, G = 200 gives -62, stored as 194.
        buffer[0][dstLine][index3] = (byte) (red - green + 128);
        buffer[1][dstLine][index3] = (byte) green;
        buffer[2][dstLine][index3] = (byte) (blue - green + 128);
        index2 += 3;
      }
      ++dstLine;
    }
  }

  private void GrayscaleCopy(byte[][] bufferInput, int bufferInputOffset, byte[][][] buffer, int dstLine, int height)
  {
    int width = this.image.ImageWidth;
    // Steps by the input component count, so only the first component of each pixel is kept, which
    // is Y for YCbCr input.
    int step = this.image.InputComponents;
    for (int index1 = 0; index1 < height; ++index1)
    {
      int index2 = 0;
      for (int index3 = 0; index3 < width; ++index3)
      {
        buffer[0][dstLine][index3] = bufferInput[bufferInputOffset + index1][index2];
        index2 += step;
      }
      ++dstLine;
    }
  }

  private void RgbCopy(byte[][] bufferInput, int bufferInputOffset, byte[][][] buffer, int dstLine, int height)
  {
    int width = this.image.ImageWidth;
    for (int index = 0; index < height; ++index)
    {
      int num1 = 0;
      for (int index1 = 0; index1 < width; ++index1)
      {
        // Splits interleaved triples into three planes without changing any values.
        buffer[0][dstLine][index1] = bufferInput[bufferInputOffset + index][num1];
        buffer[1][dstLine][index1] = bufferInput[bufferInputOffset + index][num1 + 1];
        buffer[2][dstLine][index1] = bufferInput[bufferInputOffset + index][num1 + 2];
        num1 += 3;
      }
      ++dstLine;
    }
  }

  private void NullConvert(byte[][] bufferInput, int bufferInputOffset, byte[][][] buffer, int dstLine, int height)
  {
    // ComponentCount channels are de-interleaved as they are: for four components, input byte 4 *
    // x + c goes to plane c, column x.
    int components = this.image.ComponentCount;
    int width = this.image.ImageWidth;
    for (int index1 = 0; index1 < height; ++index1)
    {
      int num1 = 0;
      for (int index2 = 0; index2 < width; ++index2)
      {
        for (int index3 = 0; index3 < components; ++index3)
          buffer[index3][dstLine][index2] = bufferInput[bufferInputOffset + index1][num1 + index3];
        num1 += components;
      }
      ++dstLine;
    }
  }

  /// <summary>
  /// Shared signature of every conversion: height input rows starting at bufferInputOffset go to
  /// the planes starting at row dstLine, and the width comes from ImageWidth.
  /// </summary>
  internal delegate void ConvertMethod(
    byte[][] bufferInput,
    int bufferInputOffset,
    byte[][][] buffer,
    int dstLine,
    int height);
}
