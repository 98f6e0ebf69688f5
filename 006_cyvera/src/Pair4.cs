/*
 * An immutable pair with value equality: two pairs are equal when both members match under their
 * types' default comparers. The hash code mixes both member hashes. ToString fills a fixed format
 * with each member's text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class Pair4<T0, T1>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T0 first;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T1 second;

	[DebuggerHidden]
	public Pair4(T0 first, T1 second)
	{
		this.first = first;
		this.second = second;
	}

	public T0 First()
	{
		return first;
	}

	public T1 Second()
	{
		return second;
	}

	[DebuggerHidden]
	public override bool Equals(object obj)
	{
		Pair4<T0, T1> other = obj as Pair4<T0, T1>;
		// The same reference is equal at once; null or a different type gives false.
		if ((object)this != other)
		{
			return other != null && EqualityComparer<T0>.Default.Equals(first, other.first) && EqualityComparer<T1>.Default.Equals(second, other.second);
		}
		return true;
	}

	[DebuggerHidden]
	public override int GetHashCode()
	{
		// In an unchecked context the multiply and add wrap on overflow instead of throwing.
		return ((2139791358 + EqualityComparer<T0>.Default.GetHashCode(first)) * -1521134295) + EqualityComparer<T1>.Default.GetHashCode(second);
	}

	[DebuggerHidden]
	public override string ToString()
	{
		string format = ResourceStringDecoder.GetString(508187964);
		object[] args = new object[2];
		T0 firstValue = first;
		// A null member is passed as null, which string.Format renders as empty text.
		args[0] = ((firstValue != null) ? firstValue.ToString() : null);
		T1 secondValue = second;
		args[1] = ((secondValue != null) ? secondValue.ToString() : null);
		return string.Format((IFormatProvider)null, format, args);
	}
}
