/// <summary>
/// Class to hold context values.
/// </summary>
internal sealed class FieldContext
{
  private ColorRange position;

  private FontStyle kind;

  private Margins mode;

  /// <summary>
  /// Null means no fill style was set; the getter then returns default(Measurement), so only
  /// HasAnyStyle can tell unset apart from a stored default.
  /// </summary>
  private Measurement? fillStyle;

  private EndPoint? lineStyle;

  private ShapeType2? textStyle;

  /// <summary>
  /// Kept in the range 1 to 10 by SetThickness, and set to 1 by ResetDefaults.
  /// </summary>
  private int thickness;

  /// <summary>
  /// Initializes a new instance of the <see cref="FieldContext"/> class.
  /// </summary>
  internal FieldContext()
  {
    // Using ResetDefaults here means a new instance and a reset one start from exactly the same
    // values.
    ResetDefaults();
  }

  /// <summary>
  /// Gets the position.
  /// </summary>
  /// <returns>The position.</returns>
  public ColorRange GetPosition()
  {
    return this.position;
  }

  /// <summary>
  /// Sets the position.
  /// </summary>
  /// <param name="value">The position.</param>
  public void SetPosition(ColorRange value)
  {
    this.position = value;
  }

  /// <summary>
  /// Gets the kind.
  /// </summary>
  /// <returns>The kind.</returns>
  public FontStyle GetKind()
  {
    return this.kind;
  }

  /// <summary>
  /// Sets the kind.
  /// </summary>
  /// <param name="value">The kind.</param>
  public void SetKind(FontStyle value)
  {
    this.kind = value;
  }

  /// <summary>
  /// Gets the mode.
  /// </summary>
  /// <returns>The mode.</returns>
  public Margins GetMode()
  {
    return this.mode;
  }

  /// <summary>
  /// Sets the mode.
  /// </summary>
  /// <param name="value">The mode.</param>
  public void SetMode(Margins value)
  {
    this.mode = value;
  }

  /// <summary>
  /// Gets the fill style.
  /// </summary>
  /// <returns>The fill style.</returns>
  public Measurement GetFillStyle()
  {
    return this.fillStyle.GetValueOrDefault();
  }

  /// <summary>
  /// Sets the fill style.
  /// </summary>
  /// <param name="value">The fill style.</param>
  public void SetFillStyle(Measurement value)
  {
    // Wraps the value in the nullable field, so even a default value counts as set for
    // HasAnyStyle.
    this.fillStyle = value;
  }

  /// <summary>
  /// Gets the line style.
  /// </summary>
  /// <returns>The line style.</returns>
  public EndPoint GetLineStyle()
  {
    // Follows the same pattern as the fill style: an unset line style reads as default(EndPoint).
    return this.lineStyle.GetValueOrDefault();
  }

  /// <summary>
  /// Sets the line style.
  /// </summary>
  /// <param name="value">The line style.</param>
  public void SetLineStyle(EndPoint value)
  {
    this.lineStyle = value;
  }

  /// <summary>
  /// Gets the text style.
  /// </summary>
  /// <returns>The text style.</returns>
  public ShapeType2 GetTextStyle()
  {
    return this.textStyle.GetValueOrDefault();
  }

  /// <summary>
  /// Sets the text style.
  /// </summary>
  /// <param name="value">The text style.</param>
  public void SetTextStyle(ShapeType2 value)
  {
    // Any call, even one passing default(ShapeType2), marks the text style as set.
    this.textStyle = value;
  }

  /// <summary>
  /// Gets the thickness.
  /// </summary>
  /// <returns>The thickness.</returns>
  public int GetThickness()
  {
    return this.thickness;
  }

  /// <summary>
  /// Sets the thickness.
  /// </summary>
  /// <param name="value">The thickness.</param>
  public void SetThickness(int value)
  {
    //always keep value to range 1-10
    value = (System.Math.Max(1, (System.Math.Min(10, value))));

    // The value is clamped before it is stored: Min(10, 15) gives 10, Max(1, -3) gives 1, and 4
    // stays 4.
    this.thickness = value;
  }

  /// <summary>
  /// Gets a value indicating whether any style is set.
  /// </summary>
  /// <returns>True if any style is set.</returns>
  public bool HasAnyStyle()
  {
    // True if at least one of the three styles was set since the last reset, even if it was set to
    // a default value.
    return this.fillStyle.HasValue 
      || this.lineStyle.HasValue 
      || this.textStyle.HasValue;
  }

  /// <summary>
  /// Resets all values.
  /// </summary>
  public void ResetDefaults()
  {
    this.position = new ColorRange(0d, 0d);
    this.kind = default(FontStyle);
    this.mode = Margins.b;
    // Clearing the nullable styles makes HasAnyStyle false until a style setter runs again.
    this.fillStyle = null;
    this.lineStyle = null;
    this.textStyle = null;
    // Matches the lower bound that SetThickness enforces.
    this.thickness = 1;
  }

  /// <summary>
  /// Simply creates a second <see cref="FieldContext"/>
  /// instance with identical values
  /// </summary>
  ///
  ///<returns>A second instance with the same values</returns>
  internal FieldContext Clone()
  {
    // The nullable styles and the thickness are value fields, so the copy keeps them, including
    // whether each style is set, and later setters on either instance do not affect the other.
    return (FieldContext)this.MemberwiseClone();
  }
}
