/*
 * Holds an owner, a list pre-filled with count Vi objects each built with this group, and a scale
 * that starts at 0.
 */
using System.Collections.Generic;

internal sealed class ItemGroup
{
	private readonly Fi owner;

	private readonly IList<Vi> items;

	private double scale;

	public ItemGroup(Fi owner, int count)
	{
		this.owner = owner;
		this.items = new List<Vi>();
		for (int i = 0; i < count; i++)
		{
			this.GetItems().Add(new Vi(this));
		}
	}

	public Fi GetOwner()
	{
		return this.owner;
	}

	public IList<Vi> GetItems()
	{
		return this.items;
	}

	public double GetScale()
	{
		return this.scale;
	}

	public void SetScale(double value)
	{
		this.scale = value;
	}
}
