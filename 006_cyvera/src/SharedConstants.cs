/*
 * Parses a comma-separated list of layers, where each layer holds up to seven parts plus a color
 * that may only close the list, and converts between that composite value and eight per-part
 * values. Provide builds an ICompositeExpression from a list of CompoundType layers and an
 * optional color. Split breaks it into seven per-part lists plus the color. Combine zips those
 * eight values back into layers, so Split's output is meant to be fed to Combine. Parts that no
 * layer has are reported through KeyWrapper fallbacks from CodecRegistry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal static class SharedConstants
{
    public static string DefaultKey = ResourceNames.G;

    /// <summary>
    /// One SequenceParser instance, created when the class is first used and exposed only through
    /// IContentProvider.
    /// </summary>
    public static IContentProvider Parser = new SequenceParser();

    public static INamed EmptyValue;

    public static Level DefaultMode = (Level)24;

    public static string[] KeywordList = new string[8]
    {
        ResourceNames.N,
        ResourceNames.H,
        ResourceNames.v,
        ResourceNames.A,
        ResourceNames.I,
        ResourceNames.E,
        ResourceNames.x,
        ResourceNames.d
    };

    private sealed class SequenceParser : ParserBase2, IContentProvider
    {
        public SequenceParser()
        {
        }

        /// <summary>
        /// Reads layers until jtj() reports true or a color has been read; a failed separator makes
        /// the whole parse return null rather than a partial list.
        /// </summary>
        public INamed Provide(StringSource source)
        {
            char c = CharLookup.u(source);
            List<CompoundType> list = new List<CompoundType>();
            INamed result = null;
            // Reading a color sets result and ends the loop after its layer is stored, so a color
            // can only appear in the last layer.
            while (!source.jtj() && result == null)
            {
                if (list.Count > 0)
                {
                    // Every layer after the first must be preceded by a comma. Any other character
                    // rejects the whole input.
                    if (c != ',')
                    {
                        return null;
                    }
                    c = CharLookup.C(source);
                }

                INamed mappedValue = null;
                INamed firstBox = null;
                INamed secondBox = null;
                KeyPair? position = null;
                CompositeKey size = null;
                IPrefix prefix = null;
                BlendedName blend = null;
                int start;
                // Each pass tries every part not yet found, so a layer's parts may come in any
                // order. The loop stops on the first pass in which jtk() is unchanged, meaning
                // nothing more was consumed.
                do
                {
                    start = source.jtk();
                    if (prefix == null)
                    {
                        prefix = PrefixReader.hng(source);
                        if (prefix == null)
                        {
                            prefix = (TokenReader.ConsumeLiteral(source, Keyword.n) ? new EmptyElement() : null) as IPrefix;
                        }

                        c = CharLookup.u(source);
                    }

                    if (!position.HasValue)
                    {
                        position = ValueReader.kzr(source);
                        c = CharLookup.u(source);
                        // A size is only recognised directly after a position and a '/', e.g. "pos
                        // / size". A size without a position is never read.
                        if (c == '/' && size == null)
                        {
                            c = CharLookup.C(source);
                            size = ValueReader.kzs(source);
                            c = CharLookup.u(source);
                        }
                    }

                    if (blend == null)
                    {
                        blend = PrefixReader.hnf(source);
                        c = CharLookup.u(source);
                    }

                    if (mappedValue == null)
                    {
                        mappedValue = TokenReader.ReadMappedValue<Zn>(source, ExpressionTable.P);
                        c = CharLookup.u(source);
                    }

                    if (firstBox == null)
                    {
                        firstBox = TokenReader.ReadMappedValue<bn>(source, ExpressionTable.e);
                        c = CharLookup.u(source);
                    }

                    if (secondBox == null)
                    {
                        secondBox = TokenReader.ReadMappedValue<bn>(source, ExpressionTable.e);
                        c = CharLookup.u(source);
                    }

                    if (result == null)
                    {
                        result = (INamed)ColorParser.ReadColor(source);
                        c = CharLookup.u(source);
                    }
                }
                while (start != source.jtk());

                // The layer is stored even when no part was recognised, in which case all its
                // parts are null.
                list.Add(new CompoundType(prefix, (INamed)position, size, blend, mappedValue, firstBox, secondBox));
            }

            // If no layer carried a color, a KeyWrapper around CodecRegistry.u stands in as the
            // color.
            return new ICompositeExpression(new IExpressionList(Enumerable.ToArray(Enumerable.OfType<INamed>(list))), result ?? (INamed)new KeyWrapper(CodecRegistry.u));
        }

        /// <summary>
        /// Expects the eight-slot layout that Split produces: slots 0 to 6 are per-part lists and
        /// slot 7 is the color. Returns null only when both the color and every list are absent.
        /// </summary>
        public INamed Combine(INamed[] values)
        {
            IExpressionList first = AsList(values[0]);
            INamed color = values[7];
            IExpressionList second = AsList(values[1]);
            IExpressionList third = AsList(values[2]);
            IExpressionList fourth = AsList(values[3]);
            IExpressionList fifth = AsList(values[4]);
            IExpressionList sixth = AsList(values[5]);
            IExpressionList seventh = AsList(values[6]);
            INamed combined = Zip(first, fifth, seventh, second, sixth, fourth, third);
            if (color != null || combined != null)
            {
                return new ICompositeExpression(combined, color);
            }

            return null;
        }

        private static IExpressionList AsList(INamed value)
        {
            // A KeyWrapper (the fallback that Extract emits) becomes an empty list. Any value that
            // is neither a list nor a KeyWrapper becomes null and counts as zero layers.
            return value as IExpressionList ?? ((value is KeyWrapper) ? new IExpressionList(null) : null);
        }

        /// <summary>
        /// Each slot selects one part from every layer, using the fallback from CodecRegistry when
        /// no layer has that part. Any value that is not an ICompositeExpression gives null.
        /// </summary>
        public INamed[] Split(INamed value)
        {
            if (value is ICompositeExpression composite)
            {
                return new INamed[8]
                {
                    Extract(composite, part => part.First(), CodecRegistry.C),
                    Extract(composite, part => part.Second(), CodecRegistry.M),
                    Extract(composite, part => part.Third(), CodecRegistry.e),
                    Extract(composite, part => part.Fourth(), CodecRegistry.b),
                    Extract(composite, part => part.Fifth(), CodecRegistry.p),
                    Extract(composite, part => part.Sixth(), CodecRegistry.m),
                    Extract(composite, part => part.Seventh(), CodecRegistry.k),
                    composite.Z()
                };
            }

            return null;
        }

        private static INamed Zip(IExpressionList first, IExpressionList fifth, IExpressionList seventh, IExpressionList second, IExpressionList sixth, IExpressionList fourth, IExpressionList third)
        {
            // The longest list sets the layer count. For example, lengths 3, 1 and 0 give three
            // layers, and ItemAt fills the missing items of the shorter lists with null.
            int count = MaxLength(new IExpressionList[7] { first, fifth, seventh, second, third, fourth, sixth });
            if (count > 0)
            {
                INamed[] array = new INamed[count];
                for (int i = 0; i < count; i++)
                {
                    array[i] = new CompoundType(ItemAt(first, i), ItemAt(second, i), ItemAt(third, i), ItemAt(fourth, i), ItemAt(fifth, i), ItemAt(sixth, i), ItemAt(seventh, i));
                }

                return new IExpressionList(array);
            }

            return null;
        }

        private static int MaxLength(IExpressionList[] lists)
        {
            int count = 0;
            foreach (IExpressionList list in lists)
            {
                count = Math.Max(count, list?.fyFgZ() ?? 0);
            }

            return count;
        }

        private static INamed ItemAt(IExpressionList list, int index)
        {
            // An index past the end of the list, or a null list, gives null rather than throwing.
            if (list != null && index < list.Z().Length)
            {
                return list.Z()[index];
            }

            return null;
        }

        /// <summary>
        /// For two layers that both lack a size, every selected item is null, so the slot becomes
        /// KeyWrapper(fallback) instead of a list of nulls.
        /// </summary>
        private static INamed Extract(ICompositeExpression composite, Func<CompoundType, INamed> selector, INamed fallback)
        {
            if (composite.u() is IExpressionList list)
            {
                IEnumerable<INamed> enumerable = Enumerable.Select(Enumerable.OfType<CompoundType>((System.Collections.IEnumerable)list.Z()), selector);
                if (Enumerable.Any(enumerable, (INamed item) => item != null))
                {
                    return new IExpressionList(Enumerable.ToArray(enumerable));
                }
            }

            return new KeyWrapper(fallback);
        }
    }
}
