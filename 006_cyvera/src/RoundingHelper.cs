/*
 * Rounding helpers that scale a value, truncate or round it, then scale back. The carry variants
 * add each call's leftover to the next call's value, so the error does not build up over a run of
 * calls.
 */
using System;

internal static class RoundingHelper
{
	public static double RoundToHalf(double value)
	{
		double fraction = value - (double)(int)value;
		// A fraction below 0.4 is dropped, 0.4 up to 0.9 becomes .5, and 0.9 or more becomes the
		// next whole number; for example, 2.45 gives 2.5, 2.95 gives 3.0 and 2.3 gives 2.0. The
		// int cast truncates toward zero, so negative values get a negative fraction and no
		// adjustment; for example, -2.7 gives -2.0.
		double adjustment = ((fraction >= 0.4000000059604645) ? ((fraction >= 0.8999999761581421) ? 1.0 : 0.5) : 0.0);
		return (double)(int)value + adjustment;
	}

	public static double RoundDown(double scale, double value)
	{
		// Truncates toward zero at the given scale; for example, scale 100 turns 1.239 into 1.23
		// and -1.239 into -1.23. value * scale must fit in an int.
		return (double)(int)(value * scale) / scale;
	}

	public static double RoundWithMode(double scale, double value, MidpointRounding mode)
	{
		return Math.Round(value * scale, mode) / scale;
	}

	public static double RoundWithCarry(double scale, double value, ref double carry)
	{
		value += carry;
		// For example, with scale 10, 0.26 gives 0.2 with carry 0.06. The next 0.26 then becomes
		// 0.32, which gives 0.3 with carry 0.02.
		double result = (double)(int)(value * scale) / scale;
		carry = value - result;
		return result;
	}

	public static double RoundWithCarryAndMode(double scale, double value, MidpointRounding mode, ref double carry)
	{
		value += carry;
		// Rounding, unlike truncation, can overshoot, so the carry may be negative; for example,
		// with scale 1, 2.6 rounded away from zero gives 3 with carry -0.4.
		double result = Math.Round(value * scale, mode) / scale;
		carry = value - result;
		return result;
	}
}
