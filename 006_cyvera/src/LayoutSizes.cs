/*
 * Thin facade over AppearanceSet for one element: every member forwards to the base, but getter
 * and setter names differ.
 */
using System.Dynamic;

internal sealed class LayoutSizes : AppearanceSet
{
    internal LayoutSizes(Element3 element)
        : base(element)
    {
    }

    /// <summary>
    /// Pairs with SetBorderWidth and returns the base border width.
    /// </summary>
    public double GetOwner()
    {
        return GetBorderWidth();
    }

    public void SetBorderWidth(double value)
    {
        base.SetBorderWidth(value);
    }

    /// <summary>
    /// Pairs with SetBorderStyle.
    /// </summary>
    public Behavior GetUnit()
    {
        return GetBorderStyle();
    }

    public void SetBorderStyle(Behavior value)
    {
        base.SetBorderStyle(value);
    }

    /// <summary>
    /// Pairs with SetBorder.
    /// </summary>
    public ProjectionInfo GetSpacing()
    {
        return GetBorder();
    }

    public void SetBorder(ProjectionInfo value)
    {
        base.SetBorder(value);
    }

    /// <summary>
    /// Pairs with SetAnchor; the nullable color passes through unchanged.
    /// </summary>
    public ColorEntry? GetAnchor()
    {
        return GetColor();
    }

    public void SetAnchor(ColorEntry? value)
    {
        SetColor(value);
    }
}
