/// <summary>
/// Abstract PDF value with no owner: GetOwner returns null, SetOwner ignores its argument, and
/// subclasses must define equality and hashing.
/// </summary>
internal abstract class ValueBase : PdfObject
{
	internal override ChangeTracker GetOwner()
	{
		return null;
	}

	internal override void SetOwner(ChangeTracker tracker)
	{
	}

	public abstract override bool Equals(object obj);

	public abstract override int GetHashCode();
}
