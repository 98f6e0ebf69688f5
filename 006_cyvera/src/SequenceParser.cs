/// <summary>
/// Runs its providers in order over one source, calling CharLookup.u after each result. The first
/// null result stops the run, leaving that slot and all later slots null in the returned
/// ContentGroup.
/// </summary>
internal sealed class SequenceParser : IContentProvider
{
	private readonly IContentProvider[] providers;

	public SequenceParser(params IContentProvider[] providers)
	{
		this.providers = providers;
	}

	public INamed Provide(StringSource source)
	{
		INamed[] array = new INamed[this.providers.Length];
		for (int i = 0; i < this.providers.Length; i++)
		{
			INamed item = this.providers[i].Provide(source);
			if (item == null)
			{
				break;
			}
			CharLookup.u(source);
			array[i] = item;
		}
		return new ContentGroup(array, null);
	}
}
