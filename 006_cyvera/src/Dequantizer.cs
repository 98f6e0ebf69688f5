/*
 * Post-processes image buffers per component after passing them through x.MapPoint, and accepts d
 * only when it is 1 or 3. Dequantize handles two buffer kinds. Kind 3 has every integer sample
 * rewritten in place from a range of 2 raised to the component's Lookup value. Kind 4 is logged
 * and cast to FloatPlane. Any other kind is returned unchanged and unmapped. ToString describes d
 * and, for each component, its SeekSize and Seek.
 */
using System;
using System.Text;

internal sealed class Dequantizer : PlaneFilterBase {

	internal Dequantizer(IPointMapper mapper, ConvertOptions options) : base(mapper, options) {
		// Checking inside the constructor means an instance never exists with an unsupported d.
		Validate();
	}

	public static IPointMapper Create(IPointMapper mapper, ConvertOptions options) {
		return new Dequantizer(mapper, options);
	}

	/// <summary>
	/// Any d other than 1 or 3 is logged at level 3 and then throws ConversionException with the
	/// same message.
	/// </summary>
	private void Validate() {
		if (d != 1 && d != 3) {
			string message = ResourceStringDecoder.GetString(508289661) + (d).ToString() + ResourceStringDecoder.GetString(508289538);
			Logger.iww().wMFgZ(3, message);
			throw new ConversionException(message);
		}
	}

	public override ImageBuffer Dequantize(ImageBuffer buffer, int component) {
		int sample, i;
		ImageRegion region;
		double range;
		int kind = buffer.RzFgZ();
		// The component's Lookup value is the exponent: a value of 8 gives a range of 256.
		range = Math.Pow(2d, ((PlaneView)x).Lookup(component));
		// With range 256 the offset is 96; the (int) casts below truncate, so a range of 1 gives a
		// half of 0 and an offset of 0.
		double offset = range * 0.375;
		if (kind == 3) {
			region = (ImageRegion) x.MapPoint(buffer, component);
			// Each sample becomes ((s + half − offset) × 2) − half. With range 256, s = 10 gives
			// 138, 42, 84 and then −44, which is 2s − 64.
			for (i = 0; i < region.Data.Length; i++) {
				sample = region.Data[i];
				sample += (int) (range / 2d);
				sample -= (int) offset;
				sample *= 2;
				sample -= (int) (range / 2d);
				region.Data[i] = sample;
			}
			buffer = region;
		} else if (kind == 4) {
			Logger.iww().wMFgZ(2, ResourceStringDecoder.GetString(508289561));
			buffer = (FloatPlane) x.MapPoint(buffer, component);
		}
		// For any other kind the buffer passed in is returned as it was, with no mapping.
		return buffer;
	}
    public override ImageBuffer DequantizeDefault(ImageBuffer buffer, int component) {
        return Dequantize(buffer, component);
    }
    public override String ToString() {
		int i;
		StringBuilder header = new StringBuilder(ResourceStringDecoder.GetString(508289997)).Append(Convert.ToString(d));
		StringBuilder components = new StringBuilder();
		// One entry per component from 0 to d − 1, each closed by ')' and the gil separator.
		for (i = 0; i < d; i++)
			components.Append(ResourceStringDecoder.GetString(508296919)).Append(ResourceStringDecoder.GetString(508289731)).Append(Convert.ToString(i)).Append(ResourceStringDecoder.GetString(508289748)).Append(((PlaneView)x).SeekSize(i)).Append(ResourceStringDecoder.GetString(508184828)).Append(((PlaneView)x).Seek(i)).Append(')').Append(PlaneFilterBase.gil);
		StringBuilder result = new StringBuilder(ResourceStringDecoder.GetString(508289710));
		result.Append(header).Append(PlaneFilterBase.gil);
		result.Append(components).Append(ResourceStringDecoder.GetString(508296919));
		return result.Append(']').ToString();
	}

}
