/*
 * Filter that matches any element whose Names contain the stored name. It writes that name when
 * applied and uses "stub:" plus the name as its key.
 */
#nullable disable
using System;

#nullable enable
internal sealed class FieldReference : IFilter
{
  private readonly string name;

  public FieldReference(string stubType) => this.name = stubType;

  public NodeKind Kind => NodeKind.Stub;

  public string Key => "stub:" + this.name;

  public void Apply(IWriter2 value) => value.WriteName(this.name);

  public bool Matches(IElement dest, IElement source) => dest.Names.Contains(this.name);
}
