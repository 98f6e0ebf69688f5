/// <summary>
/// A data-free path segment that reports the Empty type, and whose Create returns a fresh instance.
/// </summary>
internal sealed class EmptyPk : PathSegment
{
	public override PathSegmentType SegmentType
	{
		get
		{
			return PathSegmentType.Empty;
		}
	}

	internal EmptyPk()
	{
	}

	internal override PathSegment Create()
	{
		return new EmptyPk();
	}
}
