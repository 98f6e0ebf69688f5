/*
 * Holds the default label, parser, empty value and Level.Normal kind as shared statics. The parser
 * reads a run of ranges, each with optional start and end numbers, and ends with a mapped value.
 */
using System.Collections.Generic;

internal static class ExpressionDefaults
{
	public static string DefaultLabel = ResourceNames.fA;

	public static IContentProvider DefaultParser = new RangePairParser();

	public static INamed EmptyValue = CodecRegistry.FA;

	public static Level DefaultKind = Level.Normal;

	private sealed class RangePairParser : IContentProvider
	{
		/// <summary>
		/// Loops until source.jtj() returns true. Each pass reads either an F2.hng range with two
		/// optional numbers and a trailing comma, or a mapped value, which ends the list and builds
		/// the CompositeName.
		/// </summary>
		public INamed Provide(StringSource source)
		{
			z0 mapped = null;
			List<INamed> list = new List<INamed>();
			while (!source.jtj())
			{
				Ry range = F2.hng(source);
				char ch = CharLookup.u(source);
				if (range != null)
				{
					double? start = EL.Z(source);
					ch = CharLookup.u(source);
					double? end = EL.Z(source);
					ch = CharLookup.u(source);
					// If only one of the two numbers parses, or the char after them is not ',',
					// the loop breaks and null is returned.
					if (start.HasValue != end.HasValue || ch != ',')
					{
						break;
					}
					CharLookup.C(source);
					KeyPair? value = null;
					if (start.HasValue)
					{
						ColorValue2 first = new ColorValue2(start.Value, default(ColorValue2.ColorSpace));
						ColorValue2 second = new ColorValue2(end.Value, default(ColorValue2.ColorSpace));
						value = new KeyPair(first, second);
					}
					list.Add(new gy(range, value));
					continue;
				}
				mapped = TokenReader.ReadMappedValue<z0>(source, i2.j);
				if (mapped != null)
				{
					return new CompositeName(list.ToArray(), mapped);
				}
				break;
			}
			// Reached when input runs out or a step fails; any ranges already read are discarded.
			return null;
		}
	}
}
