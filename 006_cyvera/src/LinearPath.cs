/*
 * Filters a run of (entry, value) points so that the kept ones rise in both entry and value and
 * have strictly falling slopes. It then stores the kept points' slopes and positions beside full
 * copies of the input. The constructor passes base data on and then calls Compute, which does all
 * the work. The caller's entries array is changed in place, and dropped points are left negated.
 */
using System;

internal sealed class LinearPath : SolutionBase
{
	public DataSource Source;

	public int RowCount;

	public int BasisCount;

	public int[] Entries;

	public double[] Costs;

	public float[] Ratios;

	public int[] Positions;

	public bool[] Flags;

	public int Phase;

	public int Status;

	public LinearPath()
	{
	}

	public LinearPath(int first, int second, int third, byte[] data, int[] entries, double[] values, bool[] flags, int count, bool keepLast)
		: base(first, second, third, data)
	{
		Compute(entries, values, flags, count, keepLast);
	}

	public void Compute(int[] entries, double[] values, bool[] flags, int count, bool keepLast)
	{
		int num = 0;
		// Leading entries of zero or less are never considered; num marks the first positive one.
		while (num < count && entries[num] <= 0)
		{
			num++;
		}
		int num2 = count - num;
		float lastRatio = 0f;
		while (true)
		{
			bool restart = false;
			int num3 = -1;
			for (int i = num; i < count; i++)
			{
				int num4;
				double num5;
				if (entries[i] < 0)
				{
					continue;
				}
				if (num3 >= 0)
				{
					num4 = entries[i] - entries[num3];
					num5 = values[i] - values[num3];
				}
				else
				{
					num4 = entries[i];
					num5 = values[i];
				}
				if (num5 < 0.0 || (num5 == 0.0 && num4 > 0))
				{
					entries[i] = -entries[i];
					num2--;
					continue;
				}
				float num6 = (float)(num5 / (double)num4);
				// A non-rising entry, or a slope that is not below the last kept one, drops the
				// previous point and rescans from the start. E.g. entries 1,2,3 with values
				// 10,15,30: slopes 10,5,15 drop index 1, then slopes 10,10 drop index 0, leaving
				// only index 2.
				if (num3 >= 0 && (num4 <= 0 || num6 >= lastRatio))
				{
					entries[num3] = -entries[num3];
					num2--;
					restart = true;
					break;
				}
				lastRatio = num6;
				num3 = i;
			}
			if (!restart)
			{
				break;
			}
		}
		// keepLast restores the final point even after it was dropped; its slope is not checked
		// again.
		if (keepLast && count > 0 && entries[count - 1] < 0)
		{
			entries[count - 1] = -entries[count - 1];
			num2++;
		}
		RowCount = count;
		BasisCount = num2;
		Entries = new int[count];
		Costs = new double[count];
		Ratios = new float[num2];
		Positions = new int[num2];
		if (flags != null)
		{
			Flags = new bool[count];
			Array.Copy(flags, 0, Flags, 0, count);
		}
		else
		{
			Flags = null;
		}
		Array.Copy(entries, 0, Entries, 0, count);
		int num7 = num;
		int num8 = -1;
		int num9 = 0;
		while (num7 < count)
		{
			if (entries[num7] > 0)
			{
				Costs[num7] = values[num7];
				if (num8 < 0)
				{
					Ratios[num9] = (float)(values[num7] / (double)entries[num7]);
				}
				else
				{
					Ratios[num9] = (float)((values[num7] - values[num8]) / (double)(entries[num7] - entries[num8]));
				}
				Positions[num9] = num7;
				num9++;
				num8 = num7;
			}
			else
			{
				Costs[num7] = -1.0;
				Entries[num7] = -Entries[num7];
			}
			num7++;
		}
	}

	public override string ToString()
	{
		return base.ToString() + ResourceStringDecoder.GetString(508053682) + BasisCount + ResourceStringDecoder.GetString(508053637) + RowCount + ResourceStringDecoder.GetString(508053656) + Phase + ResourceStringDecoder.GetString(508054384) + Status + ResourceStringDecoder.GetString(508054352) + ((SourceModel)Source).D;
	}
}
