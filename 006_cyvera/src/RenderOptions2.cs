/*
 * Holds the rendering settings for one document: numeric and flag options behind getter and setter
 * pairs, two WZ values, four ElementStack lists and a uk attribute collection. The constructor
 * builds two single-break BlockCollection blocks and fills the four stacks with them and their
 * Z(true) results. It then applies the default settings through the setters. Clone rebuilds
 * everything for the document taken from its CloneContext, importing each stored node into that
 * document. SetThreads is the only setter that constrains its input.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class RenderOptions2 {
    private int threads;
    private Sj mode;
    private double scale;
    private bool antialias;
    private bool interactive;
    private i8 quality;
    private bool overlay;
    private bool snapping;
    private int depth;
    private bool enabled;
    private WZ position;
    private WZ origin;
    private uk attributes;
    private bool locked;

    internal RenderOptions2(DocumentModel document) {
        // first and second differ only in BreakKind (D versus t). Each then gets the same y(0),
        // Z(BorderType.C) and u(1f) calls through hxh().
        BlockCollection first = new BlockCollection(document, new BlockElement[] { new BreakElement(document, BreakKind.D) });
        first.hxh().y(0);
        first.hxh().Z(BorderType.C);
        first.hxh().u(1f);
        BlockCollection second = new BlockCollection(document, new BlockElement[] { new BreakElement(document, BreakKind.t) });
        second.hxh().y(0);
        second.hxh().Z(BorderType.C);
        second.hxh().u(1f);
        position = new WZ(MapKind.u);
        children = new ElementStack(document, System.Array.Empty<ElementKind2>());
        children.Add(first);
        defs = new ElementStack(document, System.Array.Empty<ElementKind2>());
        defs.Add(second);
        origin = new WZ(MapKind.Z);
        shapes = new ElementStack(document, System.Array.Empty<ElementKind2>());
        // shapes and groups take first.Z(true) and second.Z(true), while children and defs take
        // first and second themselves.
        shapes.Add(first.Z(true));
        groups = new ElementStack(document, System.Array.Empty<ElementKind2>());
        groups.Add(second.Z(true));
        attributes = new uk();
        // The setters run only after every stack and attributes exist. 100 lies inside the
        // SetThreads range, so it is stored unchanged.
        SetThreads(100);
        SetMode(Sj.Z);
        SetScale(UnitConverter.Z(720.0, LengthUnit.D, LengthUnit.Z));
        SetQuality(i8.Z);
        SetAntialias(false);
        SetInteractive(true);
        SetOverlay(true);
        SetEnabled(false);
        SetSnapping(false);
        SetDepth(15);
        SetLocked(false);
    }

    public int GetThreads() { return threads; }

    /// <summary>
    /// Clamps the value to 10..500: 5 becomes 10, 1000 becomes 500, and 250 stays 250.
    /// </summary>
    public void SetThreads(int value) { threads = Math.Max(10, Math.Min(500, value)); }

    public Sj GetMode() { return mode; }

    public void SetMode(Sj value) { mode = value; }

    public double GetScale() { return scale; }

    public void SetScale(double value) { scale = value; }

    public bool GetAntialias() { return antialias; }

    public void SetAntialias(bool value) { antialias = value; }

    public bool GetInteractive() { return interactive; }

    public void SetInteractive(bool value) { interactive = value; }

    public i8 GetQuality() { return quality; }

    public void SetQuality(i8 value) { quality = value; }

    public bool GetOverlay() { return overlay; }

    public void SetOverlay(bool value) { overlay = value; }

    public bool GetSnapping() { return snapping; }

    public void SetSnapping(bool value) { snapping = value; }

    public int GetDepth() { return depth; }

    /// <summary>
    /// Stored as given, with no range check, unlike SetThreads.
    /// </summary>
    public void SetDepth(int value) { depth = value; }

    public bool GetEnabled() { return enabled; }

    public void SetEnabled(bool value) { enabled = value; }

    public WZ GetPosition() { return position; }

    public ElementStack GetChildren() { return children; }

    public ElementStack GetDefs() { return defs; }

    public WZ GetOrigin() { return origin; }

    public ElementStack GetShapes() { return shapes; }

    public ElementStack GetGroups() { return groups; }

    public uk GetAttributes() { return attributes; }

    public bool GetLocked() { return locked; }

    public void SetLocked(bool value) { locked = value; }

    internal RenderOptions2 Clone(CloneContext context) {
        // The copy is constructed for context.u(), so its stacks start with that constructor's
        // default blocks. Those blocks are cleared below before the imported nodes are added.
        RenderOptions2 copy = new RenderOptions2(context.u());
        // Going through the setters keeps the threads clamp. The source value is already in range,
        // so it comes through unchanged.
        copy.SetThreads(GetThreads());
        copy.SetMode(GetMode());
        copy.SetScale(GetScale());
        copy.SetAntialias(GetAntialias());
        copy.SetInteractive(GetInteractive());
        copy.SetQuality(GetQuality());
        copy.SetOverlay(GetOverlay());
        copy.SetSnapping(GetSnapping());
        copy.SetDepth(GetDepth());
        copy.SetEnabled(GetEnabled());
        copy.SetLocked(GetLocked());
        // position and origin take ixk() results instead of the source's own WZ references.
        copy.position = position.ixk();
        copy.origin = origin.ixk();
        copy.children.Clear();
        // foreach with a BlockNode variable casts each element, so any element that is not a
        // BlockNode throws InvalidCastException.
        foreach (BlockNode child in children) {
            // Every node in all four stacks is imported with true and the same context.
            BlockNode imported = context.u().ImportNode<BlockNode>(child, true, context);
            copy.children.Add(imported);
        }
        copy.defs.Clear();
        foreach (BlockNode def in defs) {
            BlockNode imported = context.u().ImportNode<BlockNode>(def, true, context);
            copy.defs.Add(imported);
        }
        copy.shapes.Clear();
        foreach (BlockNode shape in shapes) {
            BlockNode imported = context.u().ImportNode<BlockNode>(shape, true, context);
            copy.shapes.Add(imported);
        }
        copy.groups.Clear();
        foreach (BlockNode group in groups) {
            BlockNode imported = context.u().ImportNode<BlockNode>(group, true, context);
            copy.groups.Add(imported);
        }
        // copy.attributes is the new uk from the constructor; each source entry is added to it one
        // at a time.
        foreach (System.Collections.Generic.KeyValuePair<string, string> entry in attributes)
            copy.attributes.Add(entry.Key, entry.Value);
        return copy;
    }
}
