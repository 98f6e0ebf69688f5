/*
 * Extension methods that append vector paths to a LayoutNode2's children to draw filled rectangles
 * and dots, rectangular and circular borders, and a clipped, vertically centered text label. Each
 * shape is a new path added with AddPath(null) and styled through its format's Fill, Stroke or
 * Clip settings. The two border methods share one color scheme. Beveled borders pair a fixed
 * highlight with a darkened background, inset borders use fixed values, and pressed swaps the two.
 * Other styles draw a single solid or dashed outline inset by half the stroke width.
 */
using System;
using System.Text;

internal static class DrawingExtensions
{
    // Methods
    public static void FillRectangle(this LayoutNode2 node, QuadBounds bounds, ColorEntry? color)
    {
        // A null color draws nothing, and no default fill is applied.
        if (!color.HasValue)
        {
            return;
        }

        ClipRegion path = node.GetChildren().AddPath(null);
        path.AddRectangle(bounds.MinX(), bounds.MinY(), bounds.Width(), bounds.Height());
        path.GetFormat().Fill().SetColor(color.Value);
        path.GetFormat().Fill().SetEnabled(true);
    }

    public static void FillDot(this LayoutNode2 node, double centerX, double centerY, double radius, ColorEntry? color)
    {
        // The radius is passed as both ellipse radii, so the dot is a circle. A zero or negative
        // radius adds no path.
        if (!color.HasValue || radius <= 0.0)
        {
            return;
        }

        ClipRegion path = node.GetChildren().AddPath(null);
        path.AddEllipse(centerX, centerY, radius, radius);
        path.GetFormat().Fill().SetColor(color.Value);
        path.GetFormat().Fill().SetEnabled(true);
    }

