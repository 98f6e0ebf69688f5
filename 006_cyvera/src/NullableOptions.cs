// A set of optional settings; unset values stay null
internal sealed class NullableOptions : CacheEntry2
{
  /// <summary>
  /// Null means unset; hashing and equality keep unset apart from a set default such as false or 0.
  /// </summary>
  public bool? Enabled;
  public DoubleSink? Mode;
  public bool? Visible;
  public bool? Locked;
  public int? Priority;
  public int? Limit;

  public NullableOptions()
  {
  }

  public override int GetHashCode()
  {
    // Each field adds its HasValue hash next to its own hash, because a null nullable hashes to 0,
    // the same as false or 0.
    return HashCombiner.HashOf(new int[]
    {
        this.Enabled.HasValue.GetHashCode(),
        this.Enabled.GetHashCode(),

        this.Mode.HasValue.GetHashCode(),
        this.Mode.GetHashCode(),

        this.Visible.HasValue.GetHashCode(),
        this.Visible.GetHashCode(),

        this.Locked.HasValue.GetHashCode(),
        this.Locked.GetHashCode(),

        this.Priority.HasValue.GetHashCode(),
        this.Priority.GetHashCode(),

        this.Limit.HasValue.GetHashCode(),
        this.Limit.GetHashCode()
    });
  }

  public override bool Equals(object obj)
  {
    // Bool and int fields must match in both value and HasValue, so null and false differ; Mode is
    // compared with its == operator only when both sides have a value.
    return object.ReferenceEquals(this, obj) ||
           (
              obj is NullableOptions other &&
              (
                this.Enabled.GetValueOrDefault() == other.Enabled.GetValueOrDefault() &&
                this.Enabled.HasValue == other.Enabled.HasValue
              ) &&
              (
                this.Mode.HasValue == other.Mode.HasValue &&
                (!this.Mode.HasValue || this.Mode.GetValueOrDefault() == other.Mode.GetValueOrDefault())
              ) &&
              (
                this.Visible.GetValueOrDefault() == other.Visible.GetValueOrDefault() &&
                this.Visible.HasValue == other.Visible.HasValue
              ) &&
              (
                this.Locked.GetValueOrDefault() == other.Locked.GetValueOrDefault() &&
                this.Locked.HasValue == other.Locked.HasValue
              ) &&
              (
                this.Priority.GetValueOrDefault() == other.Priority.GetValueOrDefault() &&
                this.Priority.HasValue == other.Priority.HasValue
              ) &&
              (
                this.Limit.GetValueOrDefault() == other.Limit.GetValueOrDefault() &&
                this.Limit.HasValue == other.Limit.HasValue
              )
           );
  }

  public NullableOptions Copy()
  {
    // The fields are nullable value types, so changing a field of the copy leaves this instance as
    // it was.
    return new NullableOptions
    {
      Enabled = this.Enabled,
      Mode = this.Mode,
      Visible = this.Visible,
      Locked = this.Locked,
      Priority = this.Priority,
      Limit = this.Limit
    };
  }
}
