/*
 * Supplies static defaults for one property: a name, one alias, two fallbacks, a target value,
 * flags 24 and a rule object. The rule object parses input through a shared composite provider and
 * converts between two parallel lists and one list of KeyPair items.
 */
using System.Collections.Generic;
using System.Linq;

internal static class DefaultValues5
{
	private sealed class PairCombiner : IContentProvider, ParserBase2
	{
		/// <summary>
		/// Built once and shared by every PairCombiner; Provide only delegates to it.
		/// </summary>
		private static readonly IContentProvider inner = Catalog.Z(new IContentProvider[2]
		{
			CollectionHelper.Z(Catalog.J),
			Catalog.Z(CodecRegistry.M)
		});

		public PairCombiner()
		{
		}

		public INamed Provide(StringSource source)
		{
			return inner.Provide(source);
		}

		/// <summary>
		/// Zips by index, so two lists of three items give three KeyPairs. Any argument that is not
		/// an IExpressionList, or a length mismatch, returns null.
		/// </summary>
		public INamed ZipPairs(INamed[] values)
		{
			IExpressionList firstList = values[0] as IExpressionList;
			IExpressionList secondList = values[1] as IExpressionList;
			if (firstList != null && secondList != null && firstList.Z().Length == secondList.Z().Length)
			{
				INamed[] pairs = new INamed[firstList.Z().Length];
				for (int i = 0; i < pairs.Length; i++)
				{
					pairs[i] = new KeyPair(firstList.Z()[i], secondList.Z()[i]);
				}
				return new IExpressionList(pairs);
			}
			return null;
		}

		/// <summary>
		/// Reverses ZipPairs. OfType skips items that are not KeyPairs, so both output lists always
		/// have the same length. A value that is not a list returns null.
		/// </summary>
		public INamed[] SplitPairs(INamed value)
		{
			IExpressionList list = value as IExpressionList;
			if (list != null)
			{
				IEnumerable<KeyPair> pairs = list.Z().OfType<KeyPair>();
				INamed[] firsts = pairs.Select<KeyPair, INamed>((KeyPair pair) => pair.Z()).ToArray();
				INamed[] seconds = pairs.Select<KeyPair, INamed>((KeyPair pair) => pair.u()).ToArray();
				return new INamed[2]
				{
					new IExpressionList(firsts),
					new IExpressionList(seconds)
				};
			}
			return null;
		}
	}

	public static string DefaultName = ResourceNames.H;

	public static string[] Aliases = new string[1] { ResourceNames.G };

	public static string[] Fallbacks = new string[2] { ResourceNames.q, ResourceNames.c };

	public static IContentProvider DefaultRule = new PairCombiner();

	public static INamed DefaultTarget = CodecRegistry.M;

	public static Level DefaultFlags = (Level)24;
}
