/// <summary>
/// Holds a top and a bottom value; a new instance starts with a fixed nonzero top and a zero
/// bottom, and both can be set afterwards.
/// </summary>
internal sealed class Padding
{
	private double top;

	private double bottom;

	internal Padding()
	{
		Top(35.400001525878906);
		Bottom(0.0);
	}

	public double Top()
	{
		return top;
	}

	public void Top(double value)
	{
		top = value;
	}

	public double Bottom()
	{
		return bottom;
	}

	public void Bottom(double value)
	{
		bottom = value;
	}
}
