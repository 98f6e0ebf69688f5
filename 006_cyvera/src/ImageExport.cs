/*
 * Renders selected PDF pages into Skia bitmaps and encodes them in the requested image format.
 * ExportImage chooses a pixel layout from the bit depth option and selects one page or a page
 * range. It then hands BitmapFactory either a finished bitmap or lazy render delegates. RenderPage
 * sizes the bitmap from the page bounds, zoom and rotation, or from explicit target dimensions. It
 * draws the page content and then each annotation's appearance through one TextMatcher, and may
 * stamp a line of text in the corner. Every render shares a DisposableScope that lives only for
 * one ExportImage call, so every delegate must run before that call returns.
 */
using System;
using System.IO;
using System.Linq;
using SkiaSharp;

static class ImageExport
{
    /// <summary>
    /// Returns a new bitmap that the caller owns and must dispose; the canvas is disposed here,
    /// and the bitmap too if rendering throws. ExportImage picks colorType and alphaType for each
    /// output format.
    /// </summary>
    static SKBitmap RenderPage(DestinationObject page, DisposableScope scope, SaveOptions2 options, SKColorType colorType, SKAlphaType alphaType, double resolutionInPixelsPerInchWidth, double resolutionInPixelsPerInchHeight)
    {
        var bounds = QuadBounds.FromRect(((ShapeElement2)page).GetBounds());

        var zoom = page.GetZoomFactor();

        // The sign is dropped after the modulo: -90 % 360 is -90, which becomes 90, and 450 gives
        // 90. Either quarter turn swaps the page's sides below.
        var rotation = Math.Abs(page.GetRotation() % 360);

        Dimensions rect;

        if ((rotation == 90) || (rotation == 270))
        {
            rect = new Dimensions(bounds.Height() * zoom, bounds.Width() * zoom);
        }
        else
        {
            rect = new Dimensions(bounds.Width() * zoom, bounds.Height() * zoom);
        }

        Dimensions newSize;

        // iuv() supplies the pixel width and iuy() the height, and NaN marks either as unset. With
        // both unset, each side comes from the page extent and the resolution for that axis via
        // ExtentUtil.Z.
        if (double.IsNaN(options.iuv()) && double.IsNaN(options.iuy()))
        {
            newSize = new Dimensions(ExtentUtil.Z(rect.Width(), resolutionInPixelsPerInchWidth), ExtentUtil.Z(rect.Height(), resolutionInPixelsPerInchHeight));
        }
        else if (double.IsNaN(options.iuv()))
        {
            // With only a height given, the width keeps the page's aspect ratio. A 612 by 792
            // extent with iuy() 1000 gets width 612*1000/792 ≈ 772.7.
            newSize = new Dimensions((options.iuy() * rect.Width()) / rect.Height(), options.iuy());
        }
        else if (double.IsNaN(options.iuy()))
        {
            // With only a width given, the height scales by the same ratio. Width 1224 on a 612 by
            // 792 extent gives height 1584.
            newSize = new Dimensions(options.iuv(), options.iuv() * rect.Height() / rect.Width());
        }
        else
        {
            // When both sides are given they are used as is, so a different aspect ratio stretches
            // the page through the matrix below.
            newSize = new Dimensions(options.iuv(), options.iuy());
        }

        // Caps each side at 22000 pixels and keeps the proportions. For 30000 by 15000 the factor
        // is min(0.733, 1.467) = 0.733, which gives 22000 by 11000.
        if ((newSize.Width() > 22000) || (newSize.Height() > 22000))
        {
            var scaleFactor = System.Math.Min(22000 / newSize.Width(), 22000 / newSize.Height());
            newSize = new Dimensions(newSize.Width() * scaleFactor, newSize.Height() * scaleFactor);
        }

        // The int casts truncate the double sizes, so a width of 772.7 becomes a 772-pixel bitmap.
        var bitmap = new SKBitmap((int)newSize.Width(), (int)newSize.Height(), colorType, alphaType);
        var skCanvas = new SKCanvas(bitmap);

        try
        {
            // The background is transparent only for unpremultiplied output with ius() set. Every
            // JPEG, BMP and GIF call passes Premul, so those always start from white.
            skCanvas.Clear(alphaType == SKAlphaType.Unpremul && options.ius() ? SKColors.Transparent : SKColors.White);

            // Maps page units to pixels. x scales by newSize/rect, and y scales negatively so the
            // page's upward y axis runs down the bitmap. The call with -rect.Height() offsets by
            // the page height so the flipped content lands inside the bitmap. The page's rotation
            // matrix is then combined in.
            var matrix = new Matrix(newSize.Width() / rect.Width(), 0, 0, -newSize.Height() / rect.Height(), 0, 0);
            matrix.Z(0, -rect.Height());
            matrix = Matrix.Z(page.GetRotationMatrix(), matrix);

            // One TextMatcher draws the page and every annotation onto the same canvas, which is
            // why its state is reset before each annotation.
            var drawingActions = new TextMatcher(skCanvas, scope);
            page.GetBuilder().rOFgZ(drawingActions, matrix);

            // The document supplies fallback resources for annotation appearances that carry none
            // of their own.
            var document = ((ChangeTracker)((ObjectBase)page).HqFgZ()).EnsureWritable();

            foreach (Element3 annotation in page.GetChildren())
            {
                // izg() yields the annotation's appearance, and annotations without one are
                // skipped.
                var shape = annotation.GetLayer().izg();

                if (shape != null)
                {
                    // Resources fall back from the appearance's own, to the document's, to
                    // ObjectStore.Shared.
                    var resources = shape.lez() ?? document.Fonts().itj(false) ?? ObjectStore.Shared;
                    var annotationState = LayerElement.Z(shape, new GraphicsStateValues(), true, resources);

                    var shapeMatrix = shape.ley();
                    // The appearance's bounding box is first transformed by its own matrix ley()
                    // and then fitted.
                    var bbox = shapeMatrix.Z(QuadBounds.FromRect(shape.GetContext()));
                    var annotationRect = annotation.GetPoints();

                    // Fits the transformed box onto the annotation rectangle: translate by the
                    // difference of the lower-left corners, then scale by the ratio of the sizes.
                    // A 0..100 by 0..50 box on a 200..300 by 400..425 rectangle gets offset (200,
                    // 400) and scale (1, 0.5).
                    var placementMatrix = Matrix.hqh(annotationRect.GetMinX() - bbox.MinX(), annotationRect.GetMinY() - bbox.MinY());
                    placementMatrix.Z(annotationRect.GetWidth() / (bbox.MaxX() - bbox.MinX()), annotationRect.GetHeight() / (bbox.MaxY() - bbox.MinY()), 0, 0);
                    var renderingMatrix = placementMatrix * shape.ley();

                    // Clears the state left by the page or the previous annotation so it cannot
                    // carry into this appearance.
                    drawingActions.ResetState();

                    annotationState.rOFgZ(drawingActions, renderingMatrix * matrix);
                }
            }

            // When Document2.Z() is nonzero, the canvas matrix is replaced by a plain scale
            // without the flip or rotation. Red 12-unit text from the resource table is then drawn
            // at (5, 14) page units from the bitmap's top-left.
            if ((int)Document2.Z() != 0)
            {
                skCanvas.SetMatrix(SKMatrix.CreateScale((float)(newSize.Width() / rect.Width()), (float)(newSize.Height() / rect.Height())));
                using (var paint = new SKPaint())
                {
                    paint.Color = SKColors.Red;
                    paint.IsAntialias = true;
                    paint.TextSize = 12;

                    var watermarkText = ResourceStringDecoder.GetString(508133218);

                    SKRect paintBounds = default(SKRect);
                    paint.MeasureText(watermarkText, ref paintBounds);

                    var point = new SKPoint(5, 14);
                    skCanvas.DrawText(watermarkText, point, paint);
                }
            }
        }
        catch
        {
            bitmap.Dispose();
            throw;
        }
        finally
        {
            (skCanvas as IDisposable)?.Dispose();
        }

        return bitmap;
    }

