/*
 * Wraps a vector image as a document content element that can be owned. An owned image has its
 * data made read-only and passed through ValidateContent, which rejects BMP- or JPEG-filtered data
 * and dictionaries whose UaFgZ is true. WriteToStream decodes the image with PaletteImage.Decode,
 * turns it into a Skia bitmap, and encodes it as PNG, JPEG, BMP, TIFF or GIF according to the
 * options. SaveToFile writes to a file, and Save picks the format from the file extension. Clone
 * copies the element's values onto a new node, then sets the image before the ownership, so the
 * validation runs on the copy.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

internal sealed class ShapeNode : ContentElement
{
    private Shape imageData;
    private bool owned;

    internal ShapeNode(Document2 document, bool owned, Shape imageData = null)
        : base(document, null)
    {
        this.owned = owned;
        this.imageData = imageData;

        // The constructor only marks owned data read-only; it does not run ValidateContent as
        // SetOwned does.
        if (this.imageData != null & owned)
        {
            ((ChangeTracker)((ObjectBase)this.imageData).HqFgZ()).SetReadOnly(true);
        }
    }

    [SpecialName]
    public override ElementKind GetRenderKind()
    {
        return ElementKind.SvgImage;
    }

    [SpecialName]
    public override QuadBounds GetNormalizedBounds()
    {
        // The normalized bounds are the unit square mapped through ksg().
        return ksg().Z(QuadBounds.FromCoordinates(0, 0, 1, 1));
    }

    public Shape GetImageData()
    {
        return imageData;
    }

    /// <exception cref="ArgumentNullException">Argument is null.</exception>
    public void SetImageData(Shape value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508157353));
        }

        // The value's data is scoped to this element and wrapped in a new Shape, so the Shape that
        // was passed in is not kept.
        XmlBinaryContent content = (XmlBinaryContent)(object)ScopeExtensions.ApplyScope((ChangeTracker)((PdfDictionary)(object)((ObjectBase)value).HqFgZ()).Z(), ((Element2)this).Z());

        if (IsOwned())
        {
            // ValidateContent throws before imageData is replaced, so a rejected value leaves the
            // previous image in place.
            ValidateContent(content.Owner());
            ((ChangeTracker)((ChangeTracker)content).GetData()).SetReadOnly(true);
        }

        GetRenderKind();

        imageData = Shape.Create(content);
    }

    public bool IsOwned()
    {
        return owned;
    }

    public void SetOwned(bool value)
    {
        // Ownership is checked only when it is turned on; a failed validation leaves owned
        // unchanged, and turning ownership off does not undo the read-only flag.
        if (imageData != null & value)
        {
            PdfDictionary dictionary = NodeExtensions.ToKa(imageData);
            ValidateContent(dictionary);
            ((ChangeTracker)((ObjectBase)imageData).HqFgZ()).SetReadOnly(true);
        }

        GetRenderKind();

        owned = value;
    }

    private static void ValidateContent(PdfDictionary dictionary)
    {
        // Any filter of level BMP or Jpeg makes the content unacceptable for an owned image.
        if (dictionary.Z().Filters().Any(f => f.HJFgZ() == FilterLevel.BMP || f.HJFgZ() == FilterLevel.Jpeg))
        {
            throw new ArgumentException(ResourceStringDecoder.GetString(508157364));
        }

        if (((ObjectOwner)dictionary).UaFgZ())
        {
            throw new ArgumentException(ResourceStringDecoder.GetString(508156999));
        }
    }

    /// <summary>
    /// Saves the image to the specified stream in the specified format.
    /// </summary>
    /// <exception cref="NotSupportedException">Specified image format is not supported.</exception>
    public void WriteToStream(System.IO.Stream stream, SaveOptions2 options)
    {
        // The image is decoded once; each format branch then builds its own Skia bitmap from the
        // decoded result.
        StreamInfo2 decoded = PaletteImage.Decode(this);

        switch (options.Z())
        {
            case ImageFormat2.Png:
                using (SkiaSharp.SKBitmap bitmap = SkiaConversions.ToSkiaBitmap(decoded))
                {
                    BitmapFactory.u(bitmap, stream, 100);
                }
                break;

            case ImageFormat2.Jpeg:
                using (SkiaSharp.SKBitmap bitmap = SkiaConversions.ToSkiaBitmap(decoded))
                BitmapFactory.Z(bitmap, stream, 90);
                break;

            case ImageFormat2.Bmp:
                using (SkiaSharp.SKBitmap bitmap = SkiaConversions.ToSkiaBitmap(decoded))
                {
                    SkiaSharp.SKColorType colorType;
                    // Monochrome8bit maps to Gray8, RgbColor32bit to Rgba8888, and any other depth
                    // to Rgb888x; TIFF uses the same mapping.
                    switch (options.iuw())
                    {
                        case BitmapDepth.Monochrome8bit:
                            colorType = SkiaSharp.SKColorType.Gray8;
                            break;

                        case BitmapDepth.RgbColor32bit:
                            colorType = SkiaSharp.SKColorType.Rgba8888;
                            break;

                        default:
                            colorType = SkiaSharp.SKColorType.Rgb888x;
                            break;
                    }
                    BitmapFactory.Z(bitmap, stream, colorType, options.iuz(), options.iva());
                }
                break;

            case ImageFormat2.Tiff:
                // TIFF and GIF encoders take one bitmap factory per page or frame; here there is a
                // single page built from the decoded image.
                var tiffPages = new Func<SkiaSharp.SKBitmap>[]
                {
                    () => SkiaConversions.ToSkiaBitmap(decoded)
                };
                SkiaSharp.SKColorType tiffColorType;
                switch (options.iuw())
                {
                    case BitmapDepth.Monochrome8bit:
                        tiffColorType = SkiaSharp.SKColorType.Gray8;
                        break;

                    case BitmapDepth.RgbColor32bit:
                        tiffColorType = SkiaSharp.SKColorType.Rgba8888;
                        break;

                    default:
                        tiffColorType = SkiaSharp.SKColorType.Rgb888x;
                        break;
                }

                CompressionType compression;
                // Each CCITT option maps to its own scheme, LzwAndDeflate maps to DEFLATE, None to
                // no compression, and any other value to LZW.
                switch (options.iux())
                {
                    case Sb.Fax3:
                        compression = CompressionType.CCITTFAX3;
                        break;
                    case Sb.Fax4:
                        compression = CompressionType.CCITTFAX4;
                        break;
                    case Sb.HuffmanRunLength:
                        compression = CompressionType.CCITTRLE;
                        break;
                    case Sb.LzwAndDeflate:
                        compression = CompressionType.DEFLATE;
                        break;
                    case Sb.None:
                        compression = CompressionType.NONE;
                        break;
                    default:
                        compression = CompressionType.LZW;
                        break;
                }
                BitmapFactory.Z(tiffPages, stream, compression, tiffColorType, options.iuz(), options.iva());
                break;

            case ImageFormat2.Gif:
                var gifFrames = new Func<SkiaSharp.SKBitmap>[]
                {
                    () => SkiaConversions.ToSkiaBitmap(decoded)
                };
                BitmapFactory.Z(gifFrames, stream, options.y(), true);
                break;

            default:
                // Any format outside the five handled ones throws NotSupportedException, with that
                // format in the message.
                throw new NotSupportedException(string.Format(ResourceStringDecoder.GetString(508156936), options.Z()));
        }
    }

    /// <summary>
    /// 以指定的格式将图像保存到指定的文件中。
    /// </summary>
    public void SaveToFile(string path, SaveOptions2 options)
    {
        // FileMode.Create replaces an existing file, and the using block closes the stream even if
        // encoding throws.
        using (var stream = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
        {
            this.WriteToStream(stream, options);
        }
    }

    /// <summary>
    /// Saves the image to a file.
    /// </summary>
    public void Save(string path)
    {
        // The extension is lowercased before it is compared with resource strings: one group maps
        // to JPEG, one to BMP, one to TIFF, one to GIF, and anything else, including no extension, stays PNG.
        string extension = System.IO.Path.GetExtension(path).ToLower();

        var fileFormat = ImageFormat2.Png;
        if (extension == ResourceStringDecoder.GetString(508248841) ||
            extension == ResourceStringDecoder.GetString(508248893))
        {
            fileFormat = ImageFormat2.Jpeg;
        }
        else if (extension == ResourceStringDecoder.GetString(508256118))
        {
            fileFormat = ImageFormat2.Bmp;
        }
        else if (extension == ResourceStringDecoder.GetString(508262432) ||
                 extension == ResourceStringDecoder.GetString(508262468))
        {
            fileFormat = ImageFormat2.Tiff;
        }
        else if (extension == ResourceStringDecoder.GetString(508249172))
        {
            fileFormat = ImageFormat2.Gif;
        }

        // Only the format is set; all other save options keep their defaults.
        SaveOptions2 options = new SaveOptions2();
        options.Z(fileFormat);
        SaveToFile(path, options);
    }

    internal override void Accept(LayoutVisitor visitor, Matrix matrix)
    {
        // The element's ksg() transform is combined with the incoming matrix before the visitor is
        // called.
        matrix = Matrix.Z(ksg(), matrix);
        visitor.oiFgZ(this, matrix);
    }

    /// <summary>
    /// Returns a new instance of the asset.
    /// </summary>
    internal override Element2 Clone(Document2 document)
    {
        // The copy starts unowned with no image, so nothing is locked until SetImageData and
        // SetOwned run. The source must have image data, since SetImageData rejects null.
        ShapeNode newAsset = new ShapeNode(document, false, null);
        newAsset.Z(ksf());
        ((ContentElement)newAsset).Z(ksg());
        newAsset.SetImageData(GetImageData());
        newAsset.SetOwned(IsOwned());

        return newAsset;
    }
}
