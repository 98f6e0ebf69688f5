/// <summary>
/// TemplateException that takes a given message or, with no arguments, a fixed stored message.
/// </summary>
internal sealed class NamedItem2 : TemplateException
{
    internal NamedItem2(string message) : base(message) { }

    internal NamedItem2() : base((ResourceStringDecoder.GetString(508291152))) { }
}
