/*
 * Holds a set of graphics state values that can be copied and compared field by field. A new
 * instance starts with all four flags false, an identity matrix and a fresh snapshot, and leaves
 * the other fields unset. Empty fills every field with explicit neutral values. Clone gives an
 * independent Placement and shares the other values.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
sealed class GraphicsStateValues : IEquatable<GraphicsStateValues>
{
    public GraphicsStateValues()
    {
        IsVisible = BooleanObject.ForFalse();
        IsEnabled = BooleanObject.ForFalse();
        IsFocusable = BooleanObject.ForFalse();
        IsHitTestable = BooleanObject.ForFalse();
        Metrics = Matrix.Identity();
        Placement = new GraphicsStateSnapshot();
    }

    /// <summary>
    /// Shared starting state with no fill, stroke, shadow or outline, scale 1, default colour
    /// limits and mode, and the initial snapshot. Its fields are public and writable, so a change
    /// to them is seen by every user of Empty.
    /// </summary>
    public static readonly GraphicsStateValues Empty = new GraphicsStateValues
    {
        Placement = GraphicsStateSnapshot.Initial,
        MinValue = ColorDefaults.Default,
        MaxValue = ColorDefaults.Default,
        IsVisible = BooleanObject.ForFalse(),
        IsEnabled = BooleanObject.ForFalse(),
        IsFocusable = BooleanObject.ForFalse(),
        IsHitTestable = BooleanObject.ForFalse(),
        Fill = LiteralParser.None,
        Stroke = LiteralParser.None,
        Scale = LiteralParser.FromNumber(1),
        Shadow = LiteralParser.None,
        Mode = PdfNumber.Default,
        Outline = LiteralParser.None,
        Metrics = Matrix.Identity()
    };
    public GraphicsStateSnapshot Placement;
    public ColorEntry? MinValue;
    public ColorEntry? MaxValue;
    public LiteralParser Fill;
    public LiteralParser Stroke;
    public LiteralParser Scale;
    public LiteralParser Shadow;
    public PdfNumber Mode;
    public LiteralParser Outline;
    public BooleanObject IsVisible;
    public BooleanObject IsEnabled;
    public BooleanObject IsFocusable;
    public BooleanObject IsHitTestable;
    public Matrix Metrics;
    /// <summary>
    /// Only Placement is cloned; every other field copies its reference or value, so mutable
    /// objects among them stay shared with the source.
    /// </summary>
    public GraphicsStateValues Clone()
    {
        return new GraphicsStateValues
        {
            Placement = Placement.Clone(),
            MinValue = MinValue,
            MaxValue = MaxValue,
            IsVisible = IsVisible,
            IsEnabled = IsEnabled,
            IsFocusable = IsFocusable,
            IsHitTestable = IsHitTestable,
            Fill = Fill,
            Stroke = Stroke,
            Scale = Scale,
            Shadow = Shadow,
            Mode = Mode,
            Outline = Outline,
            Metrics = Metrics
        };
    }
    /// <summary>
    /// Compares every field except Metrics, which takes no part, so two states that differ only in
    /// their matrix are equal.
    /// </summary>
    public bool Equals(GraphicsStateValues other)
    {
        return other != null && ((((((((Placement.Equals(other.Placement) && object.Equals(MinValue, other.MinValue)) && object.Equals(MaxValue, other.MaxValue))
                    && object.Equals(IsVisible, other.IsVisible)) && object.Equals(IsEnabled, other.IsEnabled)) && object.Equals(IsFocusable, other.IsFocusable))
                   && object.Equals(IsHitTestable, other.IsHitTestable)) && object.Equals(Fill, other.Fill)) && object.Equals(Stroke, other.Stroke))
               && object.Equals(Scale, other.Scale) && object.Equals(Shadow, other.Shadow) && object.Equals(Mode, other.Mode)
            && object.Equals(Outline, other.Outline);
    }
    /// <summary>
    /// A null argument or an object of any other type gives false.
    /// </summary>
    public override bool Equals(object obj)
    {
        var values = obj as GraphicsStateValues;
        return values != null && Equals(values);
    }
    public override int GetHashCode()
    {
        int hash = Hash(Placement);
        hash = hash * 31 + Hash(MinValue);
        hash = hash * 31 + Hash(MaxValue);
        hash = hash * 31 + Hash(IsVisible);
        hash = hash * 31 + Hash(IsEnabled);
        hash = hash * 31 + Hash(IsFocusable);
        hash = hash * 31 + Hash(IsHitTestable);
        hash = hash * 31 + Hash(Fill);
        hash = hash * 31 + Hash(Stroke);
        hash = hash * 31 + Hash(Scale);
        hash = hash * 31 + Hash(Shadow);
        hash = hash * 31 + Hash(Mode);
        return hash * 31 + Hash(Outline);
    }
    private static int Hash(object value)
    {
        return value == null ? 0 : value.GetHashCode();
    }
}
