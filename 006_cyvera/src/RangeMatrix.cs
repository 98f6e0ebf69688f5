/*
 * Builds a grid of integers from the setting stored under key, where a missing setting falls back
 * to the parent configuration. Tokens starting with 't' select rows and tokens starting with 'c'
 * select columns. A number then assigns its value to the selected rows, columns or their
 * intersections, or becomes the tag when nothing is selected. The min and max queries then scan
 * resolved cell values.
 */
using System;

internal sealed class RangeMatrix : GridBase
{
	protected internal static int NoValue = int.MaxValue;

	public RangeMatrix(int rows, int columns, byte kind)
		: base(rows, columns, kind)
	{
	}

	public RangeMatrix(int rows, int columns, byte kind, ConfigCollection config, string key)
		: base(rows, columns, kind)
	{
		// If the key is absent here, the parent's value is parsed and stored as the tag, and the
		// constructor returns without reading any tokens.
		string text = config.fMFgZ(key);
		if (text == null)
		{
			text = config.GetParent().fMFgZ(key);
			try
			{
				SetTag((object)int.Parse(text));
				return;
			}
			catch (FormatException)
			{
				throw new ArgumentException(ResourceStringDecoder.GetString(508277748) + key + ResourceStringDecoder.GetString(508184973) + text);
			}
		}
		BitHelpers.HeaderTokenizer t = new BitHelpers.HeaderTokenizer(text);
		// num records the current selection: 0 means none, 1 means columns, 2 means rows and 3
		// means both. For example, "t… c… 5" moves num through 2 and 3, so the value 5 goes to
		// each marked row-and-column pair.
		int num = 0;
		bool[] array = null;
		bool[] array2 = null;
		while (t.hkv())
		{
			string text2 = t.Z();
			switch (text2[0])
			{
			case 'c':
				array2 = GridBase.ParseIndexSet(text2, Columns);
				if (num == 2)
				{
					num = 3;
					continue;
				}
				num = 1;
				continue;
			case 't':
				array = GridBase.ParseIndexSet(text2, Rows);
				if (num == 1)
				{
					num = 3;
					continue;
				}
				num = 2;
				continue;
			}
			int num2;
			try
			{
				num2 = int.Parse(text2);
			}
			catch (FormatException)
			{
				throw new ArgumentException(ResourceStringDecoder.GetString(508277748) + key + ResourceStringDecoder.GetString(508184973) + text2);
			}
			switch (num)
			{
			case 0:
				SetTag((object)num2);
				break;
			case 2:
			{
				for (int num6 = array.Length - 1; num6 >= 0; num6--)
				{
					if (array[num6])
					{
						SetRowValue(num6, (object)num2);
					}
				}
				break;
			}
			case 1:
			{
				for (int num4 = array2.Length - 1; num4 >= 0; num4--)
				{
					if (array2[num4])
					{
						SetColumnValue(num4, (object)num2);
					}
				}
				break;
			}
			default:
			{
				for (int num3 = array.Length - 1; num3 >= 0; num3--)
				{
					for (int num5 = array2.Length - 1; num5 >= 0; num5--)
					{
						if (array[num3] && array2[num5])
						{
							SetKeyedValue(num3, num5, (object)num2);
						}
					}
				}
				break;
			}
			}
			// Each number consumes the selection, so the next value applies to the tag unless new
			// 't' or 'c' tokens come first.
			num = 0;
			array = null;
			array2 = null;
		}
		// When GoFgZ() is null, the code counts cells still at state 0. If any exist, the tag
		// comes from the parent configuration; otherwise the tag is taken from cell (0,0) and that
		// cell's own row, column or keyed entry is cleared.
		if (GoFgZ() == null)
		{
			int num7 = 0;
			for (int num8 = rows - 1; num8 >= 0; num8--)
			{
				for (int num9 = columns - 1; num9 >= 0; num9--)
				{
					if (Cells[num8][num9] == 0)
					{
						num7++;
					}
				}
			}
			if (num7 != 0)
			{
				string text3 = config.GetParent().fMFgZ(key);
				try
				{
					SetTag((object)int.Parse(text3));
				}
				catch (FormatException)
				{
					throw new ArgumentException(ResourceStringDecoder.GetString(508277748) + key + ResourceStringDecoder.GetString(508184973) + text3);
				}
			}
			else
			{
				SetTag(GoFgZ(0, 0));
				switch (Cells[0][0])
				{
				case 2:
				{
					for (int num12 = columns - 1; num12 >= 0; num12--)
					{
						if (Cells[0][num12] == 2)
						{
							Cells[0][num12] = 0;
						}
					}
					RowValues[0] = null;
					break;
				}
				case 1:
				{
					for (int num11 = rows - 1; num11 >= 0; num11--)
					{
						if (Cells[num11][0] == 1)
						{
							Cells[num11][0] = 0;
						}
					}
					ColumnValues[0] = null;
					break;
				}
				case 3:
					Cells[0][0] = 0;
					KeyedValues[ResourceStringDecoder.GetString(508277724)] = null;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Starts from the tag, so the result is never below it even when every resolved cell is
	/// smaller.
	/// </summary>
	public int Maximum()
	{
		int num = (int)Tag;
		for (int i = 0; i < Rows; i++)
		{
			for (int j = 0; j < Columns; j++)
			{
				int num2 = (int)ResolveValue(i, j);
				if (num < num2)
				{
					num = num2;
				}
			}
		}
		return num;
	}

	public int Minimum()
	{
		int num = (int)Tag;
		for (int i = 0; i < Rows; i++)
		{
			for (int j = 0; j < Columns; j++)
			{
				int num2 = (int)ResolveValue(i, j);
				if (num > num2)
				{
					num = num2;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Starts at 0, so a column whose values are all negative, or a grid with zero rows, yields 0.
	/// </summary>
	public int MaxInColumn(int column)
	{
		int num = 0;
		for (int i = 0; i < Rows; i++)
		{
			int num2 = (int)ResolveValue(i, column);
			if (num < num2)
			{
				num = num2;
			}
		}
		return num;
	}

	public int MinInColumn(int column)
	{
		// Starts at NoValue, so with zero rows the result is int.MaxValue.
		int num = NoValue;
		for (int i = 0; i < Rows; i++)
		{
			int num2 = (int)ResolveValue(i, column);
			if (num > num2)
			{
				num = num2;
			}
		}
		return num;
	}

	public int MaxInRow(int row)
	{
		int num = 0;
		for (int i = 0; i < Columns; i++)
		{
			int num2 = (int)ResolveValue(row, i);
			if (num < num2)
			{
				num = num2;
			}
		}
		return num;
	}

	public int MinInRow(int row)
	{
		int num = NoValue;
		for (int i = 0; i < Columns; i++)
		{
			int num2 = (int)ResolveValue(row, i);
			if (num > num2)
			{
				num = num2;
			}
		}
		return num;
	}
}
