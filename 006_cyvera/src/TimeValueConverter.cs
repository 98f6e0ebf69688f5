using System;
using System.Globalization;

// Converter for time-of-day values
internal sealed class TimeValueConverter : ColumnConverterBase
{
  public TimeValueConverter(ColumnContext context, string name)
    : base(context, name, true)
  {

  }
  public override ColumnValue ToResult(Query query)
  {
    string text = this.hni().X;
    DateTime? dateTime = ParseUtcDate(text);
    DateTime? dateTime2 = ParseUtcDate(this.hni().I);
    DateTime? dateTime3 = ParseUtcDate(this.hni().O);
    return this.Z(query, text, dateTime, dateTime2, dateTime3);
  }


  /// <summary>
  /// For example, a parsed span of 1 h 30 min gives 5,400,000 ms.
  /// </summary>
  public override double? ParseMilliseconds(string text)
  {
    DateTime? dateTime = ParseUtcDate(text);
    if (dateTime.HasValue)
    {
      DateTime value = dateTime.Value;
      return new double?(value.Subtract(new DateTime(0L, DateTimeKind.Utc)).TotalMilliseconds);
    }
    return null;
  }

  public override string FormatMilliseconds(double milliseconds)
  {
    // default(DateTime) is tick zero, matching ParseMilliseconds; only hours to milliseconds are
    // formatted, so whole days drop out.
    var baseDateTime = default(DateTime);
    var parsedDate = baseDateTime.AddMilliseconds(milliseconds);
    return FormatTime(parsedDate);
  }

  public override DateTime? ParseDateTime(string text)
  {
    DateTime? dateTime = ParseUtcDate(text);
    if (dateTime.HasValue)
    {
      DateTime value = ColumnConverterBase.bje;
      DateTime dateTime2 = dateTime.Value;
      return new DateTime?(value.Add(dateTime2.Subtract(new DateTime(0L, DateTimeKind.Utc))));
    }
    return null;
  }

  public override string FormatTime(DateTime time)
  {
    return string.Format(CultureInfo.InvariantCulture, ResourceStringDecoder.GetString(508213023), new object[]
    {
      time.Hour,
      time.Minute,
      time.Second,
      time.Millisecond
    });
  }

  public override void AdvanceTime(int steps)
  {
    DateTime? dateTime = ParseUtcDate(this.hni().X);
    if (dateTime.HasValue)
    {
      DateTime value = dateTime.Value.AddMilliseconds((double)(this.hnj() * steps));
      DateTime? dateTime2 = ParseUtcDate(this.hni().I);
      DateTime? dateTime3 = ParseUtcDate(this.hni().O);
      // A missing bound is ignored; a value outside the bounds, or an unparsable current value,
      // leaves G unchanged.
      if ((!dateTime2.HasValue || dateTime2.Value <= value) && (!dateTime3.HasValue || dateTime3.Value >= value))
      {
        this.hni().G = new DateTime?(value);
      }
    }
  }

  protected override double GetOffset()
  {
    return 0.0;
  }

  protected override double GetCycleLength()
  {
    return 60.0;
  }

  protected override double GetUnitScale()
  {
    return 1000.0;
  }

  protected static DateTime? ParseUtcDate(string text)
  {
    if (!string.IsNullOrEmpty(text))
    {
      int length = 0;
      TimeSpan? timeSpan = ColumnConverterBase.Z(text, ref length);
      // Parsing succeeds only when ColumnConverterBase.Z consumes the whole text; trailing
      // characters give null.
      if (timeSpan != null && length == text.Length)
      {
        return timeSpan.HasValue ? new DateTime?(new DateTime(0L, DateTimeKind.Utc).Add(timeSpan.Value)) : null;
      }
    }
    return null;
  }
}
