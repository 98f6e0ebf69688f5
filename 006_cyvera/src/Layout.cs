/// <summary>
/// Abstract base for byte-buffer processors that report total input and output, process chunks
/// under flag or level control, and finish into a DataSink.
/// </summary>
internal abstract class Layout
{
  protected internal int Status;
  protected internal int Level;

  public abstract int GetTotalIn();

  public abstract int GetTotalOut();

  public abstract int Process(byte[] buffer, int count, bool first, bool last, bool flush);

  public abstract int ProcessLevel(byte[] buffer, int count, bool first, bool last, int level);

  public abstract void Finish(DataSink sink);

  protected internal Layout(int level)
  {
    Level = level;
  }
}
