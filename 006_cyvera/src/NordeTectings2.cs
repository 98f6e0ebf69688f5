/// <summary>
/// Class that holds the current run-time values.
/// </summary>
internal static class NordeTectings2
{
  /// <summary>
  /// Current key.
  /// </summary>
  public static string CurrentKey = ResourceNames.X;

  /// <summary>
  /// Current keys.
  /// </summary>
  public static string[] CurrentKeys = new string[1] { ResourceNames.A };

  /// <summary>
  /// Current style.
  /// </summary>
  public static IContentProvider CurrentStyle = CollectionHelper.Z(Catalog.R);

  /// <summary>
  /// Current font.
  /// </summary>
  public static INamed CurrentFont = CodecRegistry.y;

  /// <summary>
  /// Current mode.
  /// </summary>
  public static Level CurrentMode = default(Level);
}
