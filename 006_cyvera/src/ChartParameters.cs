/*
 * Holds the layout and styling settings for one text token, which may be tied to a GeometryShape.
 * The constructor sets width, height and offset to 1.0, alignment to value 0 and the three flags
 * to false. Start, end, minimum, maximum, mode and opacity stay at their default of zero. The
 * derived queries read through the model's chain of calls and fall back when no model is set.
 * Clone copies the settings onto a new instance that gets its own token.
 */
using System;
using System.Linq;

internal sealed class ChartParameters : ILayoutItem
{
    /// <summary>
    /// Set once in the constructor; GetContext returns it, and ToString and HasWhitespace read its
    /// characters.
    /// </summary>
    private readonly TextToken token;
    private GeometryShape model;
    private FontFile2 style;
    private double width;
    private double height;
    private ColorEntry pen;
    private double offset;
    private Alignment3 alignment;
    private bool isEnabled;
    private bool isLocked;
    private bool isHidden;
    private double startValue;
    private double endValue;
    private double minimum;
    private double maximum;
    private LayoutTarget layout;
    private Mode mode;
    private double opacity;

    /// <summary>
    /// Single-space buffer shared by every token that Clone creates.
    /// </summary>
    private static readonly char[] spaceChars = new char[] { ' ' };

    public ChartParameters(GeometryShape shape, TextToken textToken)
    {
        // The model may be null; GetAbsoluteSize, HasFlaggedModel and IsModelMissing each check
        // for that before using it.
        this.SetModel(shape);
        token = textToken;
        this.SetWidth(1.0);
        this.SetHeight(1.0);
        this.SetAlignment((Alignment3)0);
        this.SetOffset(1.0);

        this.SetIsEnabled(false);
        this.SetIsLocked(false);
        this.SetIsHidden(false);
    }

    public TextToken GetContext() => token;

    public GeometryShape GetModel() => model;

    public void SetModel(GeometryShape value) => model = value;

    public FontFile2 GetStyle() => style;

    public void SetStyle(FontFile2 value) => style = value;

    public double GetWidth() => width;

    public void SetWidth(double value) => width = value;

    public double GetHeight() => height;

    public void SetHeight(double value) => height = value;

    /// <summary>
    /// Returns 0.0 without a model, otherwise the magnitude of the value reached through the model,
    /// so a chained result of -2.5 gives 2.5.
    /// </summary>
    public double GetAbsoluteSize()
    {
        if (GetModel() == null)
            return 0.0;
        return Math.Abs(GetModel().ksf().jbh().jzw());
    }

    public ColorEntry GetPen() => pen;

    public void SetPen(ColorEntry value) => pen = value;
    public double GetOffset() => offset;

    public void SetOffset(double value) => offset = value;

    public Alignment3 GetAlignment() => alignment;

    public void SetAlignment(Alignment3 value) => alignment = value;

    public bool GetIsEnabled() => isEnabled;

    public void SetIsEnabled(bool value) => isEnabled = value;

    public bool GetIsLocked() => isLocked;

    public void SetIsLocked(bool value) => isLocked = value;

    public bool GetIsHidden() => isHidden;

    public void SetIsHidden(bool value) => isHidden = value;

    /// <summary>
    /// False when there is no model; otherwise the result of the chained call.
    /// </summary>
    public bool HasFlaggedModel() => GetModel() != null && GetModel().ksf().jbh().u();

    public double GetStartValue() => startValue;

    public void SetStartValue(double value) => startValue = value;

    public double GetEndValue() => endValue;

    public void SetEndValue(double value) => endValue = value;

    public double GetMinimum() => minimum;

    public void SetMinimum(double value) => minimum = value;

    public double GetMaximum() => maximum;

    public void SetMaximum(double value) => maximum = value;

    public LayoutTarget GetLayout() => layout;

    public void SetLayout(LayoutTarget value) => layout = value;

    public Mode GetMode() => mode;

    public void SetMode(Mode value) => mode = value;

    public double GetOpacity() => opacity;

    public void SetOpacity(double value) => opacity = value;

    /// <summary>
    /// These base accessors return the same fields as GetStartValue and GetMinimum, so overriding
    /// callers see no separate value.
    /// </summary>
    public override double GetBaseStartValue() => GetStartValue();

    public override double GetBaseMinimum() => GetMinimum();

    public bool IsModelMissing() => GetModel() == null;

    /// <summary>
    /// True when any character of the token satisfies CharClass2.D; a token with no characters
    /// gives false.
    /// </summary>
    public bool HasWhitespace() => GetContext().GetChars().Any((p) => CharClass2.D(p));

    public override string ToString() => new string(GetContext().GetChars());

    /// <summary>
    /// The copy gets no model and a new token over a single space, so its ToString returns " "
    /// rather than the source text; IsHidden, mode and opacity are not copied and keep their
    /// defaults.
    /// </summary>
    public static ChartParameters Clone(ChartParameters source)
    {
        ChartParameters ZlipLine = new ChartParameters(null, new TextToken(0, 0, 0, null, spaceChars, 0.0, 1.0));

        ZlipLine.SetStyle(source.GetStyle());
        ZlipLine.SetWidth(source.GetWidth());
        ZlipLine.SetHeight(source.GetHeight());
        ZlipLine.SetAlignment(source.GetAlignment());
        ZlipLine.SetPen(source.GetPen());
        ZlipLine.SetOffset(source.GetOffset());
        ZlipLine.SetIsLocked(source.GetIsLocked());
        ZlipLine.SetIsEnabled(source.GetIsEnabled());
        ZlipLine.SetEndValue(source.GetEndValue());
        ZlipLine.SetStartValue(source.GetStartValue());
        ZlipLine.SetMinimum(source.GetMinimum());
        ZlipLine.SetMaximum(source.GetMaximum());
        ((ILayoutItem)ZlipLine).u(((ILayoutItem)source).u());
        ((ILayoutItem)ZlipLine).y(((ILayoutItem)source).y());
        ZlipLine.SetLayout(source.GetLayout());

        return ZlipLine;
    }
}
