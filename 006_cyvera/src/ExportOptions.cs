/*
 * Holds the settings for an export. Each is a plain read-write property except Encoding, which
 * rejects null. The constructor gives every property its starting value, so a derived options
 * object begins with UTF-8 text, HTML5, embedded images, no indentation, no font embedding and an
 * empty title.
 */
using System;
using System.IO;
using System.Text;

internal abstract class ExportOptions : ExportOptions2
{
  private Encoding encoding;

  protected ExportOptions()
  {
    // Assigned through the property, so the null check applies from the start. Title starts empty
    // rather than null, while the other references start as null.
    this.Encoding = Encoding.UTF8;
    this.DocType = DocTypeKind.Html5;
    this.ImageStorage = ImageStorageMode.Embedded;
    this.ImagePath = null;
    this.OutputStream = null;
    this.Indent = false;
    this.EmbedFonts = false;
    this.CssClass = null;
    this.StyleSheet = null;
    this.LayoutVisitor = null;
    this.Language = null;
    this.Prefix = null;
    this.Filter = null;
    this.SplitPages = false;
    this.Standalone = false;
    this.Footer = null;
    this.Title = string.Empty;
    this.Scale = null;
    this.BackgroundColor = null;
    this.Unit = default;
    this.ColorFormat = default;
  }

  /// <summary>
  /// Read from ResourceStringDecoder on each access rather than stored.
  /// </summary>
  public override string TypeName => ResourceStringDecoder.GetString(508131201);

  public string Title { get; set; }

  public float? Scale { get; set; }

  public ArgbColor? BackgroundColor { get; set; }

  public Encoding Encoding
  {
    get => this.encoding;
    set
    {
      // Refusing null, together with the constructor's assignment, means Encoding is never null.
      if (value == null)
        throw new ArgumentNullException();

      this.encoding = value;
    }
  }

  public DocTypeKind DocType { get; set; }

  public LengthUnit Unit { get; set; }

  public ImageStorageMode ImageStorage { get; set; }

  public ColorFormatMode ColorFormat { get; set; }

  public string ImagePath { get; set; }

  public Stream OutputStream { get; set; }

  public bool Indent { get; set; }

  public bool EmbedFonts { get; set; }

  public string CssClass { get; set; }

  public string StyleSheet { get; set; }

  public ILayoutVisitor LayoutVisitor { get; set; }

  public string Language { get; set; }

  public string Prefix { get; set; }

  public FilterKind Filter { get; set; }

  public bool SplitPages { get; set; }

  public bool Standalone { get; set; }

  public string Footer { get; set; }
}
