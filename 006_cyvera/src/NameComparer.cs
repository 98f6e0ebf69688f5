/// <summary>
/// Small static helpers: append the tail of a string, check that an array has elements, compare
/// byte arrays element by element, and return a list's first item or default. Null arguments throw
/// ArgumentNullException.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
internal static class NameComparer
{
  /// <summary>
  /// Appends text from start to its end. Example: "abcdef" with start 2 appends "cdef", and start
  /// equal to the length appends nothing.
  /// </summary>
  internal static System.Text.StringBuilder AppendSuffix(System.Text.StringBuilder builder, string text, int start)
  {
    return builder.Append(text, start, text.Length - start);
  }

  internal static bool HasElements<T>(T[] array)
  {
    if (array == null)
    {
      throw new System.ArgumentNullException();
    }
    return array.Length != 0;
  }

  internal static bool ArraysEqual(byte[] first, byte[] second)
  {
    if (first == null || second == null)
    {
      throw new System.ArgumentNullException();
    }
    // The same reference returns true before the length and element checks.
    if (first == second)
    {
      return true;
    }
    if (first.Length != second.Length)
    {
      return false;
    }
    for (int i = 0; i < first.Length; i++)
    {
      if (first[i] != second[i])
      {
        return false;
      }
    }
    return true;
  }

  internal static T GetFirstOrDefault<T>(System.Collections.Generic.List<T> list)
  {
    if (list == null)
    {
      throw new System.ArgumentNullException();
    }
    if (list.Count > 0)
    {
      return list[0];
    }
    return default(T);
  }
}
