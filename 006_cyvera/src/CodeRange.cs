// A character code range with its run metrics.
internal readonly struct CodeRange
{
  private readonly int start;
  private readonly int end;
  private readonly RunMetrics tag;

  /// <summary>
  /// A single code gives a range whose start and end are equal.
  /// </summary>
  public CodeRange(int code, RunMetrics tag)
  {
    this.start = (this.end = code);
    this.tag = tag;
  }

  /// <summary>
  /// End comes before start in the parameter order.
  /// </summary>
  public CodeRange(int end, int start, RunMetrics tag)
  {
    this.end = end;
    this.start = start;
    this.tag = tag;
  }

  public int GetStart()
  {
    return this.start;
  }
  public int GetEnd()
  {
    return this.end;
  }
  public RunMetrics GetTag()
  {
    return this.tag;
  }

  public override string ToString()
  {
    // If CharClass2.u(start) is false, the end code is shown as text from CharClass2.irj when
    // CharClass2.Z accepts it, otherwise as a char, alongside the tag.
    return !CharClass2.u(GetStart()) ? string.Format(ResourceStringDecoder.GetString(508154397), (CharClass2.Z(GetEnd()) ? new string(CharClass2.irj(GetEnd())) : ((object)((char)GetEnd()))), (object)this.GetTag()) : ResourceStringDecoder.GetString(508154387);
  }
}
