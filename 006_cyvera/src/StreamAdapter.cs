/*
 * Forwards read, write, seek, close and length callbacks to a Stream passed in as an untyped
 * object, throwing ArgumentException when the object is not a Stream.
 */
using System;
using System.IO;

#nullable enable
internal sealed class StreamAdapter
{
  public int Read(
    object thisPtr,
    byte[] bytes,
    int offset,
    int count)
  {
    return !(thisPtr is Stream stream) ? throw new ArgumentException("caller is not a stream") : stream.Read(bytes, offset, count);
  }

  public void Write(
    object thisPtr,
    byte[] bytes,
    int offset,
    int count)
  {
    if (!(thisPtr is Stream stream))
      throw new ArgumentException("caller is not a stream");
    stream.Write(bytes, offset, count);
  }

  public long SeekTo(
    object thisPtr,
    long offset,
    SeekOrigin seekOrigin)
  {
    // An offset of -1 returns -1 at once, before the type check, without touching the stream.
    if (offset == -1L)
      return -1;
    return !(thisPtr is Stream stream) ? throw new ArgumentException("caller is not a stream") : stream.Seek(offset, seekOrigin);
  }

  public void Close(object thisPtr)
  {
    if (!(thisPtr is Stream stream))
      throw new ArgumentException("caller is not a stream");
    stream.Close();
  }

  public long GetLength(object thisPtr)
  {
    // Stream.Length throws NotSupportedException on streams that cannot seek.
    return !(thisPtr is Stream stream) ? throw new ArgumentException("caller is not a stream") : stream.Length;
  }
}
