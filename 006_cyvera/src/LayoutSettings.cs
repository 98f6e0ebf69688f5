/// <summary>
/// Wraps a LayoutOptions object together with a separate lock flag that starts false. Clone copies
/// the flag and clones the options, so the copy does not share them.
/// </summary>
internal sealed class LayoutSettings
{
  internal LayoutOptions settings;
  private bool locked;

  internal LayoutSettings()
  {
    SetLocked(false);
    settings = new LayoutOptions();
  }

  public void SetName(string name)
  {
    settings.SetName(name);
  }

  public bool IsEnabled()
  {
    return settings.IsEnabled();
  }

  public bool IsLocked()
  {
    return locked;
  }

  public void SetLocked(bool value)
  {
    locked = value;
  }

  internal LayoutSettings Clone()
  {
    LayoutSettings clone = new LayoutSettings();
    clone.SetLocked(IsLocked());
    clone.settings = settings.Clone();
    return clone;
  }
}