    public static void DrawBracket(this LayoutNode2 node, QuadBounds bounds, Behavior style, ProjectionInfo dash, ColorEntry? color, double width, bool pressed, ColorEntry? background)
    {
        // Zero width or the None style draws nothing. For the other styles a missing color still
        // lets the bevel bands below be drawn, but it suppresses every outline.
        if (width == 0.0 || style == Behavior.None)
        {
            return;
        }

        if (style == Behavior.Beveled || style == Behavior.Inset)
        {
            ColorEntry topLeft;
            ColorEntry bottomRight;

            if (style == Behavior.Beveled)
            {
                ColorEntry light = ColorDefaults.Highlight;
                ColorEntry dark;
                double hue;
                double saturation;
                double brightness;
                // The shadow color is the background, or ColorDefaults.Default, at three quarters
                // of its brightness: brightness 0.8 becomes 0.6. If the color yields no HSB
                // values, it is used unchanged.
                if (background.GetValueOrDefault(ColorDefaults.Default).TryGetHsb(out hue, out saturation, out brightness))
                {
                    dark = ColorEntry.FromHsb(hue, saturation, brightness * 3 / 4);
                }
                else
                {
                    dark = background.GetValueOrDefault(ColorDefaults.Default);
                }

                if (pressed)
                {
                    topLeft = dark;
                    bottomRight = light;
                }
                else
                {
                    topLeft = light;
                    bottomRight = dark;
                }
            }
            else
            {
                // Inset uses fixed single-value colors: 0.5 and 0.75 normally, and 0 and 1 when
                // pressed.
                topLeft = new ColorEntry(NumericValue.GetContext(), (pressed ? 0 : 0.5));
                bottomRight = new ColorEntry(NumericValue.GetContext(), (pressed ? 1 : 0.75));
            }

            // Both bands lie in the ring between inset w and inset 2w, which leaves the outer ring
            // of width w for the outline. With bounds 0..100 by 0..40 and w = 2, the upper band
            // covers x 2..4 along the min-X edge and y 36..38 along the max-Y edge. The lower band
            // covers y 2..4 along the min-Y edge and x 96..98 along the max-X edge, and the two
            // bands meet on diagonals at the corners.
            double doubleWidth = width * 2;
            ClipRegion upper = node.GetChildren().AddPath(null);
            upper.MoveTo(bounds.MinX() + width, bounds.MinY() + width).LineTo(bounds.MinX() + doubleWidth, bounds.MinY() + doubleWidth).LineTo(bounds.MinX() + doubleWidth, bounds.MaxY() - doubleWidth).LineTo(bounds.MaxX() - doubleWidth, bounds.MaxY() - doubleWidth).LineTo(bounds.MaxX() - width, bounds.MaxY() - width).LineTo(bounds.MinX() + width, bounds.MaxY() - width).Close();
            upper.GetFormat().Fill().SetEnabled(true);
            upper.GetFormat().Fill().SetColor(topLeft);
            ClipRegion lower = node.GetChildren().AddPath(null);
            lower.MoveTo(bounds.MinX() + width, bounds.MinY() + width).LineTo(bounds.MaxX() - width, bounds.MinY() + width).LineTo(bounds.MaxX() - width, bounds.MaxY() - width).LineTo(bounds.MaxX() - doubleWidth, bounds.MaxY() - doubleWidth).LineTo(bounds.MaxX() - doubleWidth, bounds.MinY() + doubleWidth).LineTo(bounds.MinX() + doubleWidth, bounds.MinY() + doubleWidth).Close();
            lower.GetFormat().Fill().SetEnabled(true);
            lower.GetFormat().Fill().SetColor(bottomRight);
            if (color.HasValue)
            {
                // The outline rectangle is inset by half the width so that a stroke of width w
                // stays within bounds: with w = 2, a 0..100 edge gets a path at 1..99 whose stroke
                // spans 0..100.
                ClipRegion border = node.GetChildren().AddPath(null);
                border.AddRectangle(bounds.MinX() + width / 2, bounds.MinY() + width / 2, bounds.Width() - width, bounds.Height() - width);
                border.GetFormat().Stroke().SetWidth(width);
                border.GetFormat().Stroke().SetColor(color.Value);
                border.GetFormat().Stroke().SetEnabled(true);
            }
        }
        else if (style == Behavior.Underline)
        {
            // Underline draws one horizontal stroke along the min-Y edge, raised by half the width
            // so it stays inside bounds. The dash argument is not used here.
            if (color.HasValue)
            {
                ClipRegion line = node.GetChildren().AddPath(null);
                double lineY = bounds.MinY() + width / 2;
                line.MoveTo(bounds.MinX(), lineY);
                line.LineTo(bounds.MaxX(), lineY);
                line.GetFormat().Stroke().SetWidth(width);
                line.GetFormat().Stroke().SetColor(color.Value);
                line.GetFormat().Stroke().SetEnabled(true);
            }
        }
        else if (color.HasValue)
        {
            // The remaining styles draw the inset outline. Only Dashed uses the supplied dash
            // pattern; every other style is solid.
            ClipRegion border = node.GetChildren().AddPath(null);
            border.AddRectangle(bounds.MinX() + width / 2, bounds.MinY() + width / 2, bounds.Width() - width, bounds.Height() - width);
            border.GetFormat().Stroke().SetDashPattern(style == Behavior.Dashed ? dash : DashStyles.Solid);
            border.GetFormat().Stroke().SetWidth(width);
            border.GetFormat().Stroke().SetColor(color.Value);
            border.GetFormat().Stroke().SetEnabled(true);
        }
    }

