internal sealed class RangeSettings
{
	public RangeSettings()
	{
	}

	public AQ Region;

	public ElementKind4 Tint;

	public bool IsEnabled;

	public double Minimum;

	public double Maximum;

	public double? OptionalMinimum;

	public double? OptionalMaximum;
}
