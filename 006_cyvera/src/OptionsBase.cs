/// <summary>
/// Base of the option objects stored under a tag name, such as ScrollToOptions; the subclasses
/// hold the values. Written from that caller.
/// </summary>
internal abstract class OptionsBase
{
}
