/// <summary>
/// Mutable struct of three booleans with getter and setter methods. As a value type, a setter
/// called on a copy does not change the original.
/// </summary>
internal struct FlagSet
{
	private bool first;

	private bool second;

	private bool third;

	public readonly bool First()
	{
		return first;
	}

	public void SetFirst(bool value)
	{
		first = value;
	}

	public readonly bool Second()
	{
		return second;
	}

	public void SetSecond(bool value)
	{
		second = value;
	}

	public readonly bool Third()
	{
		return third;
	}

	public void SetThird(bool value)
	{
		third = value;
	}
}
