/// <summary>
/// Represents an element with a boolean value.
/// </summary>
internal sealed class BooleanAttribute : ElementBase4
{
	#region ctor

	/// <summary>
	/// Always built with the Defaults2.iA name and the SelfClosing flag; only the prefix varies.
	/// </summary>
	public BooleanAttribute(ContainerHandle owner, string prefix = null) : base(owner, Defaults2.iA, prefix, ElementFlags.SelfClosing)
	{
	}
	#endregion ctor
			
	public bool GetEnabled()
	{
		// The attribute text is converted by IntConverter.htc, with false given as the fallback
		// value.
		return IntConverter.htc(PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.j), false);			
	}
	
	public void SetEnabled(bool value)
	{
		// The value is stored through bool.ToString, as "True" or "False".
		PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.j, value.ToString(), false);
	}
}