    public static void DrawArrowHead(this LayoutNode2 node, double centerX, double centerY, double radius, Behavior style, ProjectionInfo dash, ColorEntry? color, double width, bool pressed, ColorEntry? background)
    {
        // The early exits match DrawBracket's, with an added exit for a non-positive radius.
        if (width == 0.0 || radius <= 0.0 || style == Behavior.None)
        {
            return;
        }

        if (style == Behavior.Beveled || style == Behavior.Inset)
        {
            ColorEntry topLeft;
            ColorEntry bottomRight;
            double arcRadius;

            if (style == Behavior.Beveled)
            {
                ColorEntry light = ColorDefaults.Highlight;
                ColorEntry dark;
                double hue;
                double saturation;
                double brightness;
                if (background.GetValueOrDefault(ColorDefaults.Default).TryGetHsb(out hue, out saturation, out brightness))
                {
                    dark = ColorEntry.FromHsb(hue, saturation, brightness * 3 / 4);
                }
                else
                {
                    dark = background.GetValueOrDefault(ColorDefaults.Default);
                }

                if (pressed)
                {
                    topLeft = dark;
                    bottomRight = light;
                }
                else
                {
                    topLeft = light;
                    bottomRight = dark;
                }
            }
            else
            {
                topLeft = new ColorEntry(NumericValue.GetContext(), (pressed ? 0 : 0.5));
                bottomRight = new ColorEntry(NumericValue.GetContext(), (pressed ? 1 : 0.75));
            }

            // The bevel arcs sit at radius - 1.5w, the middle of the ring just inside the outline
            // ring. With radius 10 and w = 2, the arcs are stroked at radius 7 and cover 6..8,
            // while the outline at radius 9 covers 8..10.
            arcRadius = radius - width * 3 / 2;
            // The endpoints lie at angles 5π/4 and π/4 radians, opposite each other on the arc
            // circle, so each arc between them is a half circle. The two ArcTo calls differ only
            // in their first boolean and are stroked in the two bevel colors.
            double startX = arcRadius * Math.Cos(3.9269908169872414) + centerX;
            double startY = arcRadius * Math.Sin(3.9269908169872414) + centerY;
            double endX = arcRadius * Math.Cos(0.7853981633974483) + centerX;
            double endY = arcRadius * Math.Sin(0.7853981633974483) + centerY;
            ClipRegion upper = node.GetChildren().AddPath(null);
            upper.MoveTo(startX, startY);
            upper.ArcTo(arcRadius, arcRadius, endX, endY, true, false, 0);
            upper.GetFormat().Stroke().SetColor(topLeft);
            upper.GetFormat().Stroke().SetWidth(width);
            upper.GetFormat().Stroke().SetEnabled(true);
            ClipRegion lower = node.GetChildren().AddPath(null);
            lower.MoveTo(startX, startY);
            lower.ArcTo(arcRadius, arcRadius, endX, endY, false, false, 0);
            lower.GetFormat().Stroke().SetColor(bottomRight);
            lower.GetFormat().Stroke().SetWidth(width);
            lower.GetFormat().Stroke().SetEnabled(true);
            if (color.HasValue)
            {
                // arcRadius is reused for the outline circle, which is centered half a width
                // inside the outer radius.
                arcRadius = radius - width / 2;
                ClipRegion border = node.GetChildren().AddPath(null);
                border.AddEllipse(centerX, centerY, arcRadius, arcRadius);
                border.GetFormat().Stroke().SetColor(color.Value);
                border.GetFormat().Stroke().SetWidth(width);
                border.GetFormat().Stroke().SetEnabled(true);
            }
        }
        else if (color.HasValue)
        {
            // Non-bevel styles draw only this circle. There is no separate underline case here, so
            // Underline also gets a full circle.
            double borderRadius = radius - width / 2;
            ClipRegion border = node.GetChildren().AddPath(null);
            border.AddEllipse(centerX, centerY, borderRadius, borderRadius);
            border.GetFormat().Stroke().SetColor(color.Value);
            border.GetFormat().Stroke().SetDashPattern(style == Behavior.Dashed ? dash : DashStyles.Solid);
            border.GetFormat().Stroke().SetWidth(width);
            border.GetFormat().Stroke().SetEnabled(true);
        }
    }

    public static void DrawLabel(this LayoutNode2 node, QuadBounds bounds, string text, StrokeStyle font, ColorEntry color, OrientationKind direction, double size, bool wrap)
    {
        // This begin marker is paired with the end marker added last, and the group sits between
        // them.
        node.GetChildren().AddBeginMarker(new ElementName(ResourceStringDecoder.GetString(508155664)), null);
        LayoutNode2 group = node.GetChildren().AddGroup(null);
        // The bounds rectangle is added to the group with its clip setting enabled, ahead of the
        // text it bounds.
        ClipRegion clip = group.GetChildren().AddPath(null);
        clip.AddRectangle(bounds.MinX(), bounds.MinY(), bounds.Width(), bounds.Height());
        clip.GetFormat().Clip().SetEnabled(true);

        using (TextShaper shaper = new TextShaper())
        {
            shaper.SetFontSpec(font);
            shaper.SetLineBreaker(color);
            shaper.SetDirection(direction);
            shaper.SetSpacing(size);
            shaper.SetDefaultSize(wrap ? bounds.Width() : 0);
            shaper.AppendText(text);
            // The text starts at minX and is centered vertically by its total advance: with a
            // bounds height of 20 and an advance of 12, the origin is minY + 4. The shaper is
            // disposed only after RenderPath has used it.
            group.RenderPath(shaper, new Mode(bounds.MinX(), bounds.MinY() + (bounds.Height() - shaper.GetTotalAdvance()) / 2));
        }
        node.GetChildren().AddEndMarker(null);
    }
}
