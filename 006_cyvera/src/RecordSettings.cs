/// <summary>
/// Holds a kind, label, description and status behind plain getters and setters; the constructor
/// starts the kind and status at their default values and both strings at null.
/// </summary>
internal sealed class RecordSettings
{

  private Uc kind;

  private string label;

  private string description;

  private tc status;

  internal RecordSettings()
  {
    SetKind(default(Uc));
    SetLabel(null);
    SetDescription(null);
    SetStatus(default(tc));
  }

  public Uc GetKind()
  {
    return this.kind;
  }

  public void SetKind(Uc value)
  {
    this.kind = value;
  }

  public string GetLabel()
  {
    return this.label;
  }

  public void SetLabel(string value)
  {
    this.label = value;
  }

  public string GetDescription()
  {
    return this.description;
  }

  public void SetDescription(string value)
  {
    this.description = value;
  }

  public tc GetStatus()
  {
    return this.status;
  }

  public void SetStatus(tc value)
  {
    this.status = value;
  }
}
