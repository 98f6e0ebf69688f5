/*
 * Base for handlers attached to an IColorSpace parent, each carrying a map from names to numbers.
 * ToShape and ToText return this handler when it already has the wanted type (and, for shapes, the
 * wanted kind). Otherwise they build a new handler on the same parent, install it with SetChildren
 * and return the new one.
 */
#nullable disable
using System.Collections.Generic;

#nullable enable
internal abstract class IColorSpaceHandler
{
  protected IColorSpace page;
  protected Dictionary<string, double> properties;

  internal abstract void Build(IAudioRenderer renderer, AffineMatrix2 matrix, bool flag);

  internal IColorSpaceHandler(IColorSpace parent, Dictionary<string, double> value)
  {
    this.properties = value;
    this.page = parent;
  }

  internal IColorSpaceHandler(IColorSpace parent)
    : this(parent, new Dictionary<string, double>())
  {
  }

  internal IColorSpace Page() => this.page;

  /// <summary>
  /// Returns the live map itself, so changes made by callers show up in this handler.
  /// </summary>
  public IDictionary<string, double> Properties() => (IDictionary<string, double>) this.properties;

  public bool IsShape() => (object) this is ShapeBuilder;

  public ShapeBuilder ToShape(ColorSpaceKind value)
  {
    if ((object) this is ShapeBuilder && ((object) this as ShapeBuilder).GetKind() == value)
      return (object) this as ShapeBuilder;
    ShapeBuilder shape = new ShapeBuilder(this.page, value);
    this.page.SetChildren((IColorSpaceHandler) shape);
    return shape;
  }

  public ColorSpaceWriter ToText()
  {
    if ((object) this is ColorSpaceWriter)
      return (object) this as ColorSpaceWriter;
    ColorSpaceWriter writer = new ColorSpaceWriter(this.page);
    this.page.SetChildren((IColorSpaceHandler) writer);
    return writer;
  }
}
