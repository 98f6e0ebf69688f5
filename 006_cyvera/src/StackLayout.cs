/*
 * A stack layout node that, after the base arrangement, places its LayoutBand children one under
 * another using each band's lines, and records the stack's own top and bottom. Padding, margin and
 * offset are only stored; Arrange reads just the gap and the children.
 */
using System;
using System.Linq;

internal sealed class StackLayout : PlacedRect
{
    private double padding;

    private double margin;

    private double offset;

    private double gap;

    private OrientationKind direction;

    public StackLayout(PlacedRect parent) : base((LayoutNode)parent, ShapeType3.Stack)
    {
        // New stacks start with gap 0 and horizontal direction, so Arrange takes the no-gap branch
        // until a positive gap is set.
        this.Gap(0.0);
        this.SetDirection(OrientationKind.Horizontal);
    }

    public double Padding() => this.padding;

    public void Padding(double value) => this.padding = value;

    public double Margin() => this.margin;

    public void Margin(double value) => this.margin = value;

    public double Offset() => this.offset;

    public void Offset(double value) => this.offset = value;

    public double Gap() => this.gap;

    public void Gap(double value) => this.gap = value;

    public OrientationKind GetDirection() => this.direction;

    public void SetDirection(OrientationKind value)
    {
        this.direction = value;
    }

    /// <summary>
    /// Both return null when the first or last child is not a LayoutBand.
    /// </summary>
    public LayoutBand FirstBand() => this.FirstChild() as LayoutBand;

    public LayoutBand ParentBand() => this.LastChild() as LayoutBand;

    public override void Arrange()
    {
        base.Arrange();
        // With gap <= 0, the stack's top comes from the first band and its bottom is top + gap *
        // child count, which equals top when gap is 0. In that branch FirstBand must be non-null.
        if (this.Gap() > 0.0)
        {
            // Every child is cast to LayoutBand, so any other child type throws here.
            for (int i = 0; i < this.GetChildren().Count; i++)
            {
                LayoutBand band = (LayoutBand)this.GetChildren()[i];
                bool started = false;
                double top = double.MinValue;
                double bottom = double.MaxValue;
                foreach (ChartParameters line in band.GetChildren())
                {
                    // Lines before the first non-blank line are measured, but that first non-blank
                    // line resets the range, and blank lines after it are skipped. A band made
                    // only of blank lines is measured from all of them.
                    bool blank = line.HasWhitespace();
                    if (!blank || !started)
                    {
                        if (!blank && !started)
                        {
                            top = double.MinValue;
                            bottom = double.MaxValue;
                            started = true;
                        }
                        double lineTop = ((ILayoutItem)line).GetTop();
                        // A line's bottom is its top minus its maximum times the gap: top 100,
                        // maximum 2 and gap 12 give 76.
                        double lineBottom = lineTop - line.GetMaximum() * this.Gap();
                        top = Math.Max(top, lineTop);
                        bottom = Math.Min(bottom, lineBottom);
                    }
                }
                // The first band keeps its measured top and bottom and sets the stack's top. Each
                // later band starts at the previous band's bottom and keeps its own measured
                // height (top - bottom), and the stack's bottom follows the last band.
                if (i == 0)
                {
                    ((ILayoutItem)this).SetTop(top);
                    ((ILayoutItem)band).SetTop(top);
                    ((ILayoutItem)band).SetBottom(bottom);
                }
                else
                {
                    ((ILayoutItem)band).SetTop(((ILayoutItem)(this.GetChildren()[i - 1] as LayoutBand)).GetBottom());
                    ((ILayoutItem)band).SetBottom(((ILayoutItem)band).GetTop() - (top - bottom));
                }
                ((ILayoutItem)this).SetBottom(((ILayoutItem)band).GetBottom());
            }
        }
        else
        {
            ((ILayoutItem)this).SetTop(((ILayoutItem)this.FirstBand()).GetTop());
            ((ILayoutItem)this).SetBottom(((ILayoutItem)this).GetTop() + this.Gap() * this.GetChildren().Count);
        }
    }

    public override string ToString() => string.Join(ResourceStringDecoder.GetString(508198635), this.GetChildren().OfType<LayoutBand>().Select<LayoutBand, string>(band => band.ToString()));
}
