/*
 * Decodes an image's raw sample stream into either an RGBA buffer or an 8-bit gray buffer. The
 * private constructor reads the whole stream. It then works out the bit depth, channel count,
 * decode ranges and colour space, validates them, and pads short data. The static Decode method
 * picks exactly one path: an alpha image, a mask entry (a colour-key array or a mask image), a
 * boolean stencil flag painted with a given colour, or plain conversion. Every path reads samples
 * through GetRawSample and GetSample, which depend on the stride and sizes fixed by the
 * constructor.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

internal sealed class PaletteImage
{
	/// <summary>
	/// Reads the stream fully, then derives the sampling layout. A non-positive size, a depth
	/// outside 1..16, a short decode array, or a buffer larger than int.MaxValue throws
	/// InvalidDataException, so the decode paths can index data without their own bounds checks.
	/// </summary>
	private PaletteImage(Shape image)
	{
		using (Stream stream = NodeExtensions.ToKa(image).Z().Z(default(OpenAccess), default(OpenShare)))
		{
			this.data = new byte[stream.Length];
			stream.Read(this.data, 0, this.data.Length);
		}
		this.image = image;
		this.width = image.GetWidth();
		this.height = image.GetHeight();
		if (this.width <= 0 || this.height <= 0)
		{
			throw new InvalidDataException();
		}
		// Images reporting transparency are read as one channel at one bit per sample, with decode
		// [0,1] unless the image gives its own range.
		if (image.HasTransparency())
		{
			this.bitsPerComponent = (this.componentCount = 1);
			this.decodeRange = (image.GetMinRange() ?? new double[]
			{
				0.0,
				1.0
			});
			this.colorSpace = NumericValue.GetContext();
		}
		else if (NodeExtensions.ToKa(image).Z().jme().Any((ObjectItem filter) => filter.HJFgZ() == FilterLevel.DCTDecode))
		{
			// For DCT-filtered data without a colour space, the channel count is inferred from the
			// byte count. For example, 12000 bytes at 100×40 gives 3 channels and
			// NumericValue.GetSingle, and only 4 channels selects NumericValue.GetDouble.
			if (image.GetColorSpace() == null)
			{
				this.componentCount = this.data.Length / this.height / this.width;
				this.colorSpace = ((this.componentCount == 4) ? NumericValue.GetDouble() : NumericValue.GetSingle());
			}
			else
			{
				this.colorSpace = image.GetColorSpace();
				this.componentCount = this.colorSpace.ChannelCount;
			}
			// The depth comes from the image dictionary and defaults to 8 when absent.
			this.bitsPerComponent = DictionaryAccess.GetValueOrDefault<PdfNumber>(NodeExtensions.ToKa(image), PdfName.xh, PdfNumber.Z(8)).Z();
			this.decodeRange = (image.GetMinRange() ?? this.colorSpace.GetDefaultDecode());
		}
		else
		{
			// Other images take the depth the same way and the channel count from the image's
			// colour space. Decode falls back to the space's default, or to [0,1] when there is no
			// space.
			this.bitsPerComponent = DictionaryAccess.GetValueOrDefault<PdfNumber>(NodeExtensions.ToKa(image), PdfName.xh, PdfNumber.Z(8)).Z();
			this.colorSpace = image.GetColorSpace();
			this.componentCount = ((this.colorSpace != null) ? this.colorSpace.ChannelCount : 0);
			this.decodeRange = (image.GetMinRange() ?? ((this.colorSpace != null) ? this.colorSpace.GetDefaultDecode() : new double[]
			{
				0.0,
				1.0
			}));
		}
		// The decode array needs one min/max pair per channel, and at least one pair even for zero
		// channels. For example, 3 channels require 6 entries.
		if (this.bitsPerComponent < 1 || this.bitsPerComponent > 16 || this.componentCount < 0 || this.decodeRange == null || this.decodeRange.Length < Math.Max(this.componentCount, 1) * 2)
		{
			throw new InvalidDataException();
		}
		// Row size is computed in long and rounded up to whole bytes. For example, width 1001 at 1
		// bit and 1 channel is 1001 bits, giving a 126-byte stride, so each row starts on a byte
		// boundary.
		long rowBits = (long)this.width * this.bitsPerComponent * this.componentCount;
		if (rowBits + 7 > int.MaxValue)
		{
			throw new InvalidDataException();
		}
		this.stride = (int)((rowBits + 7) / 8);
		// The largest raw sample value: 255 at 8 bits, 65535 at 16 bits.
		this.maxValue = (1 << this.bitsPerComponent) - 1;
		long requiredLength = (long)this.stride * this.height;
		if (requiredLength > int.MaxValue)
		{
			throw new InvalidDataException();
		}
		// Short streams are zero-padded to stride × height, so truncated data reads as zero
		// samples instead of going out of bounds.
		if (this.data.Length < requiredLength)
		{
			Array.Resize<byte>(ref this.data, (int)requiredLength);
		}
	}

	/// <summary>
	/// Returns the unscaled sample of one channel at (x, y). x becomes a sample index (doubled to a
	/// byte offset at 16 bits) and y becomes the row's byte offset. Depths other than 1, 2, 4, 8
	/// and 16 always give 0.
	/// </summary>
	private int GetRawSample(int x, int y, int component)
	{
		x *= this.componentCount * ((this.bitsPerComponent == 16) ? 2 : 1);
		y *= this.stride;
		int result;
		switch (this.bitsPerComponent)
		{
		case 1:
		{
			// Sub-byte samples are packed high bit first. At 1 bit, sample index 10 lies in byte 1
			// at shift 7 - 2 = 5.
			int bit = x + component;
			result = (this.data[y + bit / 8] >> 7 - bit % 8 & 1);
			break;
		}
		case 2:
		{
			// At 2 bits, sample 5 starts at bit 10: byte 1, shift 6 - 2 = 4, masked with 3.
			int bit = (x + component) * 2;
			result = (this.data[y + bit / 8] >> 6 - bit % 8 & 3);
			break;
		}
		case 4:
		{
			int bit = (x + component) * 4;
			result = (this.data[y + bit / 8] >> 4 - bit % 8 & 15);
			break;
		}
		case 8:
			result = (int)this.data[y + x + component];
			break;
		case 16:
			// 16-bit samples are big-endian byte pairs. x is already doubled, so channel k starts
			// 2k bytes further on.
			result = ((int)this.data[y + x + component * 2] << 8) + (int)this.data[y + x + component * 2 + 1];
			break;
		default:
			result = 0;
			break;
		}
		return result;
	}

	/// <summary>
	/// Passes the raw sample, its range 0..maxValue, and the channel's decode pair to
	/// ColorTransform.Z, the same helper that rescales coordinates below. At 8 bits with decode
	/// [0,1], a raw 51 maps to 0.2.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private double GetSample(int x, int y, int component)
	{
		return ColorTransform.Z((double)this.GetRawSample(x, y, component), 0.0, (double)this.maxValue, this.decodeRange[component * 2], this.decodeRange[component * 2 + 1]);
	}

	/// <summary>
	/// Output takes the larger width and larger height of image and mask. Alpha comes from the
	/// mask's first channel and colour from the image. Each source is read at the output coordinate
	/// rescaled to its own size whenever the sizes differ.
	/// </summary>
	private StreamInfo2 DecodeWithSoftMask(Shape softMask)
	{
		PaletteImage mask = new PaletteImage(softMask);
		softMask.GetMaxRange();
		int targetWidth = Math.Max(this.width, softMask.GetWidth());
		int targetHeight = Math.Max(this.height, softMask.GetHeight());
		byte[] pixels = PaletteImage.AllocatePixels(targetWidth, targetHeight, 4);
		// A single component buffer is reused for every pixel.
		double[] components = new double[this.componentCount];
		for (int row = 0; row < targetHeight; row++)
		{
			for (int column = 0; column < targetWidth; column++)
			{
				double alpha;
				if (targetWidth == mask.width && targetHeight == mask.height)
				{
					alpha = mask.GetSample(column, row, 0);
				}
				else
				{
					// With a 200-wide output and a 100-wide mask, column 150 maps to mask column
					// 75 after truncation.
					int maskX = (int)ColorTransform.Z((double)column, 0.0, (double)targetWidth, 0.0, (double)mask.width);
					int maskY = (int)ColorTransform.Z((double)row, 0.0, (double)targetHeight, 0.0, (double)mask.height);
					alpha = mask.GetSample(maskX, maskY, 0);
				}
				int sourceX;
				int sourceY;
				if (targetWidth == this.width && targetHeight == this.height)
				{
					sourceX = column;
					sourceY = row;
				}
				else
				{
					sourceX = (int)ColorTransform.Z((double)column, 0.0, (double)targetWidth, 0.0, (double)this.width);
					sourceY = (int)ColorTransform.Z((double)row, 0.0, (double)targetHeight, 0.0, (double)this.height);
				}
				for (int k = 0; k < this.componentCount; k++)
				{
					components[k] = this.GetSample(sourceX, sourceY, k);
				}
				double red;
				double green;
				double blue;
				// When TryGetValues fails, the pixel stays all zero, alpha included, so it is
				// transparent black.
				if (this.colorSpace.TryGetValues(components, out red, out green, out blue))
				{
					int offset = row * targetWidth * 4 + column * 4;
					pixels[offset] = (byte)(red * 255.0);
					pixels[offset + 1] = (byte)(green * 255.0);
					pixels[offset + 2] = (byte)(blue * 255.0);
					pixels[offset + 3] = (byte)(alpha * 255.0);
				}
			}
		}
		return new StreamInfo2(pixels, targetWidth, targetHeight, true, false, null);
	}

	/// <summary>
	/// Handles the mask entry in two forms: a numeric array of per-channel raw min/max pairs, or a
	/// separate mask image.
	/// </summary>
	private StreamInfo2 DecodeWithMask(Shape mask)
	{
		double[] components = new double[this.componentCount];
		PdfArray colorKey = NodeExtensions.ToBa(mask);
		if (colorKey != null)
		{
			byte[] keyedPixels = PaletteImage.AllocatePixels(this.width, this.height, 4);
			// Keys are compared with raw samples, not decoded ones. A pixel is hidden only when
			// every channel lies inside its pair, so [0,10,0,10,0,10] hides RGB (5,5,5) but not
			// (5,5,11).
			int[] ranges = colorKey.Select<PdfObject, int>((PdfObject value) => ((PdfNumber)value).Z()).ToArray<int>();
			if (ranges.Length < this.componentCount * 2)
			{
				throw new InvalidDataException();
			}
			for (int row = 0; row < this.height; row++)
			{
				for (int column = 0; column < this.width; column++)
				{
					bool masked = true;
					for (int k = 0; k < this.componentCount; k++)
					{
						int sample = this.GetRawSample(column, row, k);
						if (sample < ranges[k * 2] || sample > ranges[k * 2 + 1])
						{
							masked = false;
							break;
						}
					}
					// Visible pixels become opaque colour. Hidden ones keep their zeroed bytes and
					// are transparent.
					if (!masked)
					{
						for (int k = 0; k < this.componentCount; k++)
						{
							components[k] = this.GetSample(column, row, k);
						}
						double red;
						double green;
						double blue;
						if (this.colorSpace.TryGetValues(components, out red, out green, out blue))
						{
							int offset = row * this.width * 4 + column * 4;
							keyedPixels[offset] = (byte)(red * 255.0);
							keyedPixels[offset + 1] = (byte)(green * 255.0);
							keyedPixels[offset + 2] = (byte)(blue * 255.0);
							keyedPixels[offset + 3] = byte.MaxValue;
						}
					}
				}
			}
			return new StreamInfo2(keyedPixels, this.width, this.height, true, false, null);
		}
		// For a mask image, a pixel is painted only where the mask's first decoded sample is
		// exactly 0. Both sources are always rescaled to the larger size.
		PaletteImage maskImage = new PaletteImage(mask);
		int maskWidth = mask.GetWidth();
		int maskHeight = mask.GetHeight();
		int targetWidth = Math.Max(this.width, maskWidth);
		int targetHeight = Math.Max(this.height, maskHeight);
		byte[] pixels = PaletteImage.AllocatePixels(targetWidth, targetHeight, 4);
		for (int row = 0; row < targetHeight; row++)
		{
			for (int column = 0; column < targetWidth; column++)
			{
				int maskX = (int)ColorTransform.Z((double)column, 0.0, (double)targetWidth, 0.0, (double)maskWidth);
				int maskY = (int)ColorTransform.Z((double)row, 0.0, (double)targetHeight, 0.0, (double)maskHeight);
				if (maskImage.GetSample(maskX, maskY, 0) == 0.0)
				{
					for (int k = 0; k < this.componentCount; k++)
					{
						components[k] = this.GetSample((int)ColorTransform.Z((double)column, 0.0, (double)targetWidth, 0.0, (double)this.width), (int)ColorTransform.Z((double)row, 0.0, (double)targetHeight, 0.0, (double)this.height), k);
					}
					double red;
					double green;
					double blue;
					if (this.colorSpace.TryGetValues(components, out red, out green, out blue))
					{
						int offset = row * targetWidth * 4 + column * 4;
						pixels[offset] = (byte)(red * 255.0);
						pixels[offset + 1] = (byte)(green * 255.0);
						pixels[offset + 2] = (byte)(blue * 255.0);
						pixels[offset + 3] = byte.MaxValue;
					}
				}
			}
		}
		return new StreamInfo2(pixels, targetWidth, targetHeight, true, false, null);
	}

	/// <summary>
	/// Paints a one-channel stencil. Decoded sample 0 becomes the given colour at full opacity, and
	/// any other value becomes transparent white. If u cannot give RGB, the colour stays black.
	/// </summary>
	private StreamInfo2 DecodeStencil(ColorEntry fillColor)
	{
		byte red = 0;
		byte green = 0;
		byte blue = 0;
		double redValue;
		double greenValue;
		double blueValue;
		if (fillColor.u(out redValue, out greenValue, out blueValue))
		{
			red = (byte)(redValue * 255.0);
			green = (byte)(greenValue * 255.0);
			blue = (byte)(blueValue * 255.0);
		}
		byte[] pixels = PaletteImage.AllocatePixels(this.width, this.height, 4);
		for (int row = 0; row < this.height; row++)
		{
			for (int column = 0; column < this.width; column++)
			{
				int offset = row * this.width * 4 + column * 4;
				if (this.GetSample(column, row, 0) == 0.0)
				{
					pixels[offset] = red;
					pixels[offset + 1] = green;
					pixels[offset + 2] = blue;
					pixels[offset + 3] = byte.MaxValue;
				}
				else
				{
					pixels[offset] = byte.MaxValue;
					pixels[offset + 1] = byte.MaxValue;
					pixels[offset + 2] = byte.MaxValue;
					pixels[offset + 3] = 0;
				}
			}
		}
		return new StreamInfo2(pixels, this.width, this.height, true, false, null);
	}

	/// <summary>
	/// Converts images with no mask. If the colour space, or a ColorLookup's base space, has the
	/// default family or CalGray, the output is one gray byte per pixel; otherwise it is opaque
	/// RGBA. The first stream filter, if any, is passed into the result.
	/// </summary>
	private StreamInfo2 DecodePlain()
	{
		FilterLevel? filter = NodeExtensions.ToKa(this.image).Z().jme().FirstOrDefault<ObjectItem>()?.HJFgZ();
		ColorLookup lookup = this.colorSpace as ColorLookup;
		NumericValue baseSpace = (lookup != null) ? lookup.GetContext() : this.colorSpace;
		if (baseSpace.GetFamily() == default(ColorFamily) || baseSpace.GetFamily() == ColorFamily.CalGray)
		{
			byte[] grayPixels = PaletteImage.AllocatePixels(this.width, this.height, 1);
			double[] grayComponents = new double[1];
			for (int row = 0; row < this.height; row++)
			{
				for (int column = 0; column < this.width; column++)
				{
					grayComponents[0] = this.GetSample(column, row, 0);
					double gray;
					double unusedGreen;
					double unusedBlue;
					if (this.colorSpace.TryGetValues(grayComponents, out gray, out unusedGreen, out unusedBlue))
					{
						// Only the first value from TryGetValues is used as the gray level.
						grayPixels[row * this.width + column] = (byte)(gray * 255.0);
					}
				}
			}
			return new StreamInfo2(grayPixels, this.width, this.height, false, true, filter);
		}
		byte[] pixels = PaletteImage.AllocatePixels(this.width, this.height, 4);
		double[] components = new double[this.componentCount];
		for (int row = 0; row < this.height; row++)
		{
			for (int column = 0; column < this.width; column++)
			{
				int offset = row * this.width * 4 + column * 4;
				for (int k = 0; k < this.componentCount; k++)
				{
					components[k] = this.GetSample(column, row, k);
				}
				double red;
				double green;
				double blue;
				if (this.colorSpace.TryGetValues(components, out red, out green, out blue))
				{
					pixels[offset] = (byte)(red * 255.0);
					pixels[offset + 1] = (byte)(green * 255.0);
					pixels[offset + 2] = (byte)(blue * 255.0);
					pixels[offset + 3] = byte.MaxValue;
				}
			}
		}
		return new StreamInfo2(pixels, this.width, this.height, false, false, filter);
	}

	/// <summary>
	/// Sizes are computed in long, so 30000 × 30000 × 4 = 3.6 billion bytes throws
	/// InvalidDataException instead of overflowing.
	/// </summary>
	private static byte[] AllocatePixels(int width, int height, int channels)
	{
		long length = (long)width * height * channels;
		if (length > int.MaxValue)
		{
			throw new InvalidDataException();
		}
		return new byte[(int)length];
	}

	/// <summary>
	/// Builds the decoder from the node's image data, then checks in order: alpha image, mask
	/// stream, the boolean dictionary flag (default false) for DecodeStencil, and finally plain.
	/// Only the first match applies.
	/// </summary>
	public static StreamInfo2 Decode(ShapeNode node)
	{
		Shape image = node.GetImageData();
		PaletteImage decoder = new PaletteImage(image);
		Shape mask;
		if ((mask = image.GetAlphaImage()) != null)
		{
			return decoder.DecodeWithSoftMask(mask);
		}
		if ((mask = image.GetImageStream()) != null)
		{
			return decoder.DecodeWithMask(mask);
		}
		if (DictionaryAccess.GetValueOrDefault<BooleanObject>(NodeExtensions.ToKa(image), PdfName.Nx, BooleanObject.ForFalse()).GetValue())
		{
			return decoder.DecodeStencil(node.ksf().jbe().hxe());
		}
		return decoder.DecodePlain();
	}

	private readonly Shape image;

	/// <summary>
	/// Raw stream bytes, padded to at least stride × height.
	/// </summary>
	private readonly byte[] data;

	/// <summary>
	/// Validated to 1..16, but only 1, 2, 4, 8 and 16 produce nonzero samples.
	/// </summary>
	private readonly int bitsPerComponent;

	private readonly int componentCount;

	/// <summary>
	/// Bytes per row, rounded up from the row's bit count.
	/// </summary>
	private readonly int stride;

	private readonly int width;

	private readonly int height;

	private readonly int maxValue;

	/// <summary>
	/// Min/max pairs, two entries per channel, indexed as component * 2.
	/// </summary>
	private readonly double[] decodeRange;

	private readonly NumericValue colorSpace;
}
