/*
 * A plane filter that replaces each sample of component 0 with a per-component value from a lookup
 * table taken from the conversion options. With no table, or when d is not 1, blocks pass through
 * to x.UnmapPoint unchanged. The table also supplies the component count and sizes. The positional
 * getters all read the inner source at the offset field rather than at the requested component.
 */
using System;
using System.Text;

internal sealed class LookupTransform : PlaneFilterBase
{
	internal int[] bitMasks;

	internal int offset;

	private Ev lookupTable;

	protected internal LookupTransform(IPointMapper source, ConvertOptions options)
		: base(source, options)
	{
		// The table must be assigned before Initialize, because Dimensions and DimensionSize read
		// it.
		lookupTable = options.AvFgZ();
		Initialize();
	}

	public static IPointMapper Create(IPointMapper source, ConvertOptions options)
	{
		return new LookupTransform(source, options);
	}

	private void Initialize()
	{
		// Construction fails unless d is 1 or 3, while Transform only performs the lookup when d
		// is 1.
		if (d != 1 && d != 3)
		{
			throw new ConversionException(ResourceStringDecoder.GetString(508289676) + d.ToString() + ResourceStringDecoder.GetString(508292463));
		}
		int num = Dimensions;
		bitMasks = new int[num];
		for (int i = 0; i < num; i++)
		{
			// Shift binds looser than minus, so this is 1 << (size − 1). For an 8-bit component
			// the mask is 128, and a table value of 200 becomes 72 after the subtraction below.
			bitMasks[i] = 1 << DimensionSize(i) - 1;
		}
	}

	public override int Dimensions
	{
		get
		{
			if (lookupTable != null)
			{
				return lookupTable.u();
			}
			return ((PlaneView)x).Dimensions;
		}
	}

	public override ImageBuffer Transform(ImageBuffer block, int component)
	{
		if (lookupTable == null)
		{
			return x.UnmapPoint(block, component);
		}
		if (d != 1)
		{
			string text = ResourceStringDecoder.GetString(508292428) + Convert.ToString(d) + ResourceStringDecoder.GetString(508292382);
			Logger.iww().wMFgZ(2, text);
			return x.UnmapPoint(block, component);
		}
		PlaneFilterBase.Z(block);
		// Kind 3 takes the integer path and kind 4 the float path; any other kind throws.
		switch (block.RzFgZ())
		{
		case 3:
		{
			PlaneFilterBase.Z(gim[0], block);
			gim[0] = (ImageRegion)x.MapPoint(gim[0], 0);
			b[0] = (int[])gim[0].RzFgZ();
			int[] array = ((ImageRegion)block).GetData();
			for (int i = 0; i < block.Offset; i++)
			{
				// Each of block.Offset rows reads Columns samples starting at Stride + i × Length.
				// For example, Stride 10, Length 64 and i = 2 start at 138. e[0] is added to each
				// sample before the table lookup.
				int num = gim[0].Stride + i * gim[0].Length;
				int num2 = num + gim[0].Columns;
				int num3 = block.Stride + i * block.Length;
				int num4 = num3;
				int num5 = num;
				while (num5 < num2)
				{
					array[num4] = lookupTable.Z(component, b[0][num5] + e[0]) - bitMasks[component];
					num5++;
					num4++;
				}
			}
			// The enabled flag is copied from the source block read through x.
			block.IsEnabled = gim[0].IsEnabled;
			break;
		}
		case 4:
		{
			PlaneFilterBase.Z(base.C[0], block);
			base.C[0] = (FloatPlane)x.MapPoint(base.C[0], 0);
			D[0] = (float[])base.C[0].RzFgZ();
			float[] array2 = ((FloatPlane)block).FzFgZ();
			for (int i = 0; i < block.Offset; i++)
			{
				int num = base.C[0].Stride + i * base.C[0].Length;
				int num2 = num + base.C[0].Columns;
				int num3 = block.Stride + i * block.Length;
				int num4 = num3;
				int num5 = num;
				while (num5 < num2)
				{
					array2[num4] = lookupTable.Z(component, (int)D[0][num5] + e[0]) - bitMasks[component];
					num5++;
					num4++;
				}
			}
			block.IsEnabled = base.C[0].IsEnabled;
			break;
		}
		default:
			throw new ArgumentException(ResourceStringDecoder.GetString(508292596));
		}
		// After filling, Stride 0 and Length = Columns, so callers index row i from i × Columns.
		block.Stride = 0;
		block.Length = block.Columns;
		return block;
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder(ResourceStringDecoder.GetString(508292568));
		StringBuilder stringBuilder2 = new StringBuilder(ResourceStringDecoder.GetString(508296919) + PlaneFilterBase.gil);
		if (lookupTable != null)
		{
			stringBuilder2.Append(ResourceStringDecoder.GetString(508289997)).Append(Dimensions).Append(ResourceStringDecoder.GetString(508292539))
				.Append(offset);
			for (int i = 0; i < Dimensions; i++)
			{
				stringBuilder2.Append(PlaneFilterBase.gil).Append(ResourceStringDecoder.GetString(508292491)).Append(i)
					.Append(ResourceStringDecoder.GetString(508184828))
					.Append(lookupTable.hnc(i))
					.Append(ResourceStringDecoder.GetString(508292506))
					.Append(lookupTable.Z(i) ? ResourceStringDecoder.GetString(508292219) : ResourceStringDecoder.GetString(508292198));
			}
		}
		else
		{
			stringBuilder2.Append(ResourceStringDecoder.GetString(508292174));
		}
		stringBuilder.Append(ConvertOptions.Z(ResourceStringDecoder.GetString(508296919), stringBuilder2));
		return stringBuilder.Append(']').ToString();
	}

	/// <summary>
	/// In the lookup path the block passed in is itself filled and returned.
	/// </summary>
	public override ImageBuffer TransformCopy(ImageBuffer block, int component)
	{
		return Transform(block, component);
	}

	public override int DimensionSize(int component)
	{
		if (lookupTable != null)
		{
			return lookupTable.hnc(component);
		}
		return ((PlaneView)x).DimensionSize(component);
	}

	/// <summary>
	/// These getters ignore component. offset is an internal field that defaults to 0 and is never
	/// assigned in this class.
	/// </summary>
	public override int GetFirst(int component)
	{
		return Inner.GetFirst(offset);
	}

	public override int GetLast(int component)
	{
		return Inner.GetLast(offset);
	}

	public override int GetFirstAt(int tile, int component)
	{
		return Inner.GetFirstAt(tile, offset);
	}

	public override int GetLastAt(int tile, int component)
	{
		return Inner.GetLastAt(tile, offset);
	}

	public override int GetStride(int component)
	{
		return Inner.GetStride(offset);
	}

	public override int GetOffset(int component)
	{
		return Inner.GetOffset(offset);
	}

	public override int GetWidth(int component)
	{
		return Inner.GetWidth(offset);
	}

	public override int GetSize(int component)
	{
		return Inner.GetSize(offset);
	}
}
