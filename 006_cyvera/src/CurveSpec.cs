/*
 * Holds stop positions with integer weights in strictly increasing order, closed by an implicit
 * final stop at the positive BaseValue. AddStop appends stops, grows both arrays by five when full
 * and keeps a running TotalWeight; the getters report the implicit stop for any index at or past
 * Count.
 */
using System;

internal sealed class CurveSpec
{
	internal float BaseValue;
	internal int Count;
	/// <summary>
	/// Starts at 1 for the implicit final stop, and each AddStop adds 1 plus its weight; for
	/// example, stops weighted 2 and 0 give 1 + 3 + 1 = 5.
	/// </summary>
	internal int TotalWeight = 1;
	internal float[] Positions = new float[10];
	internal int[] Weights = new int[10];

	public CurveSpec(float baseValue)
	{
		if (baseValue <= 0f)
		{
			throw new ArgumentException(ResourceStringDecoder.GetString(508065803));
		}
		this.BaseValue = baseValue;
	}

	public float GetBaseValue()
	{
		return this.BaseValue;
	}

	public int GetTotalWeight()
	{
		return this.TotalWeight;
	}

	public int GetCount()
	{
		// Includes the implicit final stop, so a new instance reports 1.
		return this.Count + 1;
	}

	public float GetPosition(int index)
	{
		if (index >= this.Count)
		{
			return this.BaseValue;
		}
		return this.Positions[index];
	}

	public int GetWeight(int index)
	{
		if (index >= this.Count)
		{
			return 0;
		}
		return this.Weights[index];
	}

	public void AddStop(float pos, int weight)
	{
		if (pos <= 0f)
		{
			throw new ArgumentException(ResourceStringDecoder.GetString(508065986));
		}
		if (weight < 0)
		{
			throw new ArgumentException(ResourceStringDecoder.GetString(508065960));
		}
		// Positions must rise strictly, so an equal position is rejected too.
		if (this.Count > 0 && this.Positions[this.Count - 1] >= pos)
		{
			throw new ArgumentException(ResourceStringDecoder.GetString(508065947));
		}
		if (this.Positions.Length == this.Count)
		{
			float[] oldPositions = this.Positions;
			int[] oldWeights = this.Weights;
			this.Positions = new float[this.Positions.Length + 5];
			this.Weights = new int[this.Weights.Length + 5];
			Array.Copy(oldPositions, 0, this.Positions, 0, this.Count);
			Array.Copy(oldWeights, 0, this.Weights, 0, this.Count);
		}
		this.Positions[this.Count] = pos;
		this.Weights[this.Count] = weight;
		this.Count++;
		this.TotalWeight += 1 + weight;
	}
}
