/*
 * Lazily turns the direct children of an XML container into drawable items, choosing a
 * construction path by each child's local name. Most shape elements go through BuildShape and are
 * tagged with a ColorSpaceKind. Point-list and line elements also get explicit geometry written
 * through a ColorSpaceWriter. Group elements go to BuildGroup. One element kind yields nothing and
 * is only recorded in ShapesById. Results come from yield, so ShapesById fills only as the caller
 * advances through the sequence. Children whose names match no branch are skipped.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

internal sealed partial class DocumentReader2 : IStreamReader {
    private IEnumerable<IResourceItem> EnumerateShapes(XElement container, Point2D? offset)
    {
       foreach (XElement element in container.Elements())
       {
          string localName = element.Name.LocalName;
          // Definitions are stored by id instead of being yielded. An element without an id is
          // ignored, and a repeated id overwrites the earlier entry.
          if (localName == ResourceStringDecoder.GetString(508087211))
          {
             string id = XmlValueReader.b<string>(element, ResourceStringDecoder.GetString(508172874));
             if (!string.IsNullOrEmpty(id))
             {
                ShapesById[id] = element;
             }
          }
          else if (localName == ResourceStringDecoder.GetString(508087179))
          {
             // These five branches pass true to BuildShape, while the point-list, line and generic
             // branches pass false.
             IColorSpace shape = BuildShape(element, true, offset);
             shape.Z().Z(ColorSpaceKind.Arc);
             yield return shape;
          }
          else if (localName == ResourceStringDecoder.GetString(508087189))
          {
             IColorSpace shape = BuildShape(element, true, offset);
             shape.Z().Z(ColorSpaceKind.Rectangle);
             yield return shape;
          }
          else if (localName == ResourceStringDecoder.GetString(508084703))
          {
             IColorSpace shape = BuildShape(element, true, offset);
             shape.Z().Z(ColorSpaceKind.Ellipse);
             yield return shape;
          }
          else if (localName == ResourceStringDecoder.GetString(508195904))
          {
             // A second element name also maps to ColorSpaceKind.Rectangle.
             IColorSpace shape = BuildShape(element, true, offset);
             shape.Z().Z(ColorSpaceKind.Rectangle);
             yield return shape;
          }
          else if (localName == ResourceStringDecoder.GetString(508087227))
          {
             IColorSpace shape = BuildShape(element, true, offset);
             shape.Z().Z(ColorSpaceKind.RoundRectangle);
             yield return shape;
          }
          else if (localName == ResourceStringDecoder.GetString(508086893))
          {
             IColorSpace shape = BuildShape(element, false, offset);
             string pointsText = XmlValueReader.b<string>(element, ResourceStringDecoder.GetString(508086908));
             if (!string.IsNullOrWhiteSpace(pointsText))
             {
                // Spaces and commas both separate, so "1,2 3,4" and "1 2 3 4" give the same pairs.
                // Adjacent separators leave empty entries, which are dropped so the pairing holds.
                string[] parts = pointsText.Split(new char[2] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                // One point needs at least two numbers. The loop bound drops an odd trailing
                // number, so five numbers give two points.
                if (parts.Length > 1)
                {
                   List<Point2D> pointList = new List<Point2D>();
                   for (int i = 0; i + 1 < parts.Length; i += 2)
                   {
                      double x = XmlValueReader.Z(parts[i]);
                      double y = XmlValueReader.Z(parts[i + 1]);
                      pointList.Add(new Point2D(x, y));
                   }
                   ColorSpaceWriter writer = new ColorSpaceWriter(shape);
                   shape.Z((IColorSpaceHandler)writer);
                   Point2D[] points = pointList.ToArray();
                   // Bounds come from the points and a value read from the shape. The points array
                   // is then passed through a matrix built from those bounds, the shape's range is
                   // set from the bounds, and the writer receives the same array.
                   Bounds bounds = BezierArc.Z((IEnumerable<Point2D>)points, shape.iyz().jxj());
                   new AffineMatrix2(bounds.Z(), bounds.C()).Z(points);
                   shape.jza().Z(new ColorRange(bounds.U(), bounds.b()));
                   writer.Z(shape.jza().ihb(), points);
                }
             }
             // A missing, blank or single-number points attribute still yields the shape, only
             // without written geometry.
             yield return shape;
          }
          else if (localName == ResourceStringDecoder.GetString(508189272))
          {
             IColorSpace line = BuildShape(element, false, offset);
             Point2D? start = null;
             Point2D? end = null;
             string startText = XmlValueReader.b<string>(element, ResourceStringDecoder.GetString(508188759));
             if (!string.IsNullOrEmpty(startText))
             {
                // Empty entries are kept here, and a missing or blank coordinate stays 0, so "5"
                // parses as (5, 0).
                string[] parts = startText.Split(new char[2] { ',', ' ' }, StringSplitOptions.None);
                double x = 0.0;
                double y = 0.0;
                if (parts.Length >= 1 && !string.IsNullOrWhiteSpace(parts[0]))
                {
                   x = XmlValueReader.Z(parts[0]);
                }
                if (parts.Length >= 2 && !string.IsNullOrWhiteSpace(parts[1]))
                {
                   y = XmlValueReader.Z(parts[1]);
                }
                start = new Point2D(x, y);
             }
             string endText = XmlValueReader.b<string>(element, ResourceStringDecoder.GetString(508188706));
             if (!string.IsNullOrEmpty(endText))
             {
                string[] parts = endText.Split(new char[2] { ',', ' ' }, StringSplitOptions.None);
                double x = 0.0;
                double y = 0.0;
                if (parts.Length >= 1 && !string.IsNullOrWhiteSpace(parts[0]))
                {
                   x = XmlValueReader.Z(parts[0]);
                }
                if (parts.Length >= 2 && !string.IsNullOrWhiteSpace(parts[1]))
                {
                   y = XmlValueReader.Z(parts[1]);
                }
                end = new Point2D(x, y);
             }
             // Geometry is written only when both endpoints were given. Otherwise the line is
             // yielded as BuildShape left it.
             if (start.HasValue && end.HasValue)
             {
                ColorSpaceWriter writer = new ColorSpaceWriter(line);
                line.Z((IColorSpaceHandler)writer);
                Point2D[] points = new Point2D[2] { start.Value, end.Value };
                Bounds bounds = BezierArc.Z((IEnumerable<Point2D>)points, line.iyz().jxj());
                // This is the same bounds-and-matrix sequence as the point-list branch, applied to
                // the two endpoints.
                new AffineMatrix2(bounds.Z(), bounds.C()).Z(points);
                line.jza().Z(new ColorRange(bounds.U(), bounds.b()));
                writer.Z(line.jza().ihb(), points);
             }
             yield return line;
          }
          else if (localName == ResourceStringDecoder.GetString(508172294))
          {
             yield return BuildShape(element, false, offset);
          }
          else if (localName == ResourceStringDecoder.GetString(508086881))
          {
             // Group children are built by BuildGroup with the same offset.
             yield return BuildGroup(element, offset);
          }
       }
    }
}
