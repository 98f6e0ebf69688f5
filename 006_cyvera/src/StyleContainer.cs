/// <summary>
/// Processing options holding one FZ style sheet, created by the constructor and replaceable
/// internally; CreateHandler returns a new eZ.
/// </summary>
internal sealed class StyleContainer : IProcessingOptions
{
	private FZ styleSheet;

	internal override IStreamReader CreateHandler()
	{
		return new eZ();
	}

	public FZ GetStyleSheet()
	{
		return styleSheet;
	}

	internal void SetStyleSheet(FZ value)
	{
		styleSheet = value;
	}

	public StyleContainer()
	{
		styleSheet = new FZ();
	}
}
