/*
 * Holds one paragraph's formatting values as nullable fields and fills them from a document
 * element in one call. Each field has a getter and a setter, and the setters are overloaded by
 * parameter type. u(IElement) clears everything through ResetProperties and then reads a fixed set
 * of the element's own attributes. It then gets a style declaration: StyleSource elements always
 * get a fresh one, and other elements use a per-thread cache keyed by a string built from the
 * element and the chain followed through Container.U. Each style entry is matched against resource
 * ids and stored through the matching setter, with derived border widths, a bold override and font
 * size scaling. The two thread-local dictionaries start out null, so each calling thread must
 * assign them before reading.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

internal sealed class ParagraphProperties
{
    #region #1061 Properties and Inicialization

    /// <summary>
    /// Set to the element passed to u(IElement) and cleared to null by ResetProperties. Its getter
    /// Z() is not called anywhere in this class.
    /// </summary>
    private IElement currentElement;
    /// <summary>
    /// PAP element.
    /// </summary>
    public IElement Z()
    {
        return this.currentElement;
    }
    /// <summary>
    /// PAP element.
    /// </summary>
    public void Z(IElement value)
    {
        // Z(IElement) is one of many Z overloads that differ only by parameter type, so a null
        // argument needs a cast to select it, as ResetProperties does.
        this.currentElement = value;
    }

    /// <summary>
    /// Counts the style entries that u(IElement) visits. It is reset to 0 and raised by one before
    /// each entry is tested, so it is 1 while the first entry is examined.
    /// </summary>
    private int itemIndex;
    /// <summary>
    /// Index of current item.
    /// </summary>
    public int ilm()
    {
        return this.itemIndex;
    }
    /// <summary>
    /// Index of current item.
    /// </summary>
    public void Z(int value)
    {
        // Z(int) sets the item index, while Z(int?) sets the style id. An int literal such as the
        // 0 in ResetProperties binds to this exact overload and not to the nullable one.
        this.itemIndex = value;
    }

    /// <summary>
    /// Holds the number of items enumerated from element.y, taken with Enumerable.Count at the
    /// start of u(IElement). It counts attributes, not the style entries counted by itemIndex.
    /// </summary>
    private int itemCount;
    /// <summary>
    /// Count of items.
    /// </summary>
    public int u()
    {
        return this.itemCount;
    }
    /// <summary>
    /// Count of items.
    /// </summary>
    public void u(int value)
    {
        this.itemCount = value;
    }

    /// <summary>
    /// Apart from direct style entries, this width gets a default of 0.75 or 2.25 when a top border
    /// style is read while the width is still null.
    /// </summary>
    private double? topBorderWidth;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? iln()
    {
        return this.topBorderWidth;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void Z(double? value)
    {
        this.topBorderWidth = value;
    }

    private ArgbColor? topBorderColor;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public ArgbColor? ilo()
    {
        return this.topBorderColor;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void Z(ArgbColor? value)
    {
        this.topBorderColor = value;
    }

    /// <summary>
    /// Filled from the top border style entry. It is also overwritten with the right border style
    /// whenever the branch that sets one style on all four sides runs.
    /// </summary>
    private y0? topBorderStyle;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public y0? ilp()
    {
        return this.topBorderStyle;
    }

    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void Z(y0? value)
    {
        this.topBorderStyle = value;
    }

    /// <summary>
    /// Gets the same 0.75 or 2.25 default as the top width when a bottom border style is read
    /// first.
    /// </summary>
    private double? bottomBorderWidth;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? iml()
    {
        return this.bottomBorderWidth;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void u(double? value)
    {
        this.bottomBorderWidth = value;
    }

    private ArgbColor? bottomBorderColor;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public ArgbColor? imm()
    {
        return this.bottomBorderColor;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void u(ArgbColor? value)
    {
        this.bottomBorderColor = value;
    }

    private y0? bottomBorderStyle;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public y0? imn()
    {
        return this.bottomBorderStyle;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void u(y0? value)
    {
        this.bottomBorderStyle = value;
    }

    private double? leftBorderWidth;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? C()
    {
        return this.leftBorderWidth;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void C(double? value)
    {
        this.leftBorderWidth = value;
    }

    private ArgbColor? leftBorderColor;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public ArgbColor? imt()
    {
        return this.leftBorderColor;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void C(ArgbColor? value)
    {
        this.leftBorderColor = value;
    }

    private y0? leftBorderStyle;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public y0? imu()
    {
        return this.leftBorderStyle;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void C(y0? value)
    {
        this.leftBorderStyle = value;
    }

    private double? rightBorderWidth;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? y()
    {
        return this.rightBorderWidth;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void y(double? value)
    {
        this.rightBorderWidth = value;
    }

    private ArgbColor? rightBorderColor;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public ArgbColor? imx()
    {
        return this.rightBorderColor;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void y(ArgbColor? value)
    {
        this.rightBorderColor = value;
    }

    /// <summary>
    /// Its getter imy() is the value copied to the top, left and bottom styles by the all-sides
    /// branch of u(IElement).
    /// </summary>
    private y0? rightBorderStyle;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public y0? imy()
    {
        return this.rightBorderStyle;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void y(y0? value)
    {
        this.rightBorderStyle = value;
    }

    private ArgbColor? color;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public ArgbColor? U()
    {
        return this.color;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void U(ArgbColor? value)
    {
        this.color = value;
    }

    /// <summary>
    /// Filled by ExtractUrl, which returns null when the entry text lacks the expected prefix. A
    /// matching entry without that prefix therefore clears any earlier value.
    /// </summary>
    private string imageUrl;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public string ilq()
    {
        return this.imageUrl;
    }

    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void Z(string value)
    {
        this.imageUrl = value;
    }

    /// <summary>
    /// Receives the raw entry text from anFgu() with no conversion.
    /// </summary>
    private string valueText;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public string imo()
    {
        return this.valueText;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void u(string value)
    {
        this.valueText = value;
    }

    private double? spacing;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? ina()
    {
        return this.spacing;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void U(double? value)
    {
        this.spacing = value;
    }

    private ArgbColor? backgroundColor;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public ArgbColor? b()
    {

        return this.backgroundColor;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void b(ArgbColor? value)
    {
        this.backgroundColor = value;
    }

    private Ex? fontStyle;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public Ex? ilr()
    {
        return this.fontStyle;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void Z(Ex? value)
    {
        this.fontStyle = value;
    }

    private string fontFamily;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public string imv()
    {
        return this.fontFamily;
    }

    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void C(string value)
    {
        this.fontFamily = value;
    }

    /// <summary>
    /// Unlike fontFamily, this name is replaced by the first element of the out array from Y1.Z
    /// when that call returns true.
    /// </summary>
    private string mappedFontFamily;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public string imz()
    {
        return this.mappedFontFamily;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void y(string value)
    {
        this.mappedFontFamily = value;
    }

    /// <summary>
    /// May be rescaled right after it is read: it is multiplied by the parent's font size and
    /// divided by 12 when the entry text contains a particular decoded string.
    /// </summary>
    private double? fontSize;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? ind()
    {
        return this.fontSize;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void b(double? value)
    {
        this.fontSize = value;
    }

    private Wx? fontWeight;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public Wx? ils()
    {
        return this.fontWeight;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void Z(Wx? value)
    {
        this.fontWeight = value;
    }

    private jx? fontVariant;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public jx? ilt()
    {
        return this.fontVariant;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void Z(jx? value)
    {
        this.fontVariant = value;
    }

    private double? spaceBefore;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? D()
    {
        return this.spaceBefore;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void D(double? value)
    {
        this.spaceBefore = value;
    }

    /// <summary>
    /// A public field so that it can be passed as an out argument when the space-before entry is
    /// read. Properties cannot be passed by out. ResetProperties sets it back to 0.
    /// </summary>
    public MeasureUnit spaceBeforeRef;

    private string cssText;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public string inb()
    {
        return this.cssText;
    }

    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void U(string value)
    {
        this.cssText = value;
    }

    private double? spaceAfter;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? t()
    {
        return this.spaceAfter;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void t(double? value)
    {
        this.spaceAfter = value;
    }

    /// <summary>
    /// Receives the unit written by FW.Z for the space-after entry, through out.
    /// </summary>
    public MeasureUnit spaceAfterRef;

    private double? tabStop;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? M()
    {
        return this.tabStop;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void M(double? value)
    {
        this.tabStop = value;
    }

    /// <summary>
    /// Receives the unit for the tab stop. It is written before the raw-text fallback runs, so that
    /// fallback does not change it.
    /// </summary>
    public MeasureUnit tabStopRef;

    /// <summary>
    /// Set only by the list marker branch. That branch is never taken for the first style entry,
    /// because it requires itemIndex above 1.
    /// </summary>
    private PrivovanSoft.Document.ListTemplateType? listTemplate;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public PrivovanSoft.Document.ListTemplateType? ilu()
    {
        return this.listTemplate;
    }

    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void Z(PrivovanSoft.Document.ListTemplateType? value)
    {
        this.listTemplate = value;
    }

    private U0? markerPosition;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public U0? ilv()
    {
        return this.markerPosition;
    }

    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void Z(U0? value)
    {
        this.markerPosition = value;
    }

    /// <summary>
    /// Keeps its earlier value when the width entry marks auto, because only the flag is set in
    /// that case.
    /// </summary>
    private double? width;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? e()
    {
        return this.width;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void e(double? value)
    {
        this.width = value;
    }

    /// <summary>
    /// Becomes true, with width left untouched, when the width entry's text exactly equals a
    /// particular decoded string. ResetProperties returns it to false.
    /// </summary>
    private bool isWidthAuto = false;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public bool ilw()
    {
        return this.isWidthAuto;
    }

    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void Z(bool value)
    {
        this.isWidthAuto = value;
    }

    private double? minWidth;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? m()
    {
        return this.minWidth;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void m(double? value)
    {
        this.minWidth = value;
    }

    private double? height;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? k()
    {
        return this.height;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void k(double? value)
    {
        this.height = value;
    }

    /// <summary>
    /// Follows the same rule as isWidthAuto, using the same decoded string, for the height entry.
    /// </summary>
    private bool isHeightAuto;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public bool imp()
    {
        return this.isHeightAuto;
    }

    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void u(bool value)
    {
        this.isHeightAuto = value;
    }

    private double? minHeight;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? p()
    {
        return this.minHeight;
    }

    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void p(double? value)
    {
        this.minHeight = value;
    }

    private double? lineSpacing;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? O()
    {
        return this.lineSpacing;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void O(double? value)
    {
        this.lineSpacing = value;
    }

    /// <summary>
    /// Receives the unit of the line spacing entry through out.
    /// </summary>
    public MeasureUnit spacingLineRef;

    private double? spacingRule;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? I()
    {
        return this.spacingRule;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void I(double? value)
    {
        this.spacingRule = value;
    }

    /// <summary>
    /// Receives the unit of the spacing rule entry through out.
    /// </summary>
    public MeasureUnit spacingRuleRef;

    /// <summary>
    /// The three table settings are filled by Z, u and C, which store tableSetting1, tableSetting2
    /// and tableSetting3 respectively.
    /// </summary>
    private Dn? tableSetting1;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public Dn? ilx()
    {
        return this.tableSetting1;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void Z(Dn? value)
    {
        this.tableSetting1 = value;
    }

    private Dn? tableSetting2;
    /// <summary>
    /// Attribute of PAP
    /// </summary>
    public Dn? imq()
    {
        return this.tableSetting2;
    }

    /// <summary>
    /// Attribute of PAP
    /// </summary>
    public void u(Dn? value)
    {
        this.tableSetting2 = value;
    }

    private Dn? tableSetting3;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public Dn? imw()
    {
        return this.tableSetting3;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void C(Dn? value)
    {
        this.tableSetting3 = value;
    }

    /// <summary>
    /// The padding fields are filled through d, x, E and v for top, bottom, left and right.
    /// </summary>
    private double? paddingTop;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? d()
    {
        return this.paddingTop;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void d(double? value)
    {
        this.paddingTop = value;
    }

    private double? paddingBottom;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? x()
    {
        return this.paddingBottom;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void x(double? value)
    {
        this.paddingBottom = value;
    }

    private double? paddingLeft;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? E()
    {
        return this.paddingLeft;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void E(double? value)
    {
        this.paddingLeft = value;
    }

    private double? paddingRight;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? v()
    {
        return this.paddingRight;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void v(double? value)
    {
        this.paddingRight = value;
    }

    /// <summary>
    /// Left unchanged when the entry text matches a particular decoded string; see the skip test in
    /// u(IElement).
    /// </summary>
    private Z2? cellSetting1;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public Z2? ily()
    {
        return this.cellSetting1;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void Z(Z2? value)
    {
        this.cellSetting1 = value;
    }

    private u2? cellSetting2;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public u2? ilz()
    {
        return this.cellSetting2;
    }

    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void Z(u2? value)
    {
        this.cellSetting2 = value;
    }

    private y2? cellSetting3;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public y2? ima()
    {
        return this.cellSetting3;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void Z(y2? value)
    {
        this.cellSetting3 = value;
    }

    /// <summary>
    /// When the content entry holds several ContentNumber items, each one overwrites the previous,
    /// so the last one wins.
    /// </summary>
    private double? numericContent;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? N()
    {
        return this.numericContent;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void N(double? value)
    {
        this.numericContent = value;
    }

    private ArgbColor? shadingColor;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public ArgbColor? inf()
    {
        return this.shadingColor;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void D(ArgbColor? value)
    {
        this.shadingColor = value;
    }

    private double? cellSize;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? H()
    {
        return this.cellSize;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void H(double? value)
    {
        this.cellSize = value;
    }

    /// <summary>
    /// Filled from the TextAlignment style entry through Z(Alignment5?). The paragraph alignment
    /// further down is filled separately, from an element attribute through u(Alignment5?).
    /// </summary>
    private Alignment5? cellAlignment;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public Alignment5? imb()
    {
        return this.cellAlignment;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void Z(Alignment5? value)
    {
        this.cellAlignment = value;
    }

    private yw? cellOption;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public yw? imc()
    {
        return this.cellOption;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void Z(yw? value)
    {
        this.cellOption = value;
    }

    private double? baselineShift;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? q()
    {
        return this.baselineShift;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void q(double? value)
    {
        this.baselineShift = value;
    }

    /// <summary>
    /// Receives the unit of the baseline shift entry through out.
    /// </summary>
    public MeasureUnit baselineRef;

    private m2? displayMode;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public m2? imd()
    {
        return this.displayMode;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void Z(m2? value)
    {
        this.displayMode = value;
    }

    private string classText;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public string ine()
    {
        return this.classText;
    }

    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void b(string value)
    {
        this.classText = value;
    }

    /// <summary>
    /// Filled only from an element attribute, never from style entries.
    /// </summary>
    private int? styleId;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public int? ime()
    {
        return this.styleId;
    }

    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void Z(int? value)
    {
        this.styleId = value;
    }

    /// <summary>
    /// Filled by the first attribute branch, with its unit written to levelStartRef. The value is
    /// stored without a success check.
    /// </summary>
    private double? levelStart;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? c()
    {
        return this.levelStart;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void c(double? value)
    {
        this.levelStart = value;
    }

    /// <summary>
    /// Filled from an attribute only when FW.Z returns true. The call needs an int? cast so that it
    /// does not reach u(int), the item count.
    /// </summary>
    private int? firstSymbol;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public int? imr()
    {
        return this.firstSymbol;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void u(int? value)
    {
        this.firstSymbol = value;
    }

    /// <summary>
    /// Written as an out argument in the attribute loop and reset to 0 with the other unit fields.
    /// </summary>
    public MeasureUnit levelStartRef;

    /// <summary>
    /// Filled in the attribute loop, with its unit written to hyphenRef.
    /// </summary>
    private double? hyphenation;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? A()
    {
        return this.hyphenation;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void A(double? value)
    {
        this.hyphenation = value;
    }

    public MeasureUnit hyphenRef;

    /// <summary>
    /// Filled from attributes only, and only when FW.Z reports success. The int result is widened
    /// to double on the way in.
    /// </summary>
    private double? firstLineIndent;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? X()
    {
        return this.firstLineIndent;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void X(double? value)
    {
        this.firstLineIndent = value;
    }

    private double? leftIndent;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public double? P()
    {
        return this.leftIndent;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void P(double? value)
    {
        this.leftIndent = value;
    }

    private Alignment5? alignment;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public Alignment5? ims()
    {
        return this.alignment;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void u(Alignment5? value)
    {
        this.alignment = value;
    }

    private Direction2? direction;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public Direction2? imf()
    {
        return this.direction;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void Z(Direction2? value)
    {
        this.direction = value;
    }

    /// <summary>
    /// Filled only from an element attribute, and only when FW.Z returns true. Otherwise it stays
    /// null.
    /// </summary>
    private ArgbColor? listColor;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public ArgbColor? ing()
    {
        return this.listColor;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void t(ArgbColor? value)
    {
        this.listColor = value;
    }

    private ArgbColor? extraColor;
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public ArgbColor? inh()
    {
        return this.extraColor;
    }
    /// <summary>
    /// Attribute of PAP.
    /// </summary>
    public void M(ArgbColor? value)
    {
        this.extraColor = value;
    }

    //При натыкании на новый таг надо вызывать этот метод для очистки свойств
    //Ставить свойства в состояние до первоначального, быть может эти свойства присутствовали в тредах предыдущего параграфа
    public void ResetProperties()
    {
        // Each call below passes null, 0 or false. A cast is added wherever several overloads
        // share a name, because the cast picks the field: Z((double?)null) clears the top border
        // width, while Z((int?)null) clears the style id. A new field must also be reset here, or
        // the previous element's value survives into the next read.
        Z((IElement)null);
        // u(0) binds to u(int) and clears the item count. Z(0) on the next line binds to Z(int)
        // and clears the item index.
        u(0);
        Z(0);
        Z((double?)null);
        Z((ArgbColor?)null);
        Z((y0?)null);
        u((double?)null);
        u((ArgbColor?)null);
        u((y0?)null);
        C((double?)null);
        C((ArgbColor?)null);
        C((y0?)null);
        y((double?)null);
        y((ArgbColor?)null);
        y((y0?)null);
        Z((string)null);
        U((ArgbColor?)null);
        u((string)null);
        U((double?)null);
        U((string)null);
        b((ArgbColor?)null);
        Z((Ex?)null);
        C((string)null);
        y((string)null);
        b((double?)null);
        Z((Wx?)null);
        Z((jx?)null);
        D((double?)null);
        // The unit fields are public fields without setter methods, so they are assigned directly.
        spaceBeforeRef = 0;
        M((double?)null);
        tabStopRef = 0;
        t((double?)null);
        spaceAfterRef = 0;
        Z((PrivovanSoft.Document.ListTemplateType?)null);
        Z((U0?)null);
        // The calls below that have no cast need none, because each of those names, such as e, m,
        // k, p, O and I, has a single setter overload.
        e(null);
        // Z(false) clears the width auto flag, and u(false) further down clears the height auto
        // flag.
        Z(false);
        m(null);
        k(null);
        u(false);
        p(null);
        O(null);
        spacingLineRef = 0;
        I(null);
        spacingRuleRef = 0;
        Z((Dn?)null);
        u((Dn?)null);
        C((Dn?)null);
        d(null);
        x(null);
        E(null);
        v(null);
        Z((Z2?)null);
        Z((u2?)null);
        D((ArgbColor?)null);
        Z((y2?)null);
        N(null);
        H(null);
        Z((Alignment5?)null);
        Z((yw?)null);
        q(null);
        baselineRef = 0;
        Z((m2?)null);
        b((string)null);
        Z((int?)null);
        c(null);
        u((int?)null);
        levelStartRef = 0;
        A(null);
        hyphenRef = 0;
        X(null);
        P(null);
        u((Alignment5?)null);
        Z((Direction2?)null);
        t((ArgbColor?)null);
        M((ArgbColor?)null);
    }

    /// <summary>
    /// Shared by every instance and every thread, unlike the two caches. BuildStyles passes it to
    /// StyleResolver.Z for each element it resolves.
    /// </summary>
    internal static ICssRuleList imi()
    {
        return ParagraphProperties.ruleList;
    }
    internal static void Z(ICssRuleList rules)
    {
        // Replacing the rule list does not clear styleCacheByName or styleCacheByElement.
        // Declarations built from an earlier list keep being served from the caches of threads
        // that already hold them.
        ParagraphProperties.ruleList = rules;
    }

    #endregion

    #region #1062 Reading

    /// <summary>
    /// Read attributes.
    /// </summary>
    public void u(IElement element)
    {
        // Clearing first means any property not matched below stays null, instead of keeping a
        // value from the previous element.
        ResetProperties();
        this.Z(element);
        // Resolves to u(int), the item count. The count covers every item of element.y, whether or
        // not it matches a branch.
        this.u(element.y.Count());
        // Stays empty for StyleSource elements. FindParentStyles then finds no key strictly
        // contained in the empty string, so relative font sizes are not scaled for those elements.
        string cacheKey = "";
        // Fetched only when a font size entry needs it, and kept for later entries once it is
        // non-null.
        ICssStyleDeclaration parentStyles = null;
        // The attribute branches are exclusive. Each item takes the first branch for which
        // IntConverter.Z returns true for its u member and the decoded string. Items that match no
        // branch are skipped.
        foreach (ChildNode2 attribute in element.y)
        {
            if (IntConverter.Z(attribute.u, ResourceStringDecoder.GetString(508185329)))
                this.c(FW.Z(attribute.C, out levelStartRef));
            else if (IntConverter.Z(attribute.u, ResourceStringDecoder.GetString(508185341)))
                this.A(FW.Z(attribute.C, out hyphenRef));
            else if (IntConverter.Z(attribute.u, ResourceStringDecoder.GetString(508167611)))
            {
                // If FW.Z fails, the indent stays null from the reset.
                int firstLine = 0;
                if (FW.Z(attribute.C, out firstLine))
                    this.X(firstLine);
            }
            else if (IntConverter.Z(attribute.u, ResourceStringDecoder.GetString(508167271)))
            {
                // Follows the same pattern as the first line indent, filling the left indent
                // through P(double?).
                int left = 0;
                if (FW.Z(attribute.C, out left))
                    this.P(left);
            }
            else if (IntConverter.Z(attribute.u, ResourceStringDecoder.GetString(508172735)))
            {
                // The int? cast sends the value to u(int?), the first symbol. Without the cast,
                // u(int) would overwrite the item count.
                int symbol = 0;
                if (FW.Z(attribute.C, out symbol))
                    this.u((int?)symbol);
            }
            else if (IntConverter.Z(attribute.u, ResourceStringDecoder.GetString(508173289)))
            {
                // Any attribute value other than the four tested strings leaves the paragraph
                // alignment null. This branch fills the alignment field through u(Alignment5), not
                // cellAlignment.
                if (IntConverter.Z(attribute.C, ResourceStringDecoder.GetString(508184326)))
                    this.u(Alignment5.Center);
                else if (IntConverter.Z(attribute.C, ResourceStringDecoder.GetString(508188676)))
                    this.u(Alignment5.Left);
                else if (IntConverter.Z(attribute.C, ResourceStringDecoder.GetString(508188687)))
                    this.u(Alignment5.Right);
                else if (IntConverter.Z(attribute.C, ResourceStringDecoder.GetString(508184563)))
                    this.u(Alignment5.Justify);
            }
            else if (IntConverter.Z(attribute.u, ResourceStringDecoder.GetString(508167435)))
            {
                // Unrecognized values leave the direction null.
                if (IntConverter.Z(attribute.C, ResourceStringDecoder.GetString(508184261)))
                    this.Z(Direction2.RightToLeft);
                else if (IntConverter.Z(attribute.C, ResourceStringDecoder.GetString(508188629)))
                    this.Z(Direction2.LeftToRight);
                else if (IntConverter.Z(attribute.C, ResourceStringDecoder.GetString(508184274)))
                    this.Z(Direction2.Auto);
            }
            else if (IntConverter.Z(attribute.u, ResourceStringDecoder.GetString(508167448)))
            {
                ArgbColor? parsedColor = null;
                if (FW.Z(attribute.C, out parsedColor))
                    this.t(parsedColor);
            }
            else if (IntConverter.Z(attribute.u, ResourceStringDecoder.GetString(508195228)))
            {
                // The int? cast sends the value to Z(int?), the style id, rather than Z(int), the
                // item index.
                int parsedId = 0;
                if (FW.Z(attribute.C, out parsedId))
                    this.Z((int?)parsedId);
            }
        }
        // StyleSource elements always get a freshly built declaration and are never stored in
        // styleCacheByName. All other elements go through that cache.
        ICssStyleDeclaration styles = null;
        if (element is StyleSource)
            styles = BuildStyles(element);
        else
        {
            // For each element on the chain followed through Container.U, starting at the element
            // and stopping before the one whose U is null, the key gets its u member, three
            // attribute values and a list id. So the key of any later element on that chain is a
            // suffix of this key, and FindParentStyles relies on that.
            cacheKey = string.Empty;
            for (IElement current = element; ((Container)current).U != null; current = ((Container)current).U)
            {
                // If a lookup here yields null, the ?. below turns the missing value into an empty
                // piece, since string concatenation treats null as empty.
                ChildNode2 firstAttribute = current.y.yCFgu(ResourceStringDecoder.GetString(508172568));
                ChildNode2 secondAttribute = current.y.yCFgu(ResourceStringDecoder.GetString(508172772));
                ChildNode2 thirdAttribute = current.y.yCFgu(ResourceStringDecoder.GetString(508172591));
                // Only ListElement nodes contribute an id, from YtFgZ(). Every other node
                // contributes an empty string.
                string listId = current is ListElement ? ((ListElement)current).YtFgZ().ToString() : string.Empty;
                // The pieces are appended with no separator between them.
                cacheKey = cacheKey + current.u + firstAttribute?.C + secondAttribute?.C + thirdAttribute?.C + listId;
            }
            // A hit reuses the declaration built for an earlier element with the same key on this
            // thread. styleCacheByName.Value must already be assigned on this thread: a
            // ThreadLocal created without a factory yields null.
            if (styleCacheByName.Value.ContainsKey(cacheKey))
                styles = styleCacheByName.Value[cacheKey];
            else
            {
                styles = BuildStyles(element);
                // ContainsKey was checked above, so this Add cannot meet a duplicate key.
                styleCacheByName.Value.Add(cacheKey, styles);
            }
        }

        // Entries are processed in order, so a later entry for the same property overwrites an
        // earlier one. Derived values such as default border widths depend on which entries came
        // before.
        foreach (StyleEntry entry in styles)
        {
            // Raised before any test, so the first entry sees 1 and can never take the list marker
            // branch, which requires more than 1.
            itemIndex++;
            // This test is a separate if and not part of the else-if chain below, so an entry it
            // matches is still tested against the chain.
            if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508196957)))
            {
                this.Z(ParagraphProperties.ExtractUrl(entry));
            }
            if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508195285)))
            {
                // From here on the branches form one else-if chain, so each entry stores at most
                // one chain property.
                this.U(FW.hnu(entry));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508194991)))
            {
                this.Z(FW.Z(entry));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508195031)))
            {
                this.Z(FW.hnu(entry));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508197378)))
            {
                // The default width applies only when the style is not None and no width is known
                // yet. Solid, Dotted and Dashed get 0.75, and every other style gets 2.25. A null
                // style also passes the first test, because a lifted != against null is true, and
                // it gets 2.25. A width entry read later still overwrites the default.
                this.Z(FW.hnv(entry));
                if (topBorderStyle != y0.None && this.topBorderWidth == null)
                {
                    if (topBorderStyle == y0.Solid || topBorderStyle == y0.Dotted || topBorderStyle == y0.Dashed)
                        this.Z(0.75);
                    else
                        this.Z(2.25);
                }
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508195779)))
            {
                this.u(FW.Z(entry));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508195633)))
            {
                this.u(FW.hnu(entry));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508197419)))
            {
                // Same defaulting as the top border, read through imn(). For example, a Dotted
                // bottom style with no earlier bottom width gives 0.75.
                this.u(FW.hnv(entry));
                if (imn() != y0.None && this.bottomBorderWidth == null)
                {
                    if (imn() == y0.Solid || imn() == y0.Dotted || imn() == y0.Dashed)
                        this.u(0.75);
                    else
                        this.u(2.25);
                }
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508195655)))
            {
                this.C(FW.Z(entry));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508195694)))
            {
                this.C(FW.hnu(entry));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508197402)))
            {
                // Same defaulting for the left side, applied through C(double?).
                this.C(FW.hnv(entry));
                if (leftBorderStyle != y0.None && this.leftBorderWidth == null)
                {
                    if (leftBorderStyle == y0.Solid || leftBorderStyle == y0.Dotted || leftBorderStyle == y0.Dashed)
                        this.C(0.75);
                    else
                        this.C(2.25);
                }
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508194840)))
            {
                this.y(FW.Z(entry));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508194941)))
            {
                this.y(FW.hnu(entry));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508197619)))
            {
                // Same defaulting for the right side, applied through y(double?).
                this.y(FW.hnv(entry));
                if (rightBorderStyle != y0.None && this.rightBorderWidth == null)
                {
                    if (rightBorderStyle == y0.Solid || rightBorderStyle == y0.Dotted || rightBorderStyle == y0.Dashed)
                        this.y(0.75);
                    else
                        this.y(2.25);
                }
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508197745)))
            {
                // Resolves to u(string), so the raw text lands in valueText without parsing.
                this.u(entry.anFgu());
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508197020)))
            {
                this.U(FW.Z(entry));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508197703)))
            {
                // One style is applied to all four sides. It is stored as the right style first,
                // then copied through imy() to top (Z), left (C) and bottom (u). Unlike the
                // per-side branches, no default widths are derived here.
                this.y(FW.hnv(entry));
                this.Z(imy());
                this.C(imy());
                this.u(imy());
            }

            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508186427)))
            {
                this.b(FW.hnu(entry));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508192189)))
            {
                this.Z(CurveMath.Z<Ex>(entry.anFgZ()));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508192173)))
            {
                // Only the first element of what IntConverter.hsz returns for the label is kept,
                // with leading and trailing double quotes trimmed.
                this.C(IntConverter.hsz(entry.anFgZ().GetLabel())[0].Trim('"'));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508191985)))
            {
                string familyName = IntConverter.hsz(entry.anFgZ().GetLabel())[0].Trim('"');
                string[] mappedNames;
                // When Y1.Z returns true, the first element of its out array is stored; otherwise
                // the name as read is stored. fontFamily keeps the unmapped name from the branch
                // above.
                this.y(Y1.Z(familyName, out mappedNames) ? mappedNames[0] : familyName);
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508195488)))
            {
                // The size is stored first so that the scaling below can read it back through
                // ind().
                this.b(FW.Z(entry));

                // Scaling runs only when the entry text contains this decoded string.
                if (entry.anFgu().Contains(ResourceStringDecoder.GetString(508193593)))
                {
                    // The parent declaration is looked up with this element's cache key; see
                    // FindParentStyles for how the longest contained key is chosen.
                    if (parentStyles == null)
                        parentStyles = FindParentStyles(cacheKey);
                    if (parentStyles != null)
                        try
                        {
                            // The parent value is found with the same resource id that selected
                            // this branch. Any exception during lookup or arithmetic is swallowed,
                            // leaving the unscaled size stored above.
                            StyleValue parentFontSize = parentStyles.FirstOrDefault(value => IntConverter.Z(value.Z, ResourceStringDecoder.GetString(508195488)));
                            if (parentFontSize != null)
                            {
                                // Worked example: an own size of 18 with a parent size of 16
                                // stores 18 × 16 / 12 = 24. If the own size is null, the product
                                // is null and so is the stored result.
                                double parentSize = FW.Z(parentFontSize);
                                double? scaledSize = ind() * parentSize;
                                double divisor = 12;
                                this.b(scaledSize / divisor);
                            }
                        }
                        catch (Exception)
                        {
                        }
                }
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508195482)))
            {
                // The converted weight is stored first. A ColorValue2 value whose hpd() exceeds
                // 500 then replaces it with Bold: 600 gives Bold, while exactly 500 keeps the
                // first result.
                this.Z(CurveMath.Z<Wx>(entry.anFgZ()));
                if (entry.anFgZ() is ColorValue2)
                    if (((ColorValue2)entry.anFgZ()).hpd() > 500)
                        this.Z(Wx.Bold);
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508191967)))
            {
                this.Z(CurveMath.Z<jx>(entry.anFgZ()));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508185341)))
            {
                // D(double?) stores the space before, and its unit is written to spaceBeforeRef
                // through out.
                this.D(FW.Z(entry, out spaceBeforeRef));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508192598)))
            {
                // U(string) stores the raw entry text in cssText.
                this.U(entry.anFgu());
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508198180)))
            {
                // t(double?) stores the space after, with its unit in spaceAfterRef.
                this.t(FW.Z(entry, out spaceAfterRef));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508198201)))
            {
                // M(double?) sets the tab stop, and tabStopRef receives the unit.
                this.M(FW.Z(entry, out tabStopRef));
                // When the converted tab stop is exactly 0, the raw text is tried as a plain
                // number. For example, "36" gives 36. double.TryParse uses the invariant
                // culture, so the decimal separator is a dot. Text with a unit suffix fails
                // to parse and leaves 0.
                if (this.M() == 0 && double.TryParse(entry.anFgu(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double parsedTab))
                    this.M(parsedTab);
            }
            else if (itemIndex > 1 && IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508191095)))
            {
                // Only the eight listed MarkerKind values map to a template; any other kind leaves
                // listTemplate as it was. bullet maps to BulletSquare, while disk maps to the
                // plain Bullet.
                MarkerKind markerKind = CurveMath.Z<MarkerKind>(entry.anFgZ());

                if (markerKind == MarkerKind.dec)
                    this.Z(PrivovanSoft.Document.ListTemplateType.NumberWithDot);
                else if (markerKind == MarkerKind.lowerLetter)
                    this.Z(PrivovanSoft.Document.ListTemplateType.LowerLetterWithDot);
                else if (markerKind == MarkerKind.upperLetter)
                    this.Z(PrivovanSoft.Document.ListTemplateType.UpperLetterWithDot);
                else if (markerKind == MarkerKind.lowerRoman)
                    this.Z(PrivovanSoft.Document.ListTemplateType.LowerRomanNumberWithDot);
                else if (markerKind == MarkerKind.upperRoman)
                    this.Z(PrivovanSoft.Document.ListTemplateType.UpperRomanNumberWithDot);
                else if (markerKind == MarkerKind.bullet)
                    this.Z(PrivovanSoft.Document.ListTemplateType.BulletSquare);
                else if (markerKind == MarkerKind.disk)
                    this.Z(PrivovanSoft.Document.ListTemplateType.Bullet);
                else if (markerKind == MarkerKind.circle)
                    this.Z(PrivovanSoft.Document.ListTemplateType.BulletCircle);
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508192413)))
            {
                this.Z(CurveMath.Z<U0>(entry.anFgZ()));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508198380)))
            {
                // Compared with ==, which is an exact ordinal match. On a match only the auto flag
                // is set and the width keeps its previous value. Otherwise the converted width is
                // stored and the flag is left alone.
                if (entry.anFgu() == ResourceStringDecoder.GetString(508189138))
                    this.Z(true);
                else
                    this.e(FW.Z(entry));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508198353)))
            {
                this.m(FW.Z(entry));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508198398)))
            {
                // Same rule as for width, with the same decoded string, applied to height and its
                // auto flag.
                if (entry.anFgu() == ResourceStringDecoder.GetString(508189138))
                    this.u(true);
                else
                    this.k(FW.Z(entry));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508198168)))
            {
                this.p(FW.Z(entry));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508185565)))
            {
                // O(double?) stores the line spacing, with its unit in spacingLineRef.
                this.O(FW.Z(entry, out spacingLineRef));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508185517)))
            {
                // I(double?) stores the spacing rule, with its unit in spacingRuleRef.
                this.I(FW.Z(entry, out spacingRuleRef));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508198105)))
            {
                this.d(FW.Z(entry));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508198016)))
            {
                this.x(FW.Z(entry));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508198060)))
            {
                this.E(FW.Z(entry));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508198084)))
            {
                this.v(FW.Z(entry));
            }

            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508190838)))
            {
                // Z(Dn?) stores tableSetting1. The next two branches use u and C for tableSetting2
                // and tableSetting3.
                this.Z(CurveMath.Z<Dn>(entry.anFgZ()));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508191111)))
            {
                this.u(CurveMath.Z<Dn>(entry.anFgZ()));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508191134)))
            {
                this.C(CurveMath.Z<Dn>(entry.anFgZ()));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508191325)))
            {
                // Only four TextAlignment values are mapped; any other leaves cellAlignment
                // unchanged. The result goes to Z(Alignment5?), the cell alignment, not the
                // paragraph alignment filled from attributes.
                TextAlignment textAlignment = CurveMath.Z<TextAlignment>(entry.anFgZ());
                if (textAlignment == TextAlignment.Center)
                    this.Z(Alignment5.Center);
                else if (textAlignment == TextAlignment.Left)
                    this.Z(Alignment5.Left);
                else if (textAlignment == TextAlignment.Right)
                    this.Z(Alignment5.Right);
                else if (textAlignment == TextAlignment.Justify)
                    this.Z(Alignment5.Justify);
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508191430)))
            {
                // When IntConverter.Z returns true for the entry text and this decoded string, the
                // entry is ignored and cellSetting2 keeps its previous value.
                if (!IntConverter.Z(entry.anFgu(), ResourceStringDecoder.GetString(508189127)))
                    this.Z(CurveMath.Z<u2>(entry.anFgZ()));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508191467)))
            {
                // Same skip rule, here guarding cellSetting1, which is set through Z(Z2?).
                if (!IntConverter.Z(entry.anFgu(), ResourceStringDecoder.GetString(508189127)))
                    this.Z(CurveMath.Z<Z2>(entry.anFgZ()));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508198911)))
            {
                // Same skip rule with a different decoded string. Otherwise D(ArgbColor?) stores
                // the shading color.
                if (!IntConverter.Z(entry.anFgu(), ResourceStringDecoder.GetString(508189165)))
                    this.D(FW.hnu(entry));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508191369)))
            {
                this.Z(CurveMath.Z<y2>(entry.anFgZ()));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508198793)))
            {
                this.H(FW.Z(entry));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508198509)))
            {
                // Values that are not a ContentGroup are ignored. Inside a group only
                // ContentNumber items are used, and each one overwrites numericContent.
                if (entry.anFgZ() is ContentGroup)
                    foreach (INamed item in ((ContentGroup)entry.anFgZ()).Z())
                        if (item is ContentNumber)
                            this.N(((NumberValue)((ContentNumber)item).jpn()).Z());
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508198484)))
            {
                this.Z(CurveMath.Z<yw>(entry.anFgZ()));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508185329)))
            {
                // q(double?) stores the baseline shift, with its unit in baselineRef.
                this.q(FW.Z(entry, out baselineRef));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508194210)))
            {
                this.Z(CurveMath.Z<m2>(entry.anFgZ()));
            }
            else if (IntConverter.Z(entry.anFgZ(), ResourceStringDecoder.GetString(508193890)))
            {
                // b(string) stores the raw entry text as classText.
                this.b(entry.anFgu());
            }
        }
    }

    private static ICssStyleDeclaration BuildStyles(IElement element)
    {
        // The builder is seeded from DSFgZ() on the element's y member, or with null when y is
        // null. It is returned as the declaration.
        StyleSetBuilder builder = new StyleSetBuilder(((Container)element).y?.DSFgZ());
        IEnumerable<IElement> ancestors = KC.C((Container)element).OfType<IElement>();
        // The element's own rules are resolved on every call and are not stored in
        // styleCacheByElement. Only the elements from KC.C are cached.
        builder.Z(StyleResolver.Z(imi(), element, null));

        foreach (IElement ancestor in ancestors)
        {
            // A per-thread cache keyed by element under the dictionary's default comparer. The
            // first call on a thread resolves and stores an element's rules, and later calls on
            // that thread reuse them. styleCacheByElement.Value must already be assigned on the
            // thread.
            if (styleCacheByElement.Value.ContainsKey(ancestor))
                builder.u(ParagraphProperties.styleCacheByElement.Value[ancestor]);
            else
            {
                ParagraphProperties.styleCacheByElement.Value.Add(ancestor, StyleResolver.Z(imi(), ancestor, null));
                builder.u(ParagraphProperties.styleCacheByElement.Value[ancestor]);
            }
        }
        return builder;
    }
    private ICssStyleDeclaration FindParentStyles(string key)
    {
        // Picks the longest cached key that occurs inside key without being equal to it. Example:
        // for key ABC with cached keys ABC, BC and C, ABC is skipped as equal and BC beats C. With
        // no such key, null is returned.
        string longestKey = string.Empty;
        foreach (var cached in ParagraphProperties.styleCacheByName.Value)
        {
            // Contains matches anywhere in the key, not only at the end. Ties keep the first key
            // of that length met, since a later key must be strictly longer, so dictionary order
            // decides between equal lengths.
            if (key.Contains(cached.Key) && key != cached.Key && cached.Key.Length > longestKey.Length)
            {
                longestKey = cached.Key;
            }
        }
        if (longestKey == string.Empty)
            return null;
        return ParagraphProperties.styleCacheByName.Value[longestKey];
    }
    private static string ExtractUrl(StyleEntry entry)
    {
        // When the text starts with the decoded prefix, five characters are dropped from the front
        // and two from the end. For example, a 20-character text yields the 13 characters at
        // indexes 5 to 17. Text without the prefix gives null.
        if (entry.anFgu().StartsWith(ResourceStringDecoder.GetString(508188444)))
            return entry.anFgu().Substring(5, entry.anFgu().Length - 7);
        return null;
    }


    /// <summary>
    /// Created without a value factory, so Value is null on every thread until that thread assigns
    /// a dictionary. u(IElement) calls ContainsKey and Add on it and needs that done first. Entries
    /// are added in u(IElement), and this class never removes them.
    /// </summary>
    internal static System.Threading.ThreadLocal<Dictionary<string, ICssStyleDeclaration>> styleCacheByName = new System.Threading.ThreadLocal<Dictionary<string, ICssStyleDeclaration>>();
    /// <summary>
    /// Needs the same per-thread assignment as styleCacheByName. It is keyed by element and filled
    /// by BuildStyles.
    /// </summary>
    internal static System.Threading.ThreadLocal<Dictionary<IElement, ICssStyleDeclaration>> styleCacheByElement = new System.Threading.ThreadLocal<Dictionary<IElement, ICssStyleDeclaration>>();
    /// <summary>
    /// A plain static field, so one assignment through Z(ICssRuleList) is seen by all threads,
    /// whereas the caches above are separate for each thread.
    /// </summary>
    static ICssRuleList ruleList;
    #endregion
}
