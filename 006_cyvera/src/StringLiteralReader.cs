/*
 * Reads a quoted string literal from a StringSource: the current character picks the double- or
 * single-quoted reader, and any other character gives null.
 */
using System.Text;

internal static class StringLiteralReader
{
  public static string ReadStringLiteral(this StringSource source)
  {
    switch (source.Z())
    {
      case '"':
        return ReadDoubleQuoted(source);
      case '\'':
        return ReadSingleQuoted(source);
      default:
        return (string) null;
    }
  }

  private static string ReadDoubleQuoted(StringSource source)
  {
    StringBuilder builder = StringBuilderHelper.irm();
    while (true)
    {
      // Characters are appended until the matching quote or U+FFFF, which both end the string
      // after one more advance; a form feed or newline abandons it and returns null after passing
      // the builder to StringBuilderHelper.Z.
      char ch = source.u();
      switch (ch)
      {
        case '"':
        case '\uFFFF':
          source.u();
          return StringBuilderHelper.Z(builder);
        case '\f':
        case '\n':
          StringBuilderHelper.Z(builder);
          return (string) null;
        case '\\':
          ch = source.u();
          // After a backslash, a character accepted by CharClass.k adds a line break, U+FFFF
          // returns the text so far, and anything else goes through source.C() and is decoded by
          // EscapeDecoder.itk.
          if (CharClass.k(ch))
          {
            builder.AppendLine();
            continue;
          }
          if (ch != '\uFFFF')
          {
            source.C();
            builder.Append(EscapeDecoder.itk(source));
            continue;
          }
          return StringBuilderHelper.Z(builder);
      }
      builder.Append(ch);
    }
  }

  private static string ReadSingleQuoted(StringSource source)
  {
    // Same rules as the double-quoted reader, with a single quote as the terminator.
    StringBuilder builder = StringBuilderHelper.irm();
    while (true)
    {
      char ch = source.u();
      switch (ch)
      {
        case '\'':
        case '\uFFFF':
          source.u();
          return StringBuilderHelper.Z(builder);
        case '\f':
        case '\n':
          StringBuilderHelper.Z(builder);
          return (string) null;
        case '\\':
          ch = source.u();
          if (CharClass.k(ch))
          {
            builder.AppendLine();
            continue;
          }
          if (ch != '\uFFFF')
          {
            source.C();
            builder.Append(EscapeDecoder.itk(source));
            continue;
          }
          return StringBuilderHelper.Z(builder);
      }
      builder.Append(ch);
    }
  }
}
