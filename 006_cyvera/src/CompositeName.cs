/*
 * Holds an ordered array of named parts plus a tail, and builds a label by joining their labels
 * with a separator decoded from resources.
 */
using System.Text;

internal sealed class CompositeName : KeyBase, INamed
{
  private readonly INamed[] parts;
  private readonly INamed tail;

  public CompositeName(INamed[] parts, INamed tail)
  {
    this.parts = parts;
    this.tail = tail;
  }

  public INamed[] GetParts() => this.parts;

  public INamed GetTail() => this.tail;

  [System.Runtime.CompilerServices.SpecialName]
  public string GetLabel()
  {
    // Each part's label is followed by the separator before the tail's label is added, so parts a,
    // b with tail c give a, sep, b, sep, c; with no parts only the tail's label remains.
    StringBuilder stringBuilder = StringBuilderHelper.irm();
    foreach (INamed part in this.parts)
      stringBuilder.Append(part.GetLabel()).Append(ResourceStringDecoder.GetString(508184828));
    stringBuilder.Append(this.tail.GetLabel());
    return StringBuilderHelper.Z(stringBuilder);
  }
}
