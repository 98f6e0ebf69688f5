/*
 * Holds the settings for an HTML export and hands out the writer that performs it. Most values are
 * plain fields behind paired getter and setter methods. Margin and Resolution clamp their input
 * and reset Sizes. Grouped and Locked have no fields of their own: they are stored as the
 * Underline and Strikethrough flags of the Layout object, and replacing Layout carries them over.
 */
#nullable disable
using System;

#nullable enable
internal sealed class RenderSettings2 : ExportOptions2
{
  private string title;
  private ImageInfo3 page = new ImageInfo3();
  private RecordSettings printing = new RecordSettings();
  private ZoomMode zoom;
  private bool embedded;
  private bool cached;
  private bool compressed;
  private bool antialiased;
  private bool transparent;
  private int margin;
  private int resolution;
  private int[] sizes;
  private FormatFlags layout;

  public RenderSettings2()
  {
    this.title = string.Empty;
    // Defaults are set through the setters, so the same clamping and side effects apply as for
    // callers.
    this.Embedded(false);
    this.Zoom(ZoomMode.Default);
    this.Cached(true);
    this.Compressed(true);
    this.Antialiased(true);
    this.Transparent(false);
    // Margin and Resolution each call Sizes(null), so after construction Sizes is an empty array,
    // never null.
    this.Margin(0);
    this.Resolution(int.MaxValue);
    // Layout must exist before Grouped and Locked run below, because both write into it.
    this.layout = new FormatFlags();
    this.Grouped(true);
    this.Locked(true);
  }

  internal override IDocumentWriter CreateWriter => (IDocumentWriter) new DocumentWriter();

  public string Title() => this.title;

  public void Title(string value) => this.title = value;

  public override string FormatName => "text/html";

  public ImageInfo3 Page() => this.page;

  public RecordSettings Printing() => this.printing;

  public ZoomMode Zoom() => this.zoom;

  public void Zoom(ZoomMode value) => this.zoom = value;

  public bool Embedded() => this.embedded;

  public void Embedded(bool value) => this.embedded = value;

  public bool Cached() => this.cached;

  public void Cached(bool value) => this.cached = value;

  public bool Compressed() => this.compressed;

  public void Compressed(bool value) => this.compressed = value;

  public bool Antialiased() => this.antialiased;

  public void Antialiased(bool value) => this.antialiased = value;

  public bool Transparent() => this.transparent;

  public void Transparent(bool value) => this.transparent = value;

  public int Margin() => this.margin;

  public void Margin(int value)
  {
    // Negative margins clamp to zero, so Margin(-5) stores 0.
    this.margin = value < 0 ? 0 : value;
    this.Sizes((int[]) null);
  }

  public int Resolution() => this.resolution;

  public void Resolution(int value)
  {
    // Values below one clamp to one; the constructor's int.MaxValue passes through unchanged.
    this.resolution = value < 1 ? 1 : value;
    this.Sizes((int[]) null);
  }

  public int[] Sizes() => this.sizes;

  public void Sizes(int[] value)
  {
    // Null becomes an empty array. Zero entries are accepted, and any negative entry throws before
    // the field changes.
    if (value == null)
      value = new int[0];
    for (int index = 0; index < value.Length; ++index)
    {
      if (value[index] < 0)
        throw new IndexOutOfRangeException();
    }
    this.sizes = value;
  }

  public FormatFlags Layout() => this.layout;

  public void Layout(FormatFlags value)
  {
    if (value == null)
      throw new ArgumentNullException("EmbeddDocumentFontsInCSS");
    // The incoming object is modified: it takes over the current Underline and Strikethrough
    // values, which back Grouped and Locked.
    value.Underline(this.layout.Underline());
    value.Strikethrough(this.layout.Strikethrough());
    this.layout = value;
  }

  public bool Grouped() => this.Layout().Underline();

  public void Grouped(bool value) => this.Layout().Underline(value);

  public bool Locked() => this.Layout().Strikethrough();

  public void Locked(bool value) => this.Layout().Strikethrough(value);
}
