/*
 * Holds a primary text and an optional secondary text and exposes them both as argument objects
 * and as one joined label string.
 */
using System.Collections.Generic;

internal sealed class LabelPair : ExpressionBase, INamed
{
  private readonly string primary;
  private readonly string secondary;

  public LabelPair(string primary, string secondary = null)
  {
    this.primary = primary;
    this.secondary = secondary;
  }

  public string GetName() => Keywords2.O;

  public INamed[] GetArguments()
  {
    List<INamed> namedList = new List<INamed>();
    namedList.Add((INamed) new TextValue(this.primary));
    // Secondary becomes an argument whenever it is non-null, even if empty.
    if (this.secondary != null)
      namedList.Add((INamed) new My(this.secondary));
    return namedList.ToArray();
  }

  public string Primary() => this.primary;

  public string Secondary() => this.secondary;

  public string GetLabel()
  {
    string o = Keywords2.O;
    List<string> stringList = new List<string>();
    stringList.Add(this.primary);
    // An empty secondary is left out of the label, unlike GetArguments, which only skips a null
    // one.
    if (!string.IsNullOrEmpty(this.secondary))
      stringList.Add(this.secondary);
    string separator = ResourceStringDecoder.GetString(508184828);
    return IntConverter.htg(o, string.Join(separator, stringList));
  }
}