    /// <summary>
    /// Encodes one page for PNG, JPEG and BMP, or a sequence of pages for TIFF and GIF. options.Z()
    /// picks the format, and any other value throws NotSupportedException.
    /// </summary>
    public static void ExportImage(Document2 document, Stream outputStream, SaveOptions2 options)
    {
        // Deferred TIFF and GIF renders use this scope, which works only because BitmapFactory
        // consumes them before the block ends.
        using (var scope = new DisposableScope())
        {
            // Each axis defaults to 300 when its option is NaN. The axes are independent, so 300
            // by 150 is allowed.
            double resolutionInPixelsPerInchWidth = !double.IsNaN(options.iuz()) ? options.iuz() : 300;
            double resolutionInPixelsPerInchHeight = !double.IsNaN(options.iva()) ? options.iva() : 300;

            switch (options.Z())
            {
                case ImageFormat2.Png:
                    {
                        SKColorType colorType;
                        var alphaType = SKAlphaType.Premul;

                        // Bit depth chooses the Skia pixel layout and whether alpha is
                        // unpremultiplied. Rgb48, Rgba64 and Rgba128 all use RgbaF32 and differ
                        // only in alpha. Unlisted depths fall back to unpremultiplied Rgba8888.
                        switch (options.iuw())
                        {
                            case BitmapDepth.Rgb:
                                colorType = SKColorType.Bgra8888;
                                alphaType = SKAlphaType.Unpremul;
                                break;
                            case BitmapDepth.Gray:
                                colorType = SKColorType.Gray8;
                                break;
                            case BitmapDepth.Rgba:
                                colorType = SKColorType.Bgra8888;
                                break;
                            case BitmapDepth.Rgb48:
                                colorType = SKColorType.RgbaF32;
                                break;
                            case BitmapDepth.Rgba64:
                                colorType = SKColorType.RgbaF32;
                                break;
                            case BitmapDepth.Argb:
                                colorType = SKColorType.Rgba8888;
                                alphaType = SKAlphaType.Unpremul;
                                break;
                            case BitmapDepth.Rgb16:
                                colorType = SKColorType.Rgb565;
                                break;
                            case BitmapDepth.Rgba128:
                                colorType = SKColorType.RgbaF32;
                                alphaType = SKAlphaType.Unpremul;
                                break;
                            default:
                                colorType = SKColorType.Rgba8888;
                                alphaType = SKAlphaType.Unpremul;
                                break;
                        }

                        // A non-empty iuu() list selects its first entry; otherwise iut() indexes
                        // the page. A null list and an empty list are treated alike.
                        var page = options.iuu() != null && options.iuu().Length > 0
                            ? document.Info()[options.iuu()[0]]
                            : document.Info()[options.iut()];

                        using (var bitmap = RenderPage(
                            page,
                            scope,
                            options,
                            colorType,
                            alphaType,
                            resolutionInPixelsPerInchWidth,
                            resolutionInPixelsPerInchHeight))
                        {
                            // BitmapFactory.u gets 100, and the using block then disposes the
                            // bitmap.
                            BitmapFactory.u(bitmap, outputStream, 100);
                        }
                        break;
                    }
                case ImageFormat2.Jpeg:
                    {
                        SKColorType colorType;

                        // JPEG always renders premultiplied, so the page starts on white. Unlisted
                        // depths use Rgba8888.
                        switch (options.iuw())
                        {
                            case BitmapDepth.Rgb:
                                colorType = SKColorType.Bgra8888;
                                break;
                            case BitmapDepth.Gray:
                                colorType = SKColorType.Gray8;
                                break;
                            case BitmapDepth.Rgba:
                                colorType = SKColorType.Bgra8888;
                                break;
                            case BitmapDepth.Rgb16:
                                colorType = SKColorType.Rgb565;
                                break;
                            default:
                                colorType = SKColorType.Rgba8888;
                                break;
                        }

                        var page = options.iuu() != null && options.iuu().Length > 0
                            ? document.Info()[options.iuu()[0]]
                            : document.Info()[options.iut()];

                        using (var bitmap = RenderPage(
                            page,
                            scope,
                            options,
                            colorType,
                            SKAlphaType.Premul,
                            resolutionInPixelsPerInchWidth,
                            resolutionInPixelsPerInchHeight))
                        {
                            // options.C() is passed here where PNG gets the fixed 100.
                            BitmapFactory.Z(bitmap, outputStream, options.C());
                        }
                        break;
                    }
                case ImageFormat2.Tiff:
                    {
                        SKColorType colorType;
                        var alpha = SKAlphaType.Premul;

                        // Only Gray and Rgb24 are mapped. Every other TIFF depth becomes
                        // unpremultiplied Rgba8888, which has a transparent background when ius()
                        // is set.
                        switch (options.iuw())
                        {
                            case BitmapDepth.Gray:
                                colorType = SKColorType.Gray8;
                                break;
                            case BitmapDepth.Rgb24:
                                colorType = SKColorType.Rgb888x;
                                break;
                            default:
                                colorType = SKColorType.Rgba8888;
                                alpha = SKAlphaType.Unpremul;
                                break;
                        }

                        CompressionType compression;

                        // Compression values not listed here fall back to LZW.
                        switch (options.iux())
                        {
                            case Sb.CCITTFax3:
                                compression = CompressionType.CCITTFAX3;
                                break;
                            case Sb.CCITTFax4:
                                compression = CompressionType.CCITTFAX4;
                                break;
                            case Sb.CCITTRLE:
                                compression = CompressionType.CCITTRLE;
                                break;
                            case Sb.Deflate:
                                compression = CompressionType.DEFLATE;
                                break;
                            case Sb.None:
                                compression = CompressionType.NONE;
                                break;
                            default:
                                compression = CompressionType.LZW;
                                break;
                        }

                        if (options.iuu() != null && options.iuu().Length > 0)
                        {
                            // Each page becomes a delegate, so nothing renders until
                            // BitmapFactory.Z invokes it. Pages keep the order and any duplicates
                            // of iuu().
                            BitmapFactory.Z(
                                options.iuu()
                                    .Select(item => document.Info()[item])
                                    .Select(
                                        page => (Func<SKBitmap>)(() =>
                                            RenderPage(
                                                page,
                                                scope,
                                                options,
                                                colorType,
                                                alpha,
                                                resolutionInPixelsPerInchWidth,
                                                resolutionInPixelsPerInchHeight))),
                                outputStream,
                                compression,
                                colorType,
                                resolutionInPixelsPerInchWidth,
                                resolutionInPixelsPerInchHeight);
                        }
                        else
                        {
                            // Without a list, the range starts at iut() and holds at most u()
                            // pages. iut() 2 and u() 3 select positions 2, 3 and 4, or fewer if
                            // the document ends sooner.
                            BitmapFactory.Z(
                                document
                                    .Info()
                                    .Skip(options.iut())
                                    .Take(options.u())
                                    .Select(
                                        page => (Func<SKBitmap>)(() =>
                                            RenderPage(
                                                page,
                                                scope,
                                                options,
                                                colorType,
                                                alpha,
                                                resolutionInPixelsPerInchWidth,
                                                resolutionInPixelsPerInchHeight))),
                                outputStream,
                                compression,
                                colorType,
                                resolutionInPixelsPerInchWidth,
                                resolutionInPixelsPerInchHeight);
                        }
                        break;
                    }
                case ImageFormat2.Gif:
                    // GIF uses the same page selection as TIFF but a fixed premultiplied Bgra8888
                    // layout. options.y() and true go to the encoder.
                    if (options.iuu() != null && options.iuu().Length > 0)
                    {
                        BitmapFactory.Z(options.iuu().Select(item => document.Info()[item]).Select(page => (Func<SKBitmap>)(() => RenderPage(page, scope, options, SKColorType.Bgra8888, SKAlphaType.Premul, resolutionInPixelsPerInchWidth, resolutionInPixelsPerInchHeight))), outputStream, options.y(), true);
                    }
                    else
                    {
                        BitmapFactory.Z(document.Info().Skip(options.iut()).Take(options.u()).Select(page => (Func<SKBitmap>)(() => RenderPage(page, scope, options, SKColorType.Bgra8888, SKAlphaType.Premul, resolutionInPixelsPerInchWidth, resolutionInPixelsPerInchHeight))), outputStream, options.y(), true);
                    }
                    break;
                case ImageFormat2.Bmp:
                    {
                        // BMP uses Gray8 or Rgb888x only, so every other depth renders without
                        // alpha.
                        var format = options.iuw() == BitmapDepth.Gray
                            ? SKColorType.Gray8
                            : SKColorType.Rgb888x;

                        using (var bitmap = RenderPage(
                            options.iuu() != null && options.iuu().Length > 0
                                ? document.Info()[options.iuu()[0]]
                                : document.Info()[options.iut()],
                            scope,
                            options,
                            format,
                            SKAlphaType.Premul,
                            resolutionInPixelsPerInchWidth,
                            resolutionInPixelsPerInchHeight))
                        {
                            BitmapFactory.Z(bitmap, outputStream, null, null, null);
                        }
                        break;
                    }
                default:
                    // The exception message is formatted with the unsupported format value.
                    throw new NotSupportedException(string.Format(ResourceStringDecoder.GetString(508130817), options.Z()));
            }
        }
    }
}
