/*
 * Converts a colour to hue, saturation and lightness through SkiaSharp, replaces or multiplies one
 * of those three components, and rebuilds a colour with the standard HSL-to-RGB formula. Every
 * adjuster follows the same ToHsl, change, ToArgb path, so the clamping setters keep each
 * component in [0,1] before conversion. Blend instead mixes two colours channel by channel, and
 * results are built from three channel bytes only.
 */
using SkiaSharp;

internal static class ColorBlender
{
	/// <summary>
	/// Holds each component on a 0-to-1 scale, and every setter clamps: a scaled value of 0.7 × 2
	/// is stored as 1.0, and a negative value is stored as 0.
	/// </summary>
	private sealed class HslColor
	{
		private double hue;
		private double saturation;
		private double lightness;

		public HslColor()
		{
			hue = 0.0;
			saturation = 0.0;
			lightness = 0.0;
		}

		public double Hue()
		{
			return hue;
		}

		public void Hue(double value)
		{
			hue = value;
			hue = ((hue > 1.0) ? 1.0 : ((hue < 0.0) ? 0.0 : hue));
		}

		public double Saturation()
		{
			return saturation;
		}

		public void Saturation(double value)
		{
			saturation = value;
			saturation = ((saturation > 1.0) ? 1.0 : ((saturation < 0.0) ? 0.0 : saturation));
		}

		public double Lightness()
		{
			return lightness;
		}

		public void Lightness(double value)
		{
			lightness = value;
			lightness = ((lightness > 1.0) ? 1.0 : ((lightness < 0.0) ? 0.0 : lightness));
		}
	}

	public static ArgbColor SetHue(ArgbColor color, double value)
	{
		HslColor hsl = ToHsl(color);
		hsl.Hue(value);
		return ToArgb(hsl);
	}

	public static ArgbColor ScaleSaturation(ArgbColor color, double factor)
	{
		HslColor hsl = ToHsl(color);
		hsl.Lightness(hsl.Lightness() * factor);
		return ToArgb(hsl);
	}

	public static ArgbColor SetSaturation(ArgbColor color, double value)
	{
		HslColor hsl = ToHsl(color);
		hsl.Saturation(value);
		return ToArgb(hsl);
	}

	public static ArgbColor ScaleSaturation2(ArgbColor color, double factor)
	{
		HslColor hsl = ToHsl(color);
		hsl.Saturation(hsl.Saturation() * factor);
		return ToArgb(hsl);
	}

	public static ArgbColor SetLightness(ArgbColor color, double value)
	{
		HslColor hsl = ToHsl(color);
		hsl.Lightness(value);
		return ToArgb(hsl);
	}

	public static ArgbColor ScaleLightness(ArgbColor color, double factor)
	{
		HslColor hsl = ToHsl(color);
		hsl.Lightness(hsl.Lightness() * factor);
		return ToArgb(hsl);
	}

	private static ArgbColor ToArgb(HslColor hsl)
	{
		double result = 0.0;
		double result2 = 0.0;
		double result3 = 0.0;
		// Zero lightness gives 0 in every channel, whatever the other components are. Zero
		// saturation gives a grey whose channels all equal the lightness.
		if (hsl.Lightness() == 0.0)
		{
			double num = (result3 = 0.0);
			result2 = num;
			result = num;
		}
		else if (hsl.Saturation() == 0.0)
		{
			result3 = (result2 = (result = hsl.Lightness()));
		}
		else
		{
			// Worked case with hue 1/3, saturation 1 and lightness 0.5: num2 = 0.5 × 2 = 1 and
			// num3 = 0. The hues 2/3, 1/3 and 0 then fall in the last, second and first bands,
			// giving channels 0, 1 and 0, which become bytes 0, 255 and 0.
			double num2 = ((hsl.Lightness() <= 0.5) ? (hsl.Lightness() * (1.0 + hsl.Saturation())) : (hsl.Lightness() + hsl.Saturation() - hsl.Lightness() * hsl.Saturation()));
			double num3 = 2.0 * hsl.Lightness() - num2;
			double[] array = new double[3]
			{
				hsl.Hue() + 1.0 / 3.0,
				hsl.Hue(),
				hsl.Hue() - 1.0 / 3.0
			};
			double[] array2 = new double[3];
			for (int i = 0; i < 3; i++)
			{
				// The ±1/3 offsets can leave [0,1], so each is wrapped by one before the four
				// bands are tested.
				if (array[i] < 0.0)
				{
					array[i]++;
				}
				if (array[i] > 1.0)
				{
					array[i]--;
				}
				if (6.0 * array[i] < 1.0)
				{
					array2[i] = num3 + (num2 - num3) * array[i] * 6.0;
				}
				else if (2.0 * array[i] < 1.0)
				{
					array2[i] = num2;
				}
				else if (3.0 * array[i] < 2.0)
				{
					array2[i] = num3 + (num2 - num3) * (2.0 / 3.0 - array[i]) * 6.0;
				}
				else
				{
					array2[i] = num3;
				}
			}
			result = array2[0];
			result2 = array2[1];
			result3 = array2[2];
		}
		// The byte cast truncates, so 1.0 becomes 255 and 0.999 becomes 254.
		return new ArgbColor((byte)(255.0 * result), (byte)(255.0 * result2), (byte)(255.0 * result3));
	}

	private static HslColor ToHsl(ArgbColor color)
	{
		HslColor hsl = new HslColor();
		SKColor sKColor = new SKColor(color.u(), color.C(), color.y(), color.Z());
		sKColor.ToHsl(out var h, out var s, out var l);
		// SKColor.ToHsl reports hue in degrees and saturation and lightness in percent, so these
		// divisions put all three on the 0-to-1 scale.
		hsl.Hue((double)h / 360.0);
		hsl.Saturation((double)s / 100.0);
		hsl.Lightness((double)l / 100.0);
		return hsl;
	}

	public static ArgbColor Blend(ArgbColor first, ArgbColor second, double weight)
	{
		// The first colour gets weight and the second gets 1 − weight. With weight 0.25, values
		// 200 and 100 give 50 + 75 = 125, which the byte cast then truncates.
		byte red = (byte)((double)(int)first.u() * weight + (double)(int)second.u() * (1.0 - weight));
		byte green = (byte)((double)(int)first.C() * weight + (double)(int)second.C() * (1.0 - weight));
		byte blue = (byte)((double)(int)first.y() * weight + (double)(int)second.y() * (1.0 - weight));
		return new ArgbColor(red, green, blue);
	}
}
