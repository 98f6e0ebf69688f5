/// <summary>
/// Exception type with an optional message; only code in this assembly can construct it.
/// </summary>
internal sealed class CodecException: System.Exception
{
  internal CodecException(string message) : base(message)
  {
  }

  internal CodecException()
  {
  }
}
