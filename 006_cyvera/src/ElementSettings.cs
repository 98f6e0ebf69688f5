/*
 * Reads and writes an element's drawing settings: a locked flag, an anchor color, a ratio, a
 * width, two line modes, a scale, a point list and an enabled flag. Getters read the element's own
 * values and fall back to the shared defaults in GraphicsStateSnapshot.dgg or
 * GraphicsStateValues.Empty. Setters check the range first, convert the value once and then write
 * it to every node visited by Traverse.
 */
using System.Linq;

internal sealed class ElementSettings
{
    private readonly ContentElement element;

    internal ElementSettings(ContentElement element)
    {
        this.element = element;
    }

    internal ContentElement GetElement() => element;

    /// <summary>
    /// True when IsEnabled is set or, for a LayoutNode2, when that node's own flag is set.
    /// </summary>
    public bool IsLocked() => this.GetElement().Z().IsEnabled.GetValue()
        || (this.GetElement() is LayoutNode2 layoutNode && layoutNode.ksf().jbh().u());

    /// <summary>
    /// Geometry shapes also have their own flag set, besides the shared value.
    /// </summary>
    public void SetLocked(bool locked) => this.GetElement().Traverse((node, values) =>
    {
        values.IsEnabled = BooleanObject.FromBool(locked);

        if (node is GeometryShape shape)
            shape.ksf().jbh().u(locked);
    }, true);

    public ColorEntry GetAnchor() => this.GetElement().Z().MinValue.GetValueOrDefault(GraphicsStateValues.Empty.MinValue.Value);

    public void SetAnchor(ColorEntry anchor)
    {
        // The anchor is scoped once, so every visited node receives the same scoped value.
        var scoped = ScopeExtensions.ApplyScope(anchor, ((Element2)this.GetElement()).Z());
        this.GetElement().Traverse((node, values) =>
        {
            values.MinValue = scoped;
        }, true);
    }

    public double GetRatio() => (this.GetElement().Z().Placement.G ?? GraphicsStateSnapshot.dgg.G).Z();

    public void SetRatio(double ratio)
    {
        // Both ends are allowed: 0 and 1 pass, 1.5 throws.
        if (ratio < 0 || ratio > 1)
            throw ExceptionFactory.OutOfRangeWithValue(new object[] { ResourceStringDecoder.GetString(508172735), ratio, 0, 1 });

        var value = LiteralParser.hml(ratio);
        this.GetElement().Traverse((node, values) =>
        {
            values.Placement.G = value;
        }, true);
    }

    public double GetWidth() => (this.GetElement().Z().Placement.dgj ?? GraphicsStateSnapshot.dgg.dgj).Z();

    public void SetWidth(double width)
    {
        // Zero is allowed; only negative widths throw.
        if (width < 0)
            throw ExceptionFactory.OutOfRangeWithIndex(new object[] { ResourceStringDecoder.GetString(508172735), width, 0 });

        var value = LiteralParser.hml(width);
        this.GetElement().Traverse((node, values) =>
        {
            values.Placement.dgj = value;
        }, true);
    }

    public LineCap GetMode() => (LineCap)(this.GetElement().Z().Placement.dgk ?? GraphicsStateSnapshot.dgg.dgk).Z();

    public void SetMode(LineCap mode)
    {
        // Accepts only the enum values 0 to 2, so (LineCap)3 throws; SetCategory applies the same
        // range to LineJoin.
        if (mode < 0 || (int)mode > 2)
            throw ExceptionFactory.OutOfRangeWithValue(new object[] { ResourceStringDecoder.GetString(508172735), mode, ResourceStringDecoder.GetString(508157703), ResourceStringDecoder.GetString(508157714) });

        var value = PdfNumber.Z((int)mode);
        this.GetElement().Traverse((node, values) =>
        {
            values.Placement.dgk = value;
        }, true);
    }

    public LineJoin GetCategory() => (LineJoin)(this.GetElement().Z().Placement.dgl ?? GraphicsStateSnapshot.dgg.dgl).Z();

    public void SetCategory(LineJoin category)
    {
        if (category < 0 || (int)category > 2)
            throw ExceptionFactory.OutOfRangeWithValue(new object[] { ResourceStringDecoder.GetString(508172735), category, ResourceStringDecoder.GetString(508157727), ResourceStringDecoder.GetString(508157931) });

        var value = PdfNumber.Z((int)category);
        this.GetElement().Traverse((node, values) =>
        {
            values.Placement.dgl = value;
        }, true);
    }

    public double GetScale() => (this.GetElement().Z().Placement.dgm ?? GraphicsStateSnapshot.dgg.dgm).Z();

    public void SetScale(double scale)
    {
        // The lower limit is 1, and 1 itself is accepted.
        if (scale < 1)
            throw ExceptionFactory.OutOfRangeWithIndex(new object[] { ResourceStringDecoder.GetString(508172735), scale, 1 });

        var value = LiteralParser.hml(scale);
        this.GetElement().Traverse((node, values) =>
        {
            values.Placement.dgm = value;
        }, true);
    }

    public ProjectionInfo GetPoints() => ProjectionInfo.Z(this.GetElement().Z().Placement.dgn ?? GraphicsStateSnapshot.dgg.dgn);

    public void SetPoints(ProjectionInfo points)
    {
        // Builds a two-entry array, the converted values of points.Z() followed by points.jmy();
        // values 3 and 2 with jmy 0 give [[3 2] 0]. The same array instance is assigned to every
        // visited node.
        var array = PdfArray.Z();
        array.yaFgZ(((Element2)this.GetElement()).Z());
        array.Add(PdfArray.Z(points.Z().Select(value => LiteralParser.hml(value))));
        array.Add(LiteralParser.hml(points.jmy()));
        this.GetElement().Traverse((node, values) =>
        {
            values.Placement.dgn = array;
        }, true);
    }

    public bool IsEnabled() => (this.GetElement().Z().Placement.dhc ?? GraphicsStateSnapshot.dgg.dhc).GetValue();

    public void SetEnabled(bool enabled) => this.GetElement().Traverse((node, values) =>
    {
        values.Placement.dhc = BooleanObject.FromBool(enabled);
    }, true);
}
