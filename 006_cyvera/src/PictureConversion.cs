/*
 * Extension methods that re-encode an Image2 through SkiaSharp. ConvertFormat decodes the source
 * into one SKBitmap, using the yv/tv reader for TIFF and SKBitmap.Decode for other formats, then
 * encodes it with the e8 helpers for the requested format. SVG sources are rasterized by Svg.Skia
 * instead. Normalize runs any TIFF through ConvertFormat first and re-encodes the result. Most
 * decoding failures return the image that was passed in.
 */
using PrivovanSoft.Document.Drawing;
using SkiaSharp;
using Svg.Skia;
using System;
using System.IO;

internal static class PictureConversion
{
    public static Image2 ConvertFormat(this Image2 image, PictureFormat format, int quality)
    {
        // The bitmap sits in a holder so the GIF case can hand out a delegate to it, while the
        // finally block still disposes it on every exit from the try block.
        PictureConversion.BitmapHolder holder = new PictureConversion.BitmapHolder();
        // Unknown formats and requests for the current format return the same instance without
        // decoding.
        if (image.Z() == PictureFormat.Unknown || image.Z() == format)
        {
            return image;
        }
        if (image.Z() == PictureFormat.Svg)
        {
            // SVG is always rasterized to PNG at quality 100 and scale 1, whatever format and
            // quality were requested.
            using (MemoryStream svgSource = image.hmt())
            using (SKSvg svg = SKSvg.CreateFromStream(svgSource))
            {
                MemoryStream svgStream = new MemoryStream();
                svg.Save(svgStream, SKColors.Empty, SKEncodedImageFormat.Png, 100, 1f, 1f);
                // The stream is rewound to position 0 before it is passed to Image2.Z.
                svgStream.Seek(0L, SeekOrigin.Begin);
                return Image2.Z(svgStream);
            }
        }
        holder.Bitmap = null;
        try
        {
            using (MemoryStream memoryStream = image.hmt())
            {
                int[] numArray;
                if (image.Z() == PictureFormat.Tiff)
                {
                    using (yv tiff = yv.Z(ResourceStringDecoder.GetString(508089631), ResourceStringDecoder.GetString(508039493), memoryStream, new Mv()))
                    {
                        // Each failing TIFF step returns the original image: opening, creating the
                        // reader, or reading the raster. No bitmap exists yet, so the finally
                        // block has nothing to dispose.
                        if (tiff == null)
                        {
                            return image;
                        }
                        tv tiffReader = tv.Z(tiff, false, out _);
                        if (tiffReader == null)
                        {
                            return image;
                        }
                        tiffReader.Z(zD.TOPLEFT);
                        // The buffer holds one int per pixel, u() rows of kxy() columns, indexed
                        // row-major as i * kxy() + j. For example, with 3 columns, pixel (1,2) is
                        // element 5.
                        numArray = new int[tiffReader.u() * tiffReader.kxy()];
                        if (!tiffReader.Z(numArray, 0, tiffReader.kxy(), tiffReader.u()))
                        {
                            return image;
                        }
                        using (MemoryStream pixelStream = new MemoryStream())
                        {
                            for (int i = 0; i < tiffReader.u(); i++)
                            {
                                for (int j = 0; j < tiffReader.kxy(); j++)
                                {
                                    int num = numArray[(i * tiffReader.kxy()) + j];
                                    // Each packed pixel becomes four bytes written in the order
                                    // lig, lim, lio, lis, the layout handed to e8.Z as Rgba8888
                                    // unpremultiplied. A 2×3 image gives 6 ints and 24 bytes.
                                    pixelStream.WriteByte((byte)yv.lig(num));
                                    pixelStream.WriteByte((byte)yv.lim(num));
                                    pixelStream.WriteByte((byte)yv.lio(num));
                                    pixelStream.WriteByte((byte)yv.lis(num));
                                }
                            }
                            holder.Bitmap = e8.Z(pixelStream.ToArray(), tiffReader.kxy(), tiffReader.u(), SKColorType.Rgba8888, SKAlphaType.Unpremul);
                        }
                    }
                }
                else
                {
                    // SkiaSharp's decoder returns null when it cannot decode the data.
                    holder.Bitmap = SKBitmap.Decode(memoryStream);
                    if (holder.Bitmap == null)
                    {
                        return image;
                    }
                }
                using (MemoryStream outputStream = new MemoryStream())
                {
                    // Png and Jpeg pass quality through. Gif ignores quality and passes a
                    // one-element array of bitmap callbacks. Bmp passes values from image.u() when
                    // present, otherwise nulls. A target format with no case reaches Image2.Z with
                    // outputStream still empty.
                    switch (format)
                    {
                        case PictureFormat.Png:
                            e8.u(holder.Bitmap, outputStream, quality);
                            break;
                        case PictureFormat.Jpeg:
                            e8.Z(holder.Bitmap, outputStream, quality);
                            break;
                        case PictureFormat.Gif:
                            e8.Z(new Func<SKBitmap>[] { new Func<SKBitmap>(holder.GetBitmap) }, outputStream, 33, true);
                            break;
                        case PictureFormat.Bmp:
                            {
                                double? horizontal = null;
                                double? vertical = null;
                                ColorRange? range = image.u();
                                if (range.HasValue)
                                {
                                    ColorRange valueOrDefault = image.u().Value;
                                    horizontal = new double?(valueOrDefault.u());
                                    valueOrDefault = image.u().Value;
                                    vertical = new double?(valueOrDefault.Z());
                                }
                                e8.Z(holder.Bitmap, outputStream, null, horizontal, vertical);
                                break;
                            }
                    }
                    return Image2.Z(outputStream);
                }
            }
        }
        finally
        {
            // This runs after Image2.Z has consumed the output, so the bitmap is released only
            // once encoding is done.
            holder.Bitmap?.Dispose();
        }
    }

    public static Image2 Normalize(this Image2 image)
    {
        // Unknown formats are returned as they are.
        if (image.Z() == PictureFormat.Unknown)
        {
            return image;
        }
        // TIFF is converted to PNG first because SKBitmap.Decode below is the only decoder used in
        // this method.
        if (image.Z() == PictureFormat.Tiff)
        {
            image = image.ConvertFormat(PictureFormat.Png, 100);
        }
        using (MemoryStream memoryStream = image.hmt())
        {
            using (SKBitmap sKBitmap = SKBitmap.Decode(memoryStream))
            {
                if (sKBitmap == null)
                {
                    // On a decode failure, the image returned may be the TIFF-converted one, not
                    // the caller's original.
                    return image;
                }
                using (SKBitmap grayBitmap = sKBitmap.Copy(SKColorType.Gray8))
                {
                    using (MemoryStream outputStream = new MemoryStream())
                    {
                        // The decoded bitmap is re-encoded with the same e8.u call and quality 100
                        // that ConvertFormat uses for PNG.
                        e8.u(sKBitmap, outputStream, 100);
                        return Image2.Z(outputStream);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mutable box for the bitmap, shared by ConvertFormat's body, the GIF callback GetBitmap and
    /// the finally block.
    /// </summary>
    private sealed class BitmapHolder
    {
        public SKBitmap Bitmap;

        public BitmapHolder()
        {
        }

        internal SKBitmap GetBitmap()
        {
            return this.Bitmap;
        }
    }
}
