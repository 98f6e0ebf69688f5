/*
 * Detects SVG input by its root element and draws it by replaying path commands from an SKSvg
 * model. Render scales the matrix so the picture's cull rectangle fills the given bounds. It then
 * passes each DrawPath command and its paint to renderer.Z and skips every other command kind.
 */
using System;
using System.IO;
using System.Xml;
using Svg.Skia;

internal sealed class SvgRenderer {
    internal lQ renderer;

    internal SvgRenderer(lQ renderer) { this.renderer = renderer; }

    internal void Render(Stream stream, Bounds bounds, AffineMatrix2 matrix) {
        using (SKSvg svg = SKSvg.CreateFromStream(stream)) {
            // The scale factors are bounds size divided by cull size: bounds 200 wide over a cull
            // rectangle 100 wide gives an x factor of 2.
            matrix.u(bounds.U() / svg.Model.CullRect.Width, bounds.b() / svg.Model.CullRect.Height);
            foreach (ShimSkiaSharp.CanvasCommand command in svg.Model.Commands) {
                ShimSkiaSharp.DrawPathCanvasCommand drawPath = command as ShimSkiaSharp.DrawPathCanvasCommand;
                if (drawPath != null) renderer.Z(drawPath.Path, drawPath.Paint, matrix);
            }
        }
    }

    internal static bool IsSvgStream(Stream stream) {
        // The finally block rewinds the stream to position 0 even on failure, so the caller can
        // read it again; this needs a seekable stream. XmlReader.Create leaves the stream open by
        // default, which lets the rewind work after the using block ends.
        try {
            using (XmlReader reader = XmlReader.Create(stream)) {
                // The root element name is compared without regard to case.
                return reader.MoveToContent() == XmlNodeType.Element && ResourceStringDecoder.GetString(508178657).Equals(reader.Name, StringComparison.OrdinalIgnoreCase);
            }
        }
        catch {
            // Any read failure, such as malformed XML, counts as not SVG.
            return false;
        }
        finally { stream.Position = 0L; }
    }
}
