/// <summary>
/// Gives each owner one reused ElementContent: Create builds one only when none exists, and a
/// dictionary owner's read-only flag follows !UaFgZ().
/// </summary>
internal sealed class ElementContent : OwnedObject
{
	private ElementContent(ObjectOwner owner)
		: base(owner)
	{
		PdfDictionary val = owner as PdfDictionary;
		if (val != null)
		{
			((ChangeTracker)val).SetReadOnly(!((ObjectOwner)val).UaFgZ());
		}
	}

	internal static ElementContent Create(ObjectOwner owner)
	{
		return NodeExtensions.GetOrCreate<ElementContent>(owner, () => new ElementContent(owner));
	}
}
