/*
 * An attribute for properties only, not inherited by overrides, that carries a name set by its
 * constructor and read through GetName.
 */
using System;

[AttributeUsage(AttributeTargets.Property, Inherited = false)]
internal sealed class PropertyNameAttribute : Attribute
{
	private string name;

	public PropertyNameAttribute(string name)
	{
		SetName(name);
	}

	public string GetName()
	{
		return name;
	}

	private void SetName(string name)
	{
		this.name = name;
	}
}
