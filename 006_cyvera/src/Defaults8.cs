/// <summary>
/// Defaults with a composite reader, a null fallback, mode 0x18 and three resource names.
/// CompositeCodec hands Provide to one shared TripleReader. Its Combine needs at least three values
/// and packs the first three into a ContentGroup, returning null only when all three are null.
/// Split returns null for anything that is not a ContentGroup. TripleReader repeats passes over the
/// source, trying a color, a token and a mapped value for each slot still null and calling
/// CharLookup.u after each try. It stops when a pass leaves source.jtk() unchanged, so the three
/// parts may appear in any order, and a part never found stays null.
/// </summary>
internal static class Defaults8 {
    public static string DefaultName = ResourceNames.qA;
    public static IContentProvider Reader = new CompositeCodec();
    public static INamed Fallback = null;
    public static Level Mode = (Level) 0x18;

    public static string[] Names = { ResourceNames.cA, ResourceNames.XA, ResourceNames.AA };

    private sealed class CompositeCodec : ParserBase2, IContentProvider {
        private static readonly IContentProvider innerReader = new TripleReader();

        public INamed Provide(StringSource source) {
            return innerReader.Provide(source);
        }

        public INamed Combine(INamed[] values) {
            INamed first = values[0];
            INamed second = values[1];
            INamed third = values[2];
            if (first != null || second != null || third != null)
                return new ContentGroup(new INamed[] { first, second, third }, null);
            return null;
        }

        public INamed[] Split(INamed value) {
            if (value is ContentGroup group)
                return new INamed[] { group.Z()[0], group.Z()[1], group.Z()[2] };
            return null;
        }
    }

    private sealed class TripleReader : IContentProvider {
        public INamed Provide(StringSource source) {
            INamed color = null;
            INamed token = null;
            INamed mapped = null;
            int position = 0;
            do {
                position = source.jtk();
                if (color == null) {
                    color = (INamed) ColorParser.ReadColor(source);
                    CharLookup.u(source);
                }
                if (token == null) {
                    token = Tokenizer.C(source);
                    CharLookup.u(source);
                }
                if (mapped == null) {
                    mapped = TokenReader.ReadMappedValue<y0>(source, ExpressionTable.M);
                    CharLookup.u(source);
                }
            } while (position != source.jtk());
            return new ContentGroup(new INamed[] { color, token, mapped }, null);
        }
    }
}
