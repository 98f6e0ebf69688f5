/*
 * An immutable token holding kind, code, flags, an optional limit, its characters, a weight and a
 * factor that defaults to 1.0. ToString rebuilds the text from the characters.
 */
using System.Collections.Generic;

internal readonly struct TextToken
{
	public TextToken(int kind, int code, int flags, int? limit, char[] chars, double weight, double factor = 1.0)
	{
		this.kind = kind;
		this.code = code;
		this.flags = flags;
		this.limit = limit;
		this.chars = chars;
		this.weight = weight;
		this.factor = factor;
	}

	public int GetKind()
	{
		return this.kind;
	}

	public int GetCode()
	{
		return this.code;
	}

	public int GetFlags()
	{
		return this.flags;
	}

	public int? GetLimit()
	{
		return this.limit;
	}

	/// <summary>
	/// Returns the array given to the constructor, not a copy, so changes made through it show
	/// through despite the readonly struct.
	/// </summary>
	public char[] GetChars()
	{
		return this.chars;
	}

	public IEnumerable<int> EnumerateIndices()
	{
		return CharClass2.Z(this.GetChars(), 0);
	}

	public double GetWeight()
	{
		return this.weight;
	}

	public double GetFactor()
	{
		return this.factor;
	}

	/// <summary>
	/// True only for code 32, the value of ' ', when flags is exactly 1.
	/// </summary>
	public bool IsSpace()
	{
		return this.GetCode() == 32 && this.GetFlags() == 1;
	}

	public override string ToString()
	{
		return new string(this.GetChars());
	}

	private readonly int kind;

	private readonly int code;

	private readonly int flags;

	private readonly int? limit;

	private readonly char[] chars;

	private readonly double weight;

	private readonly double factor;
}
