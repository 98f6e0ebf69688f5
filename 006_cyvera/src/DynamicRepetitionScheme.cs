/// <summary>
/// Plain holder pairing a Vector with an integer index; neither field is validated.
/// </summary>
internal sealed class DynamicRepetitionScheme
{
	public Vector Owner;
	public int Index;
}
