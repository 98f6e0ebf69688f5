internal sealed partial class TextMatcher: LayoutVisitor
{
  /// <summary>
  /// Supplies typefaces for embedded font files, shaders for patterns and the color setup for
  /// paints.
  /// </summary>
  private readonly DisposableScope scope;
  private readonly SkiaSharp.SKCanvas canvas;
  /// <summary>
  /// Collects device-space glyph outlines from text drawn in clip mode. ApplyTextClip intersects it
  /// into the canvas clip at the next drawing or group step, then clears it.
  /// </summary>
  private SkiaSharp.SKPath textClipPath;
  public TextMatcher(SkiaSharp.SKCanvas canvas, DisposableScope scope)
  {
    this.canvas = canvas;
    this.scope = scope;
    // Starts from a clean save stack and an identity matrix, so the first Visit call sees a known
    // canvas state.
    ResetState();
  }

  /// <summary>
  /// Commits any pending text clip. The matrix is reset to identity first because the outlines were
  /// already moved into device space when they were added. Clipping under the current matrix would
  /// transform them a second time. Setting the path to null stops the same clip being applied
  /// twice.
  /// </summary>
  private void ApplyTextClip()
  {
    if (textClipPath != null)
    {
      canvas.SetMatrix(SkiaSharp.SKMatrix.Identity);
      canvas.ClipPath(textClipPath, SkiaSharp.SKClipOperation.Intersect);
      textClipPath.Dispose();
      textClipPath = null;
    }
  }

  /// <summary>
  /// Opens a group. The pending text clip is committed before Save, so it belongs to the enclosing
  /// state and outlives the matching Restore in the parameterless Visit.
  /// </summary>
  void LayoutVisitor.Visit(LayoutNode2 node)
  {
    ApplyTextClip();
    canvas.Save();
  }

  /// <summary>
  /// Closes a group opened by Visit(LayoutNode2). Each call must pair with exactly one such Save.
  /// </summary>
  void LayoutVisitor.Visit()
  {
    ApplyTextClip();
    canvas.Restore();
  }

  /// <summary>
  /// Draws one text-showing operand glyph by glyph and advances matrix after each glyph.
  /// PdfFontLoader fonts draw every glyph as nested page content. Other fonts draw through a Skia
  /// typeface and can also add to the text clip.
  /// </summary>
  void LayoutVisitor.Visit(GeometryShape shape, Matrix matrix)
  {
    // Text that neither strokes, fills nor clips returns at once.
    if (!shape.GetState().GetTextState().IsStroke() && !shape.GetState().GetTextState().IsFill() && !shape.GetState().GetTextState().IsClip())
    {
      return;
    }
    // Clip-mode text keeps adding to the pending path. So only text that is not in clip mode
    // commits that path first.
    if (!shape.GetState().GetTextState().IsClip())
    {
      ApplyTextClip();
    }
    FontFace fontFace = shape.GetState().GetTextState().GetFont(out var fontSize);
    if (fontFace == null)
    {
      return;
    }
    // typeface stays null for PdfFontLoader fonts. Other fonts get it from scope, and the shape is
    // skipped when scope has none.
    SkiaSharp.SKTypeface typeface = null;
    // PdfFontLoader glyphs cannot feed the text clip, so clip-only text with such a font is
    // dropped.
    if (fontFace is PdfFontLoader)
    {
      if (!shape.GetState().GetTextState().IsStroke() && !shape.GetState().GetTextState().IsFill())
      {
        return;
      }
    }
    else if ((typeface = scope.GetTypeface(fontFace.GetFontProgram().GetFontFile())) == null)
    {
      return;
    }

    // The operand is either one string or an array that mixes strings with numeric adjustments. A
    // single string is wrapped so both forms share one loop.
    PdfObject content = ObjectResolver.Resolve(shape.Figure());
    PdfString text = content as PdfString;
    System.Collections.Generic.IEnumerable<PdfObject> source;
    if (text == null)
    {
      source = (PdfArray)content;
    }
    else
    {
      source = new PdfObject[]
      {
        text
      };
    }
    // The char map is used only for fonts that are not PdfFontLoader and whose font program
    // differs from the default program. In that case the metrics are rewritten through MapGlyphs
    // against the embedded font file.
    RecordSet charMap = (!(fontFace is PdfFontLoader) && fontFace.GetFontProgram() != fontFace.GetDefaultFontProgram()) ? fontFace.GetFontProgram().GetFontFile().GetCharMap() : null;
    foreach (PdfObject item in source)
    {
      PdfString part = item as PdfString;
      if (part != null)
      {
        TextToken[] tokens = (charMap == null) ? fontFace.GetCharacterMetrics(part) : System.Linq.Enumerable.ToArray(MapGlyphs(fontFace.GetCharacterMetrics(part), charMap, fontFace.GetFontProgram().GetFontFile()));
        for (int i = 0; i < tokens.Length; i++)
        {
          TextToken token = tokens[i];
          // Word spacing is added only for tokens that report IsSpace. Every other token adds
          // zero.
          double wordSpacing = token.IsSpace() ? shape.GetState().GetTextState().GetWordSpacing() : 0d;
          Matrix glyphMatrix = matrix;
          if (fontFace is PdfFontLoader fontLoader)
          {
            GraphicsStateValues values = shape.GetState().GetOwner().GetGraphicsValues();
            // Only the last entry of GetAncestors(true) is checked. If it is a LayerElement its
            // resources are used, otherwise ObjectStore.Shared.
            LayerElement layer = System.Linq.Enumerable.LastOrDefault(((Element2)shape.GetState().GetOwner()).GetAncestors(true)) as LayerElement;
            LayerElement glyph = fontLoader.GetPageContent(tokens[i].GetKind(), values, layer != null ? layer.GetResources() : ObjectStore.Shared);
            if (glyph != null)
            {
              canvas.Save();
              // Glyph space is scaled by fontSize times the horizontal scale on x and by fontSize
              // on y. The font's own transform matrix is then multiplied in front.
              glyphMatrix.Prepend(fontSize * shape.GetState().GetTextState().GetHorizontalScale(), fontSize, 0d, 0d);
              glyphMatrix = fontLoader.GetTransformMatrix() * glyphMatrix;
              // Draws the glyph's content with this same visitor, between Save and Restore, so its
              // clips and matrix stay inside this glyph.
              glyph.Traverse(this, glyphMatrix);
              canvas.Restore();
            }
          }
          else
          {
            // SKFont already sizes the glyph, so the matrix only adds the horizontal scale times
            // the token factor and flips y with -1. Skia glyph outlines are y-down.
            glyphMatrix.Prepend(shape.GetState().GetTextState().GetHorizontalScale() * token.GetFactor(), -1d, 0d, 0d);
            SkiaSharp.SKMatrix skMatrix = SkiaConversions.ToSkiaMatrix(glyphMatrix);
            // A new SKFont is made for each glyph and disposed in the finally block.
            SkiaSharp.SKFont font = new SkiaSharp.SKFont(typeface, (float)fontSize);
            try
            {
              if (shape.GetState().GetTextState().IsClip())
              {
                // In clip mode the outline is transformed by the full glyph matrix into device
                // space and appended to the pending clip path.
                SkiaSharp.SKPath glyphPath = font.GetGlyphPath((ushort)token.GetKind());
                if (glyphPath != null)
                {
                  if (textClipPath == null)
                  {
                    textClipPath = new SkiaSharp.SKPath();
                  }
                  glyphPath.Transform(skMatrix);
                  textClipPath.AddPath(glyphPath);
                  glyphPath.Dispose();
                }
              }
              if (shape.GetState().GetTextState().IsStroke() || shape.GetState().GetTextState().IsFill())
              {
                using (SkiaSharp.SKPaint paint = new SkiaSharp.SKPaint(font))
                {
                  using (SkiaSharp.SKTextBlobBuilder blobBuilder = new SkiaSharp.SKTextBlobBuilder())
                  {
                    // The glyph is drawn at the origin, so all of its positioning comes from
                    // skMatrix set as the canvas matrix.
                    canvas.SetMatrix(skMatrix);
                    paint.IsAntialias = true;
                    blobBuilder.AddRun(new System.ReadOnlySpan<ushort>(new ushort[]
                    {
                      (ushort)token.GetKind()
                    }), font, default(SkiaSharp.SKPoint));
                    SkiaSharp.SKTextBlob textBlob = blobBuilder.Build();
                    // Fill is drawn before stroke, so the outline lies on top when both are set.
                    // The same blob is reused, with the paint restyled and recolored.
                    if (shape.GetState().GetTextState().IsFill())
                    {
                      paint.Style = SkiaSharp.SKPaintStyle.Fill;
                      scope.ApplyPaint(paint, shape.GetState().GetFillState().GetColor(), shape.GetState().GetFillState().GetAlpha());
                      canvas.DrawText(textBlob, 0f, 0f, paint);
                    }
                    if (shape.GetState().GetTextState().IsStroke())
                    {
                      paint.Style = SkiaSharp.SKPaintStyle.Stroke;
                      scope.ApplyPaint(paint, shape.GetState().GetStrokeState().GetColor(), shape.GetState().GetStrokeState().GetAlpha());
                      canvas.DrawText(textBlob, 0f, 0f, paint);
                    }
                    textBlob?.Dispose();
                  }
                }
              }
            }
            finally
            {
              font.Dispose();
            }
          }
          // The pen advances by (GetWeight() × fontSize × GetFactor() + char spacing + word
          // spacing) × horizontal scale. Example: 0.5 × 10 × 1 + 1 + 0 = 6, and scale 1 moves the
          // pen 6 units.
          matrix.Translate((token.GetWeight() * fontSize * token.GetFactor() + shape.GetState().GetTextState().GetCharSpacing() + wordSpacing) * shape.GetState().GetTextState().GetHorizontalScale(), 0d);
        }
        continue;
      }
      // A number in the array shifts the pen by -value/1000 × fontSize × horizontal scale.
      // Example: 250 at size 12 and scale 1 moves the pen -3 units. Items that are neither strings
      // nor LiteralParser are ignored.
      if (item is LiteralParser literal)
      {
        matrix.Translate(-literal.GetValue() / 1000d * fontSize * shape.GetState().GetTextState().GetHorizontalScale(), 0d);
      }
    }
  }

  /// <summary>
  /// Any exception while decoding the image, or an offset or length of zero, makes this method skip
  /// the image without drawing.
  /// </summary>
  void LayoutVisitor.Visit(ShapeNode image, Matrix matrix)
  {
    ApplyTextClip();
    StreamInfo2 info;
    try
    {
      info = PaletteImage.Decode(image);
      if (info.Offset() == 0 || info.Length() == 0)
      {
        return;
      }
    }
    catch
    {
      return;
    }

    using (SkiaSharp.SKBitmap bitmap = SkiaConversions.ToSkiaBitmap(info))
    {
      if (bitmap == null)
      {
        return;
      }
      using (SkiaSharp.SKPaint paint = new SkiaSharp.SKPaint())
      {
        paint.IsAntialias = true;
        // The image fills the unit square. Flipping y and drawing into the rect from (0,-1) to
        // (1,0) puts the bitmap's top row at y = 1 of image space.
        matrix.Prepend(1d, -1d, 0d, 0d);
        canvas.SetMatrix(SkiaConversions.ToSkiaMatrix(matrix));
        canvas.DrawBitmap(bitmap, SkiaSharp.SKRect.Create(0f, -1f, 1f, 1f), paint);
      }
    }
  }

  /// <summary>
  /// The path is clipped before it is painted, so this path's own fill and stroke are drawn inside
  /// that clip. FillType is set again for each use because clip and fill can use different rules.
  /// </summary>
  void LayoutVisitor.Visit(ClipRegion region, Matrix matrix)
  {
    ApplyTextClip();
    using (SkiaSharp.SKPath path = SkiaConversions.ToSkiaPath(region))
    {
      canvas.SetMatrix(SkiaConversions.ToSkiaMatrix(matrix));
      GraphicsState state = region.GetState();
      if (state.GetClipState().HasClip())
      {
        path.FillType = SkiaConversions.ToSkiaFillType(state.GetClipState().GetFillRule());
        canvas.ClipPath(path, SkiaSharp.SKClipOperation.Intersect);
      }
      if (state.GetFillState().HasFill())
      {
        using (SkiaSharp.SKPaint paint = new SkiaSharp.SKPaint())
        {
          paint.Style = SkiaSharp.SKPaintStyle.Fill;
          path.FillType = SkiaConversions.ToSkiaFillType(state.GetFillState().GetFillRule());
          scope.ApplyPaint(paint, state.GetFillState().GetColor(), state.GetFillState().GetAlpha());
          canvas.DrawPath(path, paint);
        }
      }
      if (state.GetStrokeState().HasStroke())
      {
        using (SkiaSharp.SKPaint paint = new SkiaSharp.SKPaint())
        {
          paint.IsAntialias = true;
          paint.Style = SkiaSharp.SKPaintStyle.Stroke;
          scope.ApplyPaint(paint, state.GetStrokeState().GetColor(), state.GetStrokeState().GetAlpha());
          // Width, cap, join, miter limit, dash pattern and stroke adjustment are all applied by
          // one helper.
          SkiaConversions.ApplyStrokeStyle(paint, state.GetStrokeState().GetWidth(), state.GetStrokeState().GetLineCap(), state.GetStrokeState().GetLineJoin(), state.GetStrokeState().GetMiterLimit(), state.GetStrokeState().GetDashPattern(), state.GetStrokeState().IsStrokeAdjusted());
          canvas.DrawPath(path, paint);
        }
      }
    }
  }

  /// <summary>
  /// Paints the whole current clip with the pattern's shader under the given matrix.
  /// </summary>
  void LayoutVisitor.Visit(ShadingNode shading, Matrix matrix)
  {
    ApplyTextClip();
    using (SkiaSharp.SKPaint paint = new SkiaSharp.SKPaint())
    {
      canvas.SetMatrix(SkiaConversions.ToSkiaMatrix(matrix));
      ExtGStateKey pattern = shading.GetPattern();
      SkiaSharp.SKShader shader = scope.GetShader(pattern);
      // When GetDecodeArray has a value, an opaque solid color made from it is composed under the
      // shader as a background.
      if (pattern.GetDecodeArray().HasValue)
      {
        shader = SkiaSharp.SKShader.CreateCompose(SkiaSharp.SKShader.CreateColor(SkiaConversions.ToSkiaColorAlpha(pattern.GetDecodeArray().Value, 1d)), shader);
      }
      double alpha = shading.GetState().GetFillState().GetAlpha();
      // Alpha below 1 is applied by modulating with white at that alpha. This scales only the
      // opacity of the shaded result.
      if (alpha != 1d)
      {
        shader = shader.WithColorFilter(SkiaSharp.SKColorFilter.CreateBlendMode(SkiaConversions.ToSkiaColorAlpha(ColorDefaults.White, alpha), SkiaSharp.SKBlendMode.Modulate));
      }
      paint.IsAntialias = pattern.HasMatte();
      paint.Shader = shader;
      // A rectangle from GetIccProfile limits the painted area. Save and Restore keep that extra
      // clip local to this shading.
      if (pattern.GetIccProfile() != null)
      {
        canvas.Save();
        using (SkiaSharp.SKPath path = SkiaConversions.ToSkiaRectPath(QuadBounds.FromRect(pattern.GetIccProfile())))
        {
          canvas.ClipPath(path, SkiaSharp.SKClipOperation.Intersect);
        }
        canvas.DrawPaint(paint);
        canvas.Restore();
        return;
      }
      canvas.DrawPaint(paint);
    }
  }

  /// <summary>
  /// Draws a referenced form. Its matrix is multiplied in front of the current one, drawing is
  /// clipped to its bounding box, and the layer is traversed inside Save and Restore. A missing
  /// layer draws nothing.
  /// </summary>
  void LayoutVisitor.Visit(LayerRef layerRef, Matrix matrix)
  {
    ApplyTextClip();
    LayerElement layer = layerRef.GetLayer();
    if (layer == null)
    {
      return;
    }
    canvas.Save();
    matrix = layerRef.GetForm().GetMatrix() * matrix;
    ClipToGeometry(QuadBounds.FromRect(layerRef.GetForm().GetBBox()), matrix);
    layer.Traverse(this, matrix);
    canvas.Restore();
  }

  /// <summary>
  /// Replaces the canvas matrix as a side effect. Later drawing code sets its own matrix before it
  /// draws.
  /// </summary>
  public void ClipToGeometry(QuadBounds bounds, Matrix matrix)
  {
    canvas.SetMatrix(SkiaConversions.ToSkiaMatrix(matrix));
    using (SkiaSharp.SKPath path = SkiaConversions.ToSkiaRectPath(bounds))
    {
      canvas.ClipPath(path, SkiaSharp.SKClipOperation.Intersect);
    }
  }

  /// <summary>
  /// A count below 1 restores to Skia's base state. The following Save then gives a level for Visit
  /// calls to work in. A pending text clip is dropped, not applied.
  /// </summary>
  public void ResetState()
  {
    canvas.RestoreToCount(-1);
    canvas.Save();
    canvas.SetMatrix(SkiaSharp.SKMatrix.Identity);
    textClipPath?.Dispose();
    textClipPath = null;
  }
}
