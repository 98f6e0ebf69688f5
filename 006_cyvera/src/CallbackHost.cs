/// <summary>
/// Abstract base holding a public validation delegate over ShortBuffer arrays and a completion
/// callback, with subclasses implementing Apply.
/// </summary>
internal abstract class CallbackHost
{
	public delegate bool ValidateDelegate(ShortBuffer[][] buffers);

	public delegate void CompletedHandler();

	public ValidateDelegate validator;

	public CompletedHandler completed;

	public abstract void Apply(bool value);

	protected CallbackHost()
	{
	}
}
