/*
 * A value key made of a ColorMode2 owner, a FormFieldType kind and a double size. Equality and
 * hashing cover all three fields, so the key can index hash-based collections. The two-argument
 * constructor sets the kind to FormFieldType.None.
 */
using System;

internal struct LayoutKey : IEquatable<LayoutKey>
{
	private ColorMode2 owner;

	private FormFieldType kind;

	private double size;

	public LayoutKey(double size, ColorMode2 owner)
	{
		this.size = size;
		this.owner = owner;
		this.kind = FormFieldType.None;
	}

	public LayoutKey(double size, ColorMode2 owner, FormFieldType kind)
	{
		this.size = size;
		this.owner = owner;
		this.kind = kind;
	}

	public ColorMode2 Owner()
	{
		return this.owner;
	}

	public FormFieldType Kind()
	{
		return this.kind;
	}

	public double Size()
	{
		return this.size;
	}

	public bool Equals(LayoutKey other)
	{
		return this == other;
	}

	public override bool Equals(object obj)
	{
		if (obj is LayoutKey key)
		{
			return this.Equals(key);
		}

		return false;
	}

	public override int GetHashCode()
	{
		return HashCombiner.Combine(new int[]
		{
			this.Owner().GetHashCode(),
			this.Kind().GetHashCode(),
			this.Size().GetHashCode()
		});
	}

	public static bool operator ==(LayoutKey left, LayoutKey right)
	{
		// Size is compared with double ==, so a NaN size never equals itself, and a key holding
		// one cannot be found again by lookup.
		return left.Owner() == right.Owner() && left.Kind() == right.Kind() && left.Size() == right.Size();
	}

	public static bool operator !=(LayoutKey left, LayoutKey right)
	{
		return !(left == right);
	}
}
