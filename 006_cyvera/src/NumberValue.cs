internal partial struct NumberValue: System.IEquatable<NumberValue>, System.IComparable<NumberValue>, INumericValue, INamed
{
  private readonly double value;
  private readonly NumberValue.Unit unit;
  public NumberValue(double value, NumberValue.Unit unit)
  {
    this.value = value;
    this.unit = unit;
  }

  /// <summary>
  /// Zero is stored in radians, but it compares equal to zero in any unit because comparisons go
  /// through ToRadians.
  /// </summary>
  public static readonly NumberValue Zero = new NumberValue(0d, NumberValue.Unit.Radians);

  public static readonly NumberValue Deg45 = new NumberValue(45d, NumberValue.Unit.Degrees);

  public static readonly NumberValue Deg90 = new NumberValue(90d, NumberValue.Unit.Degrees);

  public static readonly NumberValue Deg135 = new NumberValue(135d, NumberValue.Unit.Degrees);

  public static readonly NumberValue Deg180 = new NumberValue(180d, NumberValue.Unit.Degrees);

  /// <summary>
  /// Formats with the invariant culture, so the decimal separator is always a dot. The number is
  /// followed by the unit suffix, which is empty for None.
  /// </summary>
  public string GetLabel()
  {
    return value.ToString(System.Globalization.CultureInfo.InvariantCulture) + GetUnitSuffix();
  }

  public double GetValue()
  {
    return value;
  }

  public NumberValue.Unit GetUnit()
  {
    return unit;
  }

  public string GetUnitSuffix()
  {
    switch (unit)
    {
    case NumberValue.Unit.Degrees:
      return MetadataNames.Constant08;
    case NumberValue.Unit.Gradians:
      return MetadataNames.Constant07;
    case NumberValue.Unit.Turns:
      return MetadataNames.Constant05;
    case NumberValue.Unit.Radians:
      return MetadataNames.Constant06;
    default:
      return string.Empty;
    }
  }

  /// <summary>
  /// All ordering operators compare the values after converting them to radians. Example: 45
  /// degrees (about 0.785 rad) is less than 1 radian.
  /// </summary>
  public static bool operator >=(NumberValue left, NumberValue right)
  {
    int num = left.CompareTo(right);
    return num == 0 || num == 1;
  }

  public static bool operator >(NumberValue left, NumberValue right)
  {
    return left.CompareTo(right) == 1;
  }

  public static bool operator <=(NumberValue left, NumberValue right)
  {
    int num = left.CompareTo(right);
    return num == 0 || num == -1;
  }

  public static bool operator <(NumberValue left, NumberValue right)
  {
    return left.CompareTo(right) == -1;
  }

  public int CompareTo(NumberValue other)
  {
    return ToRadians().CompareTo(other.ToRadians());
  }

  /// <summary>
  /// The text is split with SplitTrailingNumber, and its returned text is read as the unit. Only a
  /// recognized unit makes the parse succeed; otherwise result is default and false is returned.
  /// </summary>
  public static bool TryParse(string text, out NumberValue result)
  {
    NumberValue.Unit parsedUnit = ParseUnit(StringExtensions.SplitTrailingNumber(text, out var number));
    if (parsedUnit != NumberValue.Unit.None)
    {
      result = new NumberValue(number, parsedUnit);
      return true;
    }
    result = default(NumberValue);
    return false;
  }

  /// <summary>
  /// Exact, case-sensitive comparison against four resource strings. Any other text gives None.
  /// </summary>
  public static NumberValue.Unit ParseUnit(string text)
  {
    if (text == ResourceStringDecoder.GetString(508193583))
    {
      return NumberValue.Unit.Degrees;
    }
    if (text == ResourceStringDecoder.GetString(508193572))
    {
      return NumberValue.Unit.Gradians;
    }
    if (text == ResourceStringDecoder.GetString(508193615))
    {
      return NumberValue.Unit.Turns;
    }
    if (text == ResourceStringDecoder.GetString(508193626))
    {
      return NumberValue.Unit.Radians;
    }
    return NumberValue.Unit.None;
  }

  /// <summary>
  /// Example: 0.25 turns gives 2π × 0.25 = π/2. Radians and None return the stored value unchanged.
  /// </summary>
  public double ToRadians()
  {
    switch (unit)
    {
    case NumberValue.Unit.Degrees:
      return System.Math.PI / 180.0 * value;
    case NumberValue.Unit.Gradians:
      return System.Math.PI / 200.0 * value;
    case NumberValue.Unit.Turns:
      return System.Math.PI * 2.0 * value;
    default:
      return value;
    }
  }

  /// <summary>
  /// Example: 180 degrees gives 180 / 360 = 0.5. Turns and None return the stored value unchanged.
  /// </summary>
  public double ToTurns()
  {
    switch (unit)
    {
    case NumberValue.Unit.Degrees:
      return value / 360.0;
    case NumberValue.Unit.Gradians:
      return value / 400.0;
    case NumberValue.Unit.Radians:
      return value / (System.Math.PI * 2.0);
    default:
      return value;
    }
  }

  /// <summary>
  /// Equality compares the converted radian values exactly, so values in different units match only
  /// if the conversions round to the same double.
  /// </summary>
  public bool Equals(NumberValue other)
  {
    return ToRadians() == other.ToRadians();
  }

  public static bool operator ==(NumberValue left, NumberValue right)
  {
    return left.Equals(right);
  }

  public static bool operator !=(NumberValue left, NumberValue right)
  {
    return !left.Equals(right);
  }

  /// <summary>
  /// Only a boxed NumberValue can be equal. Any other object, or null, gives false.
  /// </summary>
  public override bool Equals(object obj)
  {
    System.Nullable<NumberValue> nullable = obj as System.Nullable<NumberValue>;
    if (nullable.HasValue)
    {
      return Equals(nullable.Value);
    }
    return false;
  }

  public override int GetHashCode()
  {
    double radians = ToRadians();
    return radians == 0d ? 0 : radians.GetHashCode();
  }
}
