/// <summary>
/// Class that holds default values.
/// </summary>
internal static class DefaultSettings11
{
  /// <summary>
  /// Default key.
  /// </summary>
  public static readonly string DefaultKey = ResourceNames.Jh;

  /// <summary>
  /// Default keys.
  /// </summary>
  public static readonly string[] DefaultKeys = new string[1] { ResourceNames.Qh };

  /// <summary>
  /// Default style.
  /// </summary>
  public static readonly IContentProvider DefaultStyle = Catalog.Fh;

  /// <summary>
  /// Default font.
  /// </summary>
  public static readonly INamed DefaultFont = CodecRegistry.vh;

  /// <summary>
  /// Default mode.
  /// </summary>
  public static readonly Level DefaultMode = default(Level);
}
