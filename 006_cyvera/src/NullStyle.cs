/// <summary>
/// PDF null object: it reports the Null kind, is never modified or locked, has no parent and
/// ignores SetParent, and on output writes PdfName.Dt.
/// </summary>
internal sealed class NullStyle : PdfObject
{
	public NullStyle()
	{
	}

	public override ObjectKind GetKind()
	{
		return ObjectKind.Null;
	}

	internal override bool IsModified()
	{
		return false;
	}

	internal override bool IsLocked()
	{
		return false;
	}

	internal override ChangeTracker? GetParent()
	{
		return null;
	}

	internal override void SetParent(ChangeTracker? tracker)
	{
	}

	public override string ToString()
	{
		return ResourceStringDecoder.GetString(508144483);
	}

	internal override void Apply(ContentWriter writer)
	{
		PdfName.Dt.WriteTo(writer);
	}
}
