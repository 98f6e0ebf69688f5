/*
 * Immutable pair of strings. Equals compares each part with IntConverter.Z, and a boxed value of
 * any other type is never equal. The hash code is that of GetLabel, which joins IntConverter.b of
 * both parts with a separator string.
 */
using System;

internal struct StringPair : uy, INamed, IEquatable<StringPair>
{
	private readonly string first;

	private readonly string second;

	public StringPair(string first, string second)
	{
		this.first = first;
		this.second = second;
	}

	public string First()
	{
		return this.first;
	}

	public string Second()
	{
		return this.second;
	}

	public string GetLabel()
	{
		return IntConverter.b(this.first) + ResourceStringDecoder.GetString(508186923) + IntConverter.b(this.second);
	}

	public bool Equals(StringPair other)
	{
		return IntConverter.Z(this.First(), other.First()) && IntConverter.Z(this.Second(), other.Second());
	}

	public override bool Equals(object obj)
	{
		if (!(obj is StringPair))
		{
			return false;
		}
		return this.Equals((StringPair)obj);
	}

	public override int GetHashCode()
	{
		return this.GetLabel().GetHashCode();
	}
}
