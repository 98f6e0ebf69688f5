/*
 * Tests whether an element ends with a fixed text pattern, and defines an element type whose label
 * is read and written through PropertyAccessor. SuffixFilter takes the string that source.G0FgZ
 * returns for the filter's full name and checks its ending. Kind builds a text form of the filter
 * from decoded strings, and WriteTo passes the filter's parts to a writer.
 */
using System;

internal sealed class SuffixFilter : FontName, IFilter
{
    #region Members

    private readonly string pattern;
    private readonly StringComparison comparison;

    public SuffixFilter(String source, String pattern, String id = null, Boolean ignoreCase = false) : base(source, id)
    {
        this.pattern = pattern;
        // With ignoreCase the check uses OrdinalIgnoreCase, otherwise plain Ordinal: pattern
        // "Bold" matches "ArialBold" in both modes, but matches "ArialBOLD" only when case is
        // ignored.
        this.comparison = ignoreCase ?
            StringComparison.OrdinalIgnoreCase :
            StringComparison.Ordinal;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public String Kind()
    {
        return ResourceStringDecoder.GetString(508184617) + this.GetQualifiedName() +
            ResourceStringDecoder.GetString(508186944) + IntConverter.b(this.pattern) +
            ResourceStringDecoder.GetString(508184625);
    }
    public void WriteTo(IWriter2 context)
    {
        // Writes the pattern as stored, whereas Kind first passes it through IntConverter.b.
        context.h2FgZ(this.GetQualifiedName(), ResourceStringDecoder.GetString(508186944), this.pattern);
    }
    public Boolean Matches(IElement source, IElement context)
    {
        // A null or empty pattern never matches. A null lookup result becomes an empty string,
        // which cannot end with a non-empty pattern.
        if (!String.IsNullOrEmpty(this.pattern))
        {
            String name = source.G0FgZ(this.GetFullName()) ?? string.Empty;

            return name.EndsWith(this.pattern, this.comparison);
        }
        return false;
    }

    #endregion
}

internal sealed class NamedElement : BaseRequest, INamedItem, nw, IElement, Container, Settings, q0, IParentNode, IChildNode, P0, yS
{
    #region Constructors

    public NamedElement(ContainerHandle container, String path = null) :
        base(container, Defaults2.u, path, (ElementFlags)49234u)
    {

    }

    #endregion
    #region Properties

    [System.Runtime.CompilerServices.SpecialName]
    public String GetLabel()
    {
        return PropertyAccessor.Z(this, CharsetKeywords.Lh);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetLabel(String value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.Lh, value, false);
    }

    #endregion
}
