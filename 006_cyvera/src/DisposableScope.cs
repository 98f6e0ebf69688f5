internal sealed partial class DisposableScope : System.IDisposable
{
    /// <summary>
    /// Typefaces built from font files, keyed by the font object.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<FontFile2, SkiaSharp.SKTypeface> typefaces;

    /// <summary>
    /// Tiled pattern shaders, keyed by the pattern.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<RectangleAnnotation, SkiaSharp.SKShader> fillShaders;

    /// <summary>
    /// Shading shaders wrapped with the wrapper's matrix, keyed by the wrapper.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<StreamWrapper, SkiaSharp.SKShader> localMatrixShaders;

    /// <summary>
    /// Plain axial, radial or empty shaders, keyed by the shading object.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<ExtGStateKey, SkiaSharp.SKShader> shaders;

    private bool disposed;

    private readonly System.Collections.Generic.List<SkiaSharp.SKShader> filteredShaders = new System.Collections.Generic.List<SkiaSharp.SKShader>();

    public DisposableScope()
    {
        typefaces = new System.Collections.Generic.Dictionary<FontFile2, SkiaSharp.SKTypeface>();
        fillShaders = new System.Collections.Generic.Dictionary<RectangleAnnotation, SkiaSharp.SKShader>();
        localMatrixShaders = new System.Collections.Generic.Dictionary<StreamWrapper, SkiaSharp.SKShader>();
        shaders = new System.Collections.Generic.Dictionary<ExtGStateKey, SkiaSharp.SKShader>();
        pictureCache = new System.Collections.Generic.Dictionary<PdfDictionary, SkiaSharp.SKShader>();
    }

    /// <summary>
    /// Releases the native objects in the typeface dictionary and the four shader dictionaries,
    /// then clears them. The disposed flag makes a second call do nothing. Shaders made by
    /// WithColorFilter in GetPaintShader are kept in a list and released here as well.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (!disposed)
        {
            if (disposing)
            {
                foreach (SkiaSharp.SKTypeface typeface in typefaces.Values)
                {
                    ((SkiaSharp.SKNativeObject)typeface).Dispose();
                }

                typefaces.Clear();
                foreach (SkiaSharp.SKShader shader in fillShaders.Values)
                {
                    ((SkiaSharp.SKNativeObject)shader).Dispose();
                }

                fillShaders.Clear();
                foreach (SkiaSharp.SKShader shader in localMatrixShaders.Values)
                {
                    ((SkiaSharp.SKNativeObject)shader).Dispose();
                }

                localMatrixShaders.Clear();
                foreach (SkiaSharp.SKShader shader in shaders.Values)
                {
                    ((SkiaSharp.SKNativeObject)shader).Dispose();
                }

                shaders.Clear();
                foreach (SkiaSharp.SKShader shader in pictureCache.Values)
                {
                    ((SkiaSharp.SKNativeObject)shader).Dispose();
                }

                pictureCache.Clear();
                foreach (SkiaSharp.SKShader shader in filteredShaders)
                {
                    ((SkiaSharp.SKNativeObject)shader).Dispose();
                }

                filteredShaders.Clear();
            }

            disposed = true;
        }
    }

    void System.IDisposable.Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// A pattern colour gives a tiled pattern shader and a stream wrapper gives a shading shader.
    /// Any other colour gives null, which ApplyPaint takes as a request for a plain colour.
    /// </summary>
    public SkiaSharp.SKShader GetPaintShader(ColorEntry color, double alpha)
    {
        if (color.jum() is RectangleAnnotation pattern)
        {
            SkiaSharp.SKShader shader = GetFillShader(pattern);
            if (!pattern.IsLocked())
            {
                // With SrcIn, the colour filter keeps the pattern's alpha coverage but replaces
                // its colour with the entry's colour at the given alpha. Locked patterns keep
                // their own colours.
                using (SkiaSharp.SKColorFilter filter = SkiaSharp.SKColorFilter.CreateBlendMode(SkiaConversions.ToSkiaColorWithAlpha(color.Z(), color.juk(), alpha), SkiaSharp.SKBlendMode.SrcIn))
                {
                    shader = shader.WithColorFilter(filter);
                }

                filteredShaders.Add(shader);
            }

            return shader;
        }

        if (color.jum() is StreamWrapper wrapper)
        {
            SkiaSharp.SKShader shader = GetLocalMatrixShader(wrapper);
            // An alpha of exactly 1.0 keeps the shared cached shader. Any other alpha modulates it
            // with ColorDefaults.C at that alpha and gives a new shader.
            if (alpha != 1.0)
            {
                using (SkiaSharp.SKColorFilter filter = SkiaSharp.SKColorFilter.CreateBlendMode(SkiaConversions.ToSkiaColorAlpha(ColorDefaults.C, alpha), SkiaSharp.SKBlendMode.Modulate))
                {
                    shader = shader.WithColorFilter(filter);
                }

                filteredShaders.Add(shader);
            }

            return shader;
        }

        return null;
    }

    public void ApplyPaint(SkiaSharp.SKPaint paint, ColorEntry color, double alpha)
    {
        SkiaSharp.SKShader shader = GetPaintShader(color, alpha);
        if (shader != null)
        {
            paint.Shader = shader;
        }
        else
        {
            paint.Color = SkiaConversions.ToSkiaColorAlpha(color, alpha);
        }
    }

    public SkiaSharp.SKShader GetPictureShader(PdfDictionary dictionary)
    {
        if (pictureCache.TryGetValue(dictionary, out SkiaSharp.SKShader shader))
        {
            return shader;
        }

        // The GS entry is read and then discarded.
        _ = (PdfName)(object)DictionaryAccess.GetIndirectValue(dictionary, PdfName.GS, ObjectKind.Name);
        ShapeAnnotation annotation = ShapeAnnotation.Create((XmlBinaryContent)(object)DictionaryAccess.GetIndirectValue(dictionary, PdfName.Pn, ObjectKind.Stream));
        LayerElement layer = annotation.lfc((LayerElement)null);
        SkiaSharp.SKPictureRecorder recorder = new SkiaSharp.SKPictureRecorder();
        try
        {
            Box box = annotation.GetContext();
            // Minimum and maximum are taken on each axis, so the recording rectangle is valid
            // whatever order the box corners come in.
            double left = System.Math.Min(box.GetMinX(), box.GetMaxX());
            double right = System.Math.Max(box.GetMinX(), box.GetMaxX());
            double top = System.Math.Min(box.GetMinY(), box.GetMaxY());
            double bottom = System.Math.Max(box.GetMinY(), box.GetMaxY());
            TextMatcher matcher = new TextMatcher(recorder.BeginRecording(new SkiaSharp.SKRect((float)left, (float)top, (float)right, (float)bottom)), this);
            layer.rOFgZ((LayoutVisitor)matcher, Matrix.Z());
            SkiaSharp.SKPicture picture = recorder.EndRecording();
            // A null picture gives an empty shader. Otherwise the picture repeats on both axes
            // over the same bounds, placed by the annotation's matrix.
            shader = ((picture == null) ? SkiaSharp.SKShader.CreateEmpty() : SkiaSharp.SKShader.CreatePicture(picture, SkiaSharp.SKShaderTileMode.Repeat, SkiaSharp.SKShaderTileMode.Repeat, SkiaConversions.ToSkiaMatrix(annotation.ley()), new SkiaSharp.SKRect((float)left, (float)top, (float)right, (float)bottom)));
        }
        finally
        {
            ((System.IDisposable)recorder)?.Dispose();
        }

        // Only the bases seen in this clone pass enter the map.
        pictureCache[dictionary] = shader;
        return shader;
    }

    public SkiaSharp.SKShader GetFillShader(RectangleAnnotation pattern)
    {
        if (fillShaders.TryGetValue(pattern, out SkiaSharp.SKShader cached))
        {
            return cached;
        }

        SkiaSharp.SKShader shader;
        // A zero step would never move the tiling loops forward, so a zero width or height gives
        // an empty shader and skips recording.
        if (pattern.GetWidth() == 0.0 || pattern.GetHeight() == 0.0)
        {
            shader = SkiaSharp.SKShader.CreateEmpty();
        }
        else
        {
            SkiaSharp.SKCanvas canvas;
            SkiaSharp.SKPictureRecorder recorder = new SkiaSharp.SKPictureRecorder();
            try
            {
                Box box = pattern.GetBorder();
                double left = System.Math.Min(box.GetMinX(), box.GetMaxX());
                double right = System.Math.Max(box.GetMinX(), box.GetMaxX());
                double top = System.Math.Min(box.GetMinY(), box.GetMaxY());
                double bottom = System.Math.Max(box.GetMinY(), box.GetMaxY());
                canvas = recorder.BeginRecording(new SkiaSharp.SKRect((float)left, (float)top, (float)right, (float)bottom));
                canvas.Clear(SkiaSharp.SKColors.Transparent);
                TextMatcher matcher = new TextMatcher(canvas, this);
                // Steps use absolute values so the loops always move upward. For example, bounds 0
                // to 100 with a width of -25 give columns at 0, 25, 50 and 75.
                double stepX = System.Math.Abs(pattern.GetWidth());
                double stepY = System.Math.Abs(pattern.GetHeight());
                for (double y = top; y < bottom; y += stepY)
                {
                    for (double x = left; x < right; x += stepX)
                    {
                        // RestoreToCount(-1) pops every saved canvas state before each draw, so
                        // transforms left by one draw do not affect the next. Each cell draws the
                        // pattern content once, with offset (x,y).
                        canvas.RestoreToCount(-1);
                        pattern.GetContext().rOFgZ((LayoutVisitor)matcher, Matrix.hqh(x, y));
                    }
                }

                SkiaSharp.SKPicture picture = recorder.EndRecording();
                shader = ((picture == null) ? SkiaSharp.SKShader.CreateEmpty() : SkiaSharp.SKShader.CreatePicture(picture, SkiaSharp.SKShaderTileMode.Repeat, SkiaSharp.SKShaderTileMode.Repeat, SkiaConversions.ToSkiaMatrix(((PageMarginsBase)pattern).GetContext()), new SkiaSharp.SKRect((float)left, (float)top, (float)right, (float)bottom)));
            }
            finally
            {
                if (recorder != null)
                {
                    ((System.IDisposable)recorder).Dispose();
                }
            }
        }

        // Empty shaders are cached as well, so a degenerate pattern is handled only once.
        fillShaders[pattern] = shader;
        return shader;
    }

    public SkiaSharp.SKShader GetLocalMatrixShader(StreamWrapper wrapper)
    {
        if (localMatrixShaders.TryGetValue(wrapper, out SkiaSharp.SKShader shader))
        {
            return shader;
        }

        shader = GetShader(wrapper.GetContext());
        // The inner shading shader is also kept in the shaders dictionary. Both it and this
        // wrapped shader are therefore released on dispose.
        shader = SkiaSharp.SKShader.CreateLocalMatrix(shader, SkiaConversions.ToSkiaMatrix(((PageMarginsBase)wrapper).GetContext()));
        localMatrixShaders[wrapper] = shader;
        return shader;
    }

    public SkiaSharp.SKTypeface GetTypeface(FontFile2 font)
    {
        if (typefaces.TryGetValue(font, out SkiaSharp.SKTypeface typeface))
        {
            return typeface;
        }

        typeface = SkiaSharp.SKTypeface.FromStream(font.RebuildFontStream(), 0);
        // A stream SkiaSharp cannot read gives null, which is not cached, so later calls try
        // again.
        if (typeface == null)
        {
            return null;
        }

        typefaces[font] = typeface;
        return typeface;
    }

    private SkiaSharp.SKShader GetAxialShader(ValueTagSet shading)
    {
        // The gradient is sampled at 1000 evenly spaced inputs. For bounds [0,1] the step is 0.001
        // and the inputs run 0, 0.001, …, 0.999.
        int steps = 1000;
        NumericValue colorSpace = ((ExtGStateKey)shading).GetContext();
        double position = shading.GetBounds()[0];
        double step = (shading.GetBounds()[1] - position) / (double)steps;
        ColorTransform[] functions = shading.GetEntries();
        int first = 0;
        // Each cleared flag adds one extra colour slot at that end. The first flag also shifts the
        // samples up by one, so slot 0 stays free. With both flags clear there are 1002 slots:
        // samples fill 1 to 1000, and slots 0 and 1001 become transparent.
        int count = steps;
        if (!shading.GetFlags()[0])
        {
            first++;
            count++;
        }

        if (!shading.GetFlags()[1])
        {
            count++;
        }

        SkiaSharp.SKColor[] colors = new SkiaSharp.SKColor[count];
        for (int index = first; index < first + steps; index++)
        {
            double[] input = new double[1] { position };
            double[] output;
            // One function gives the whole colour vector. With several functions, each one gives
            // one component, taken from the first value it returns.
            if (functions.Length == 1)
            {
                output = functions[0].XKFgZ(input);
            }
            else
            {
                output = new double[functions.Length];
                for (int i = 0; i < functions.Length; i++)
                {
                    double[] single = functions[i].XKFgZ(input);
                    output[i] = single[0];
                }
            }

            colors[index] = SkiaConversions.ToSkiaColorWithAlpha(colorSpace, output, 1.0);
            position += step;
        }

        if (!shading.GetFlags()[0])
        {
            colors[0] = SkiaSharp.SKColors.Transparent;
        }

        if (!shading.GetFlags()[1])
        {
            colors[colors.Length - 1] = SkiaSharp.SKColors.Transparent;
        }

        // The shading's four values give the start and end points. Clamp repeats the edge colours
        // outside the segment.
        return SkiaSharp.SKShader.CreateLinearGradient(new SkiaSharp.SKPoint((float)shading.GetContext()[0], (float)shading.GetContext()[1]), new SkiaSharp.SKPoint((float)shading.GetContext()[2], (float)shading.GetContext()[3]), colors, SkiaSharp.SKShaderTileMode.Clamp);
    }

    /// <summary>
    /// Samples colours like GetAxialShader, using the default range and linked functions, with the
    /// same transparent slots for cleared flags.
    /// </summary>
    private SkiaSharp.SKShader GetRadialShader(ArrayPropertySet shading)
    {
        int steps = 1000;
        NumericValue colorSpace = ((ExtGStateKey)shading).GetContext();
        double position = shading.GetDefaultRange()[0];
        double step = (shading.GetDefaultRange()[1] - position) / (double)steps;
        ColorTransform[] functions = shading.GetLinks();
        int first = 0;
        int count = steps;
        if (!shading.GetFlags()[0])
        {
            first++;
            count++;
        }

        if (!shading.GetFlags()[1])
        {
            count++;
        }

        SkiaSharp.SKColor[] colors = new SkiaSharp.SKColor[count];
        for (int index = first; index < first + steps; index++)
        {
            double[] input = new double[1] { position };
            double[] output;
            if (functions.Length == 1)
            {
                output = functions[0].XKFgZ(input);
            }
            else
            {
                output = new double[functions.Length];
                for (int i = 0; i < functions.Length; i++)
                {
                    double[] single = functions[i].XKFgZ(input);
                    output[i] = single[0];
                }
            }

            colors[index] = SkiaConversions.ToSkiaColorWithAlpha(colorSpace, output, 1.0);
            position += step;
        }

        if (!shading.GetFlags()[0])
        {
            colors[0] = SkiaSharp.SKColors.Transparent;
        }

        if (!shading.GetFlags()[1])
        {
            colors[colors.Length - 1] = SkiaSharp.SKColors.Transparent;
        }

        // The six values are read as start centre x, y, start radius, end centre x, y and end
        // radius of a two-point conical gradient.
        return SkiaSharp.SKShader.CreateTwoPointConicalGradient(new SkiaSharp.SKPoint((float)shading.GetContext()[0], (float)shading.GetContext()[1]), (float)shading.GetContext()[2], new SkiaSharp.SKPoint((float)shading.GetContext()[3], (float)shading.GetContext()[4]), (float)shading.GetContext()[5], colors, SkiaSharp.SKShaderTileMode.Clamp);
    }

    public SkiaSharp.SKShader GetShader(ExtGStateKey shading)
    {
        if (shaders.TryGetValue(shading, out SkiaSharp.SKShader shader))
        {
            return shader;
        }

        if (shading is ValueTagSet axial)
        {
            shader = GetAxialShader(axial);
        }
        else if (shading is ArrayPropertySet radial)
        {
            shader = GetRadialShader(radial);
        }
        else
        {
            // Any shading that is neither axial nor radial gives an empty shader, which is still
            // cached under that shading.
            shader = SkiaSharp.SKShader.CreateEmpty();
        }

        shaders[shading] = shader;
        return shader;
    }
}
