/*
 * Wraps one drawing root and its index as a page frame, giving its bounds and exporting it. Upper
 * and lower bounds come straight from the root's extent, while the bounding box runs from the
 * first to the last paragraph found by SelectNodes. ResolveStart and ResolveEnd turn a node into a
 * position in its parent, descending through children to reach the first or last content node.
 * Export goes through the exporter carried by the options, and the file variants create the file
 * and pass its stream to WriteToStream.
 */
using SkiaSharp;
using System;
using System.IO;
using System.Linq;

internal sealed partial class IFrameProvider
{
    private readonly int index;
    private readonly DrawingElement root;

    internal IFrameProvider(DrawingElement root, int index)
    {
        this.root = root;
        this.index = index;
    }

    internal DrawingElement GetRoot() => this.root;

    public NodeRange GetBoundingBox()
    {
        // SelectNodes is enumerated once for each end; with no paragraph at all an
        // InvalidOperationException is thrown.
        ShapeContext first = this.SelectNodes(new[] { ElementKind2.Paragraph }).FirstOrDefault<ShapeContext>();
        ShapeContext last = this.SelectNodes(new[] { ElementKind2.Paragraph }).LastOrDefault<ShapeContext>();

        if (first is null || last is null)
        {
            throw new InvalidOperationException(ResourceStringDecoder.GetString(508121937));
        }
        return new NodeRange(first.GetLayoutOptions().GetStart(), last.GetLayoutOptions().GetEnd());
    }

    public PageSetup GetStyle() => this.GetRoot().GetPageSetup();

    public double GetUpperBound() => this.GetRoot().GetExtent().GetUpper();

    public double GetLowerBound() => this.GetRoot().GetExtent().GetLower();

    private NodePosition ResolveStart(BaseNode node)
    {
        // A glyph resolves to its own offset in the parent text; ResolveEnd uses offset + 1 so the
        // end lies just past the glyph.
        if (node is GlyphElement cn)
        {
            return new((TextElement2)cn.GetParent(), cn.GetOffset());
        }
        if (node is SpecialNode)
        {
            return new((ElementCollection)(node.GetParent() as BlockCollection).GetItems(), NodeFlag.After);
        }
        // Shapes, nodes for which GetLength is true and nodes that are not NodeBase are taken
        // whole, with the position before them in their parent.
        if (node is ShapeElement || node.GetLength() || node is not NodeBase)
        {
            return new(node.GetParent(), NodeFlag.Before);
        }
        // Otherwise all descendants are searched for the first qualifying child, and the method
        // recurses into it; with none, the node itself is placed before in its parent.
        BaseNode start = (node as NodeBase).GetChildren(true).FirstOrDefault(child => (child is ShapeNode2 || child is LineNode || child is ContainerNode || child is BoxNode) && child.GetLength() || child is ShapeElement seb && !seb.HasEnumFlagTwo());

        if (start is not null)
        {
            return this.ResolveStart(start);
        }
        return new(node.GetParent(), NodeFlag.Before);
    }

    private NodePosition ResolveEnd(BaseNode node)
    {
        if (node is GlyphElement cn)
        {
            return new((TextElement2)cn.GetParent(), cn.GetOffset() + 1);
        }
        // Mirrors ResolveStart, but tests GetDefaultValue instead of GetLength and places the
        // position after the node.
        if (node is ShapeElement || !node.GetDefaultValue() || node is not NodeBase)
        {
            return new(node.GetParent(), NodeFlag.After);
        }
        BaseNode end = (node as NodeBase).GetChildren(true).LastOrDefault(child => (child is ShapeNode2 || child is LineNode || child is ContainerNode || child is BoxNode) && !child.GetDefaultValue() || child is ShapeElement seb && !seb.HasEnumFlagTwo());

        if (end is not null)
        {
            return this.ResolveEnd(end);
        }
        return new(node.GetParent(), NodeFlag.After);
    }

    public SKBitmap RenderBitmap(ImageOptions options) => null;

    public SKBitmap RenderBitmapWithOptions(ImageOptions options, ArgbColor background) => null;

    public void WriteToStream(Stream stream, ExportOptions2 options)
    {
        // The options must carry an IDocumentExporter; this is checked before anything is written
        // to the stream.
        IDocumentExporter exporter = options.GetExporter() as IDocumentExporter;

        if (exporter is null)
        {
            throw new ArgumentException(ResourceStringDecoder.GetString(508121894));
        }
        exporter.Export(this, stream, options);
    }

    /// <summary>
    /// File.Create replaces any existing file before the exporter check runs, so a rejected
    /// exporter leaves an empty file; the stream is disposed even when export throws.
    /// </summary>
    public void WriteToFile(string path, ExportOptions2 options)
    {
        using FileStream m2 = File.Create(path); this.WriteToStream(m2, options);
    }

    /// <summary>
    /// Export options are derived from the path by ExportOptions2.FromPath.
    /// </summary>
    public void SaveToFile(string path) => this.WriteToFile(path, ExportOptions2.FromPath(path));
}
