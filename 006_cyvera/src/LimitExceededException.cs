/// <summary>
/// An EJ exception whose decoded message embeds the largest Int32 value and sets HelpLink.
/// </summary>
internal sealed class LimitExceededException : EJ
{
	internal LimitExceededException() : base(string.Format(ResourceStringDecoder.GetString(508445121), 2147483647), null)
	{
		this.HelpLink = ResourceStringDecoder.GetString(508121139);
	}
}
