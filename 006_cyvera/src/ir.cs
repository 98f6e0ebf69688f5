/*
 * Turns text into colors and computes bidirectional embedding levels, alongside several small
 * holders. ColorParser reads a color from a StringSource. A '#' prefix goes to the hex reader, a
 * token followed by '(' is dispatched through a table of function readers, and any other token is
 * treated as a name; every failure yields null. BidiResolver takes an array of code points and
 * runs classification, explicit embedding, isolating run sequence building and per-sequence weak,
 * bracket, neutral and implicit resolution in a fixed order, each stage rewriting shared type and
 * level arrays. BookmarkRange is a document node whose parent chain rejects cross-document and
 * cyclic links, and it supports plain and context-aware cloning.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// Every reader returns null rather than throwing, so a caller can try a color and fall back to
/// something else.
/// </summary>
internal static class ColorParser {
    /// <summary>
    /// Maps a function name to the reader for its argument list. Each reader except ReadGray is
    /// registered under two keys. A name that is not in this table but is followed by '(' makes
    /// ReadColorCore return null.
    /// </summary>
    private static readonly Dictionary<string, Func<StringSource, RgbColor?>> functions = new Dictionary<string, Func<StringSource, RgbColor?>>() {
        { Keywords2.b, ReadRgb },
        { Keywords2.U, ReadRgb },
        { Keywords2.D, ReadHsl },
        { Keywords2.t, ReadHsl },
        { Keywords2.S, ReadGray },
        { Keywords2.a, ReadHwb },
        { Keywords2.z, ReadHwb },
    };

    /// <summary>
    /// Wraps ReadColorCore so that a failed parse does not leave the source half-consumed. The
    /// position taken before parsing is passed to CharLookup.jji only when no color was produced.
    /// </summary>
    public static RgbColor? ReadColor(this StringSource source) {
        int position = source.jtk();
        RgbColor? color = ReadColorCore(source);
        if (!color.HasValue) {
            CharLookup.jji(source, position);
        }

        return color;
    }

    /// <summary>
    /// Tries the Keyword.RB literal first and returns RgbColor.M when it is consumed. Otherwise it
    /// falls through to the ordinary color reader, which restores the position on failure.
    /// </summary>
    public static RgbColor? ReadColorOrTransparent(this StringSource source) {
        if (!TokenReader.ConsumeLiteral(source, Keyword.RB)) {
            return ColorParser.ReadColor(source);
        }

        return new RgbColor?(RgbColor.M);
    }

    /// <summary>
    /// Chooses among three paths by looking at the current character and the token that follows.
    /// '#' leads to the hex reader. A token directly followed by '(' is a function call. A bare
    /// token is a name resolved by RgbColor.Z. No token at all gives null.
    /// </summary>
    private static RgbColor? ReadColorCore(StringSource source) {
        if (source.Z() != '#') {
            string name = TokenReader.ReadToken(source);
            if (name != null) {
                if (source.Z() == '(') {
                    // CharLookup.C is called only after the name is known, so an unknown function
                    // name still returns null.
                    if (functions.TryGetValue(name, out var reader)) {
                        CharLookup.C(source);
                        return reader(source);
                    }

                    return default;
                }

                return RgbColor.Z(name);
            }

            return default;
        }

        return ReadHexColor(source);
    }

    /// <summary>
    /// Collects the run of characters accepted by CharClass.b into a pooled builder. It then lets
    /// the RgbColor.Z overload with an out parameter decide whether the collected text forms a
    /// valid color. An empty run is still handed to that overload.
    /// </summary>
    private static RgbColor? ReadHexColor(StringSource source) {
        char current = source.u();
        StringBuilder builder = StringBuilderHelper.irm();
        for (; CharClass.b(current); current = source.u()) {
            builder.Append(current);
        }

        return RgbColor.Z(StringBuilderHelper.Z(builder), out var color) ? new RgbColor?(color) : default(RgbColor?);
    }

    /// <summary>
    /// Each component is followed by its separator character. The separators are checked only once
    /// all three components have parsed. For example, "1,2,3)" gives first=',', second=',' and
    /// third=')', which is the three-value form. "1,2,3,0.5)" instead has third=',' and takes the
    /// alpha branch.
    /// </summary>
    private static RgbColor? ReadRgb(StringSource source) {
        char first;
        char second;
        char third;
        char fourth;
        byte? red = ReadByteComponent(source);
        first = CharLookup.jjj(source);
        byte? green = ReadByteComponent(source);
        second = CharLookup.jjj(source);
        byte? blue = ReadByteComponent(source);
        third = CharLookup.jjj(source);
        if (red.HasValue && green.HasValue && blue.HasValue) {
            // The constant ',' in the fourth argument makes this check require only that third is
            // ')' and that the first two separators are commas.
            if (ColorParser.ClosesAfterCommas(third, first, second, ',')) {
                return new RgbColor?(RgbColor.Z(red.Value, green.Value, blue.Value));
            }

            // The alpha form needs all three earlier separators to be commas and the character
            // after the alpha to be ')'. Anything else, such as space-separated values, falls
            // through to null.
            double? alpha = ReadAlphaComponent(source);
            fourth = CharLookup.u(source);
            CharLookup.C(source);
            if (alpha.HasValue && ColorParser.ClosesAfterCommas(fourth, first, second, third)) {
                return new RgbColor?(RgbColor.Z(red.Value, green.Value, blue.Value, alpha.Value));
            }
        }

        return default;
    }

    /// <summary>
    /// Follows the same separator scheme as ReadRgb. The hue goes through ReadHue, so it may carry
    /// an angle unit. The other two values come from Tokenizer.jub. The three- and four-value forms
    /// call different RgbColor factories.
    /// </summary>
    private static RgbColor? ReadHsl(StringSource source) {
        char first;
        char second;
        char third;
        char fourth;
        double? hue = ReadHue(source);
        first = CharLookup.jjj(source);
        double? saturation = Tokenizer.jub(source);
        second = CharLookup.jjj(source);
        double? lightness = Tokenizer.jub(source);
        third = CharLookup.jjj(source);
        if (hue.HasValue && saturation.HasValue && lightness.HasValue) {
            if (ColorParser.ClosesAfterCommas(third, first, second, ',')) {
                return new RgbColor?(RgbColor.Z(hue.Value, saturation.Value, lightness.Value));
            }

            double? alpha = ReadAlphaComponent(source);
            fourth = CharLookup.jjj(source);
            if (alpha.HasValue && ColorParser.ClosesAfterCommas(fourth, first, second, third)) {
                return new RgbColor?(RgbColor.u(hue.Value, saturation.Value, lightness.Value, alpha.Value));
            }
        }

        return default;
    }

    /// <summary>
    /// Accepts either a single value closed by ')', which gives full opacity 1.0, or a value, a
    /// comma, an alpha and ')'. The alpha token is read only after the first separator is found
    /// not to be ')'.
    /// </summary>
    private static RgbColor? ReadGray(StringSource source) {
        byte? gray = ReadByteComponent(source);
        char first = CharLookup.jjj(source);
        if (gray.HasValue) {
            if (first == ')') {
                return new RgbColor?(RgbColor.Z(gray.Value, 1.0));
            }

            double? alpha = ReadAlphaComponent(source);
            char second = CharLookup.jjj(source);

            // The two constant commas make this check reduce to second == ')' and first == ','.
            if (alpha.HasValue && ColorParser.ClosesAfterCommas(second, first, ',', ',')) {
                return new RgbColor?(RgbColor.Z(gray.Value, alpha.Value));
            }
        }

        return default;
    }

    /// <summary>
    /// Follows the same layout as ReadHsl, with whiteness and blackness in place of saturation and
    /// lightness. The alpha separator is read with CharLookup.u followed by CharLookup.C, as in
    /// ReadRgb.
    /// </summary>
    private static RgbColor? ReadHwb(StringSource source) {
        char first;
        char second;
        char third;
        char fourth;
        double? hue = ReadHue(source);
        first = CharLookup.jjj(source);
        double? whiteness = Tokenizer.jub(source);
        second = CharLookup.jjj(source);
        double? blackness = Tokenizer.jub(source);
        third = CharLookup.jjj(source);
        if (hue.HasValue && whiteness.HasValue && blackness.HasValue) {
            if (ColorParser.ClosesAfterCommas(third, first, second, ',')) {
                return new RgbColor?(RgbColor.u(hue.Value, whiteness.Value, blackness.Value));
            }

            double? alpha = ReadAlphaComponent(source);
            fourth = CharLookup.u(source);
            CharLookup.C(source);
            if (alpha.HasValue && ColorParser.ClosesAfterCommas(fourth, first, second, third)) {
                return new RgbColor?(RgbColor.C(hue.Value, whiteness.Value, blackness.Value, alpha.Value));
            }
        }

        return default;
    }

    /// <summary>
    /// Only integer text parses here, so "12.5" yields null. A unitless value is clamped into
    /// 0–255, so 300 becomes 255 and -5 becomes 0.
    /// </summary>
    private static byte? ReadByteComponent(StringSource source) {
        Token token = Tokenizer.Z(source);
        int value;
        if (token != null
                && int.TryParse(token.Z(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) {
            // With the decoded resource unit, the value is scaled by 2.55 and truncated. For
            // example, 100 gives 255 and 50 gives 127 (127.5 truncated).
            if (token.u() == ResourceStringDecoder.GetString(508195112)) {
                return new byte?((byte)(2.55F * value));
            }

            // Any unit other than the resource string or an empty one leaves the method without a
            // value, so it returns null.
            if (token.u() == string.Empty) {
                return new byte?((byte)Math.Max(Math.Min((float)value, 255F), 0.0F));
            }
        }

        return default;
    }

    /// <summary>
    /// Parses a floating value with invariant culture. The resource-string unit scales it by 0.01
    /// without clamping, so 50 gives 0.5. A unitless value is clamped to 0–1, so 1.7 gives 1.0 and
    /// -0.2 gives 0.
    /// </summary>
    private static double? ReadAlphaComponent(StringSource source) {
        Token token = Tokenizer.Z(source);
        double value;
        if (token != null
                && double.TryParse(token.Z(), NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
            if (token.u() == ResourceStringDecoder.GetString(508195112)) {
                return new double?(value * 0.01);
            }

            if (token.u() == string.Empty) {
                return new double?(Math.Max(Math.Min(value, 1.0), 0.0));
            }
        }

        return default;
    }

    /// <summary>
    /// A unitless number is taken as degrees. Any suffix must make NumberValue.ParseUnit return a
    /// nonzero unit. The angle is then converted through NumberValue.ToTurns, so callers receive
    /// turns rather than the written unit.
    /// </summary>
    private static double? ReadHue(StringSource source) {
        Token token = Tokenizer.Z(source);
        NumberValue.Unit unit;
        double value;
        if (token != null
                && double.TryParse(token.Z(), NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
            unit = NumberValue.Unit.Degrees;
            // Short-circuiting means ParseUnit is not called for an empty suffix, so unit keeps
            // its Degrees default. For a non-empty suffix, the assignment inside the condition
            // replaces it.
            if (token.u() == string.Empty || (unit = NumberValue.ParseUnit(token.u())) != 0) {
                NumberValue hue = new NumberValue(value, unit);
                return new double?(hue.ToTurns());
            }
        }

        return default;
    }

    /// <summary>
    /// True only for the exact pattern of three commas followed by a closing ')'. Callers pass a
    /// literal ',' for slots that should not constrain the result.
    /// </summary>
    private static bool ClosesAfterCommas(char close, char first, char second, char third) {
        return close == ')' && first == ',' && second == ',' && third == ',';
    }
}

/// <summary>
/// Holds 25 strings decoded once, when the type is first used. Each field is read-only after that.
/// </summary>
internal static class ValueKinds {
    public static readonly string LocalizedText01 = ResourceStringDecoder.GetString(508184047);
    public static readonly string LocalizedText02 = ResourceStringDecoder.GetString(508182959);
    public static readonly string LocalizedText03 = ResourceStringDecoder.GetString(508212274);
    public static readonly string LocalizedText04 = ResourceStringDecoder.GetString(508212287);
    public static readonly string LocalizedText05 = ResourceStringDecoder.GetString(508188444);
    public static readonly string LocalizedText06 = ResourceStringDecoder.GetString(508212233);
    public static readonly string LocalizedText07 = ResourceStringDecoder.GetString(508212245);
    public static readonly string LocalizedText08 = ResourceStringDecoder.GetString(508167792);
    public static readonly string LocalizedText09 = ResourceStringDecoder.GetString(508212452);
    public static readonly string LocalizedText10 = ResourceStringDecoder.GetString(508212473);
    public static readonly string LocalizedText11 = ResourceStringDecoder.GetString(508212420);
    public static readonly string LocalizedText12 = ResourceStringDecoder.GetString(508212432);
    public static readonly string LocalizedText13 = ResourceStringDecoder.GetString(508178848);
    public static readonly string LocalizedText14 = ResourceStringDecoder.GetString(508212443);
    public static readonly string LocalizedText15 = ResourceStringDecoder.GetString(508212392);
    public static readonly string LocalizedText16 = ResourceStringDecoder.GetString(508186427);
    public static readonly string LocalizedText17 = ResourceStringDecoder.GetString(508212404);
    public static readonly string LocalizedText18 = ResourceStringDecoder.GetString(508212355);
    public static readonly string LocalizedText19 = ResourceStringDecoder.GetString(508212367);
    public static readonly string LocalizedText20 = ResourceStringDecoder.GetString(508169981);
    public static readonly string LocalizedText21 = ResourceStringDecoder.GetString(508196011);
    public static readonly string LocalizedText22 = ResourceStringDecoder.GetString(508169856);
    public static readonly string LocalizedText23 = ResourceStringDecoder.GetString(508180110);
    public static readonly string LocalizedText24 = ResourceStringDecoder.GetString(508212378);
    public static readonly string LocalizedText25 = ResourceStringDecoder.GetString(508213104);
}

/// <summary>
/// Derives from IOException, so handlers that catch IOException also receive it.
/// </summary>
internal sealed class FormatFailureException : IOException {
    public FormatFailureException() {
    }

    public FormatFailureException(string message)
        : base(message) {
    }
}

/// <summary>
/// Its children live in an ElementStack created in the constructor, and its parent must be another
/// BookmarkRange. The scope and metadata setters are internal, while name, caption, timestamp and
/// lock state can be set publicly.
/// </summary>
internal sealed class BookmarkRange : ChildElement, ContainerNode2 {
    private string name;

    private DateTime createdAt;

    private string caption;

    private BookmarkRange parent;

    private bool locked;

    private ObjectNode scope;

    private PageNumberReference metadata;

    public BookmarkRange(DocumentModel document)
        : base(document) {
        // The child stack is created with an empty kind array and registered against this node.
        // GetChildren and the cloning paths all rely on it being non-null.
        cud = new ElementStack(this, Array.Empty<ElementKind2>());
    }

    public override ElementKind2 GetKind() {
        return ElementKind2.BookmarkRange;
    }

    public string GetName() {
        return name;
    }

    public void SetName(string value) {
        name = value;
    }

    public ElementStack GetChildren() {
        return cud;
    }

    public DateTime GetCreatedAt() {
        return createdAt;
    }

    public void SetCreatedAt(DateTime value) {
        createdAt = value;
    }

    public string GetCaption() {
        return caption;
    }

    public void SetCaption(string value) {
        caption = value;
    }

    public BookmarkRange GetParent() {
        return parent;
    }

    /// <summary>
    /// A null value always clears the parent. A non-null value is validated before anything is
    /// stored, so a rejected call leaves the old parent in place.
    /// </summary>
    public void SetParent(BookmarkRange value) {
        if (value != null) {
            // Compares Z() by reference, so the parent must report the very same object as this
            // node does.
            if ((object)((ChildElement)value).Z() != (object)((ChildElement)this).Z()) {
                throw new ArgumentException(ResourceStringDecoder.GetString(508090223));
            }

            // Walks upward from the proposed parent. For example, if C's parent is B and B's
            // parent is A, then calling A.SetParent(C) visits C, B, A, finds A and throws. Without
            // this walk, GetParent loops elsewhere would never end.
            for (BookmarkRange current = value; current != null; current = current.GetParent()) {
                if ((object)current == (object)this) {
                    throw new ArgumentException(ResourceStringDecoder.GetString(508090207));
                }
            }
        }

        parent = value;
    }

    public bool IsLocked() {
        return locked;
    }

    public void SetLocked(bool value) {
        locked = value;
    }

    public ObjectNode GetScope() {
        return scope;
    }

    internal void SetScope(ObjectNode value) {
        scope = value;
    }

    public PageNumberReference GetMetadata() {
        return metadata;
    }

    internal void SetMetadata(PageNumberReference value) {
        metadata = value;
    }

    /// <summary>
    /// BookmarkRange elements are handled by the base implementation. Block-like and array kinds
    /// are searched in the child stack. Anything else goes to Z(element, position) on this node.
    /// </summary>
    internal override NodeRange ResolveMatch(ChildElement element, NodePosition position) {
        if ((object)element is BookmarkRange) {
            return base.ResolveMatch(element, position);
        }

        if ((object)element is BlockElement || (object)element is BlockNode || (object)element is ElementItem || (object)element is ArrayNode) {
            return GetChildren().c8FgZ(element, position);
        }

        return ((ChildElement)this).Z(element, position);
    }

    /// <summary>
    /// Copies the scalar properties but not scope or metadata. The parent chain is cloned
    /// recursively, so each clone gets its own copy of every ancestor instead of sharing the
    /// original's. Children are copied only when deep is true.
    /// </summary>
    protected override ChildElement CloneNode(bool deep) {
        BookmarkRange clone = new BookmarkRange(((ChildElement)this).Z());
        clone.SetName(GetName());
        clone.SetCreatedAt(GetCreatedAt());
        clone.SetCaption(GetCaption());
        clone.SetLocked(IsLocked());
        if (GetParent() != null) {
            clone.SetParent(GetParent().CloneNodeTyped(deep));
        }

        if (deep) {
            foreach (BlockNode node in GetChildren()) {
                ((ElementCollection)clone.GetChildren()).Add(node.Z(true));
            }
        }

        return clone;
    }

    /// <summary>
    /// Typed wrapper over CloneNode. The cast cannot fail because CloneNode always builds a
    /// BookmarkRange.
    /// </summary>
    public BookmarkRange CloneNodeTyped(bool deep) {
        return (BookmarkRange)CloneNode(deep);
    }

    /// <summary>
    /// The clone is created in the context's target scope, and children are cloned through the same
    /// context. The parent is reused from the context's object map when it is already there, which
    /// keeps shared ancestors shared.
    /// </summary>
    internal override ChildElement CloneNodeWithContext(CloneContext context, bool deep) {
        BookmarkRange clone = new BookmarkRange(context.GetTargetScope());
        clone.SetName(GetName());
        clone.SetCreatedAt(GetCreatedAt());
        clone.SetCaption(GetCaption());
        clone.SetLocked(IsLocked());
        if (deep) {
            foreach (BlockNode node in GetChildren()) {
                ((ElementCollection)clone.GetChildren()).Add((BlockNode)node.CloneNodeWithContext(context, true));
            }
        }

        if (GetParent() != null) {
            BookmarkRange parentClone;
            // A parent not yet in the map is cloned through the context and added to the target
            // scope's pages. A later node with the same parent finds it in the map only if the
            // parent's own clone call registered it.
            if (!context.GetObjectMap().TryGetValue(GetParent(), out parentClone)) {
                parentClone = (BookmarkRange)GetParent().CloneNodeWithContext(context, deep);
                context.GetTargetScope().GetPages().Add(parentClone);
            }

            clone.SetParent(parentClone);
        }

        // Registers this node only after its children and parent are handled. Any lookup of this
        // node during those steps therefore misses the map.
        context.GetObjectMap()[this] = clone;
        return clone;
    }

    /// <summary>
    /// Exposes the child stack as the only collection this container owns.
    /// </summary>
    IEnumerable<ElementCollection> ContainerNode2.w8FgZ() {
        ElementCollection[] collections = new ElementCollection[] {
            GetChildren()
        };
        return collections;
    }
}

/// <summary>
/// Static defaults, mutable because they are not read-only. Any assignment changes them for every
/// later reader in the process. DefaultFlags starts as the zero Level value.
/// </summary>
internal static class DefaultSettings12 {
    public static string DefaultLabel =  ResourceNames.Mh;

    public static string[] DefaultAliases = new string[] {
        ResourceNames.bh
    };

    public static IContentProvider DefaultDescriptor = Catalog.FA;

    public static INamed DefaultHandler = CodecRegistry.pA;

    public static Level DefaultFlags =  0;
}

/// <summary>
/// Fallback values with the same shape as DefaultSettings12 except that there is no alias list.
/// They too are plain mutable statics.
/// </summary>
internal static class FallbackSettings4 {
    public static string FallbackLabel =  ResourceNames.pg;

    public static IContentProvider FallbackDescriptor = Catalog.kA;

    public static INamed FallbackHandler = CodecRegistry.Oh;

    public static Level FallbackFlags =  0;
}

/// <summary>
/// Field order is two shorts, a ulong, then two shorts. No layout attribute is applied, so the
/// runtime's default sequential layout governs the padding.
/// </summary>
internal struct ImageHeader2 {
    public short LeadingShort;

    public short SecondShort;

    public ulong Payload;

    public short ThirdShort;

    public short FourthShort;

    /// <summary>
    /// Returns 16 when wide is true and 8 otherwise. These are fixed byte counts and are not
    /// derived from the struct's fields.
    /// </summary>
    public static int SizeFor(bool wide) {
        if (wide) {
            return 16;
        }

        return 8;
    }
}

/// <summary>
/// Produces one embedding level per input code point. An even level means left-to-right and an odd
/// level right-to-left. Each stage reads and rewrites the shared types and levels arrays, so the
/// call order in ResolveLevels must be kept.
/// </summary>
internal static class BidiResolver {
    /// <summary>
    /// A set of level runs linked through matched isolate initiators and PDIs. It carries its own
    /// copy of types and levels, which ApplyLevelsAndTypes writes back through Indices. StartType
    /// and EndType stand in for neighbours beyond its ends.
    /// </summary>
    private sealed class IsolatingRunSequence {
        public byte Level;

        public BidiClass StartType;

        public BidiClass EndType;

        public int Length;

        public int[] Indices;

        public BidiClass[] Types;

        public byte[] Levels;

        /// <summary>
        /// Delegates to InitSequence, which fills every field from the shared arrays at
        /// construction.
        /// </summary>
        public IsolatingRunSequence(byte paragraphLevel, List<int> indices, BidiClass[] types, byte[] levels) {
            BidiResolver.InitSequence(this, paragraphLevel, indices, types, levels);
        }
    }

    /// <summary>
    /// One entry of the explicit-embedding stack. Override is ON when no override is active,
    /// otherwise the forced strong type (L or R).
    /// </summary>
    private struct DirectionalStatus {
        public byte Level;

        public BidiClass Override;

        public bool IsIsolate;
    }

    /// <summary>
    /// A null paragraphLevel is computed from the first strong character outside isolates. For
    /// example, a paragraph whose first strong character is R gets level 1.
    /// </summary>
    public static byte[] ResolveLevels(int[] codes, int offset, int length, byte? paragraphLevel) {
        BidiClass[] types = new BidiClass[length];
        byte[] levels = new byte[length];
        BidiResolver.ClassifyCharacters(codes, offset, length, ref types);
        // Bracket pairing needs the classes as they were before explicit overrides rewrote types,
        // so a copy is taken here.
        BidiClass[] initialTypes = (BidiClass[])types.Clone();
        BidiResolver.DetermineMatchingIsolates(types, out var matchingPdi, out var matchingInitiator);
        if (!paragraphLevel.HasValue) {
            paragraphLevel = BidiResolver.DetermineParagraphLevel(types, matchingPdi, -1, -1);
        }

        BidiResolver.Fill(ref levels, paragraphLevel.Value);
        BidiResolver.DetermineExplicitLevels(paragraphLevel.Value, types, ref levels, matchingPdi);
        BidiResolver.RemoveExplicitCodes(ref types);
        List<List<int>> levelRuns = BidiResolver.DetermineLevelRuns(levels);
        int[] runForCharacter = BidiResolver.MapRunsToCharacters(levelRuns, length);
        // Sequences are resolved one at a time in this order. Weak types must be settled before
        // brackets and neutrals look at neighbours, and implicit levels depend on the final types.
        foreach (IsolatingRunSequence sequence in BidiResolver.DetermineIsolatingRunSequences(paragraphLevel.Value, types, levels, levelRuns, matchingInitiator, matchingPdi, runForCharacter)) {
            BidiResolver.ResolveWeakTypes(sequence);
            BidiResolver.ResolvePairedBrackets(sequence, codes, offset, length, initialTypes);
            BidiResolver.ResolveNeutralTypes(sequence);
            BidiResolver.ResolveImplicitLevels(sequence);
            BidiResolver.ApplyLevelsAndTypes(sequence, ref types, ref levels);
        }

        // Writes paragraph-level values for separators and some isolate initiators into the same
        // levels array, which is returned as result.
        byte[] result = BidiResolver.AssignLevelsToRemovedCharacters(paragraphLevel.Value, types, levels);
        int index = 0;
        for (; index < result.Length && result[index] == 0; index++) {
            result[index] = 0;
        }

        index = 0;
        for (; index < result.Length && result[index] == 1; index++) {
            result[index] = 1;
        }

        return result;
    }

    /// <summary>
    /// Replaces the passed array with a fresh one of length entries. A code at or beyond the length
    /// of BidiClassTable.Z is classed L; every other code takes its class from that array by index.
    /// </summary>
    private static void ClassifyCharacters(int[] codes, int offset, int length, ref BidiClass[] types) {
        types = new BidiClass[length];
        int index = 0;
        while (length > 0) {
            int code = codes[offset++];
            types[index++] = code < BidiClassTable.Z.Length ? (BidiClass)BidiClassTable.Z[code] : BidiClass.L;
            length--;
        }
    }

    /// <summary>
    /// Scans [start, limit) for the first L, AL or R. L gives 0, and AL or R gives 1. A start or
    /// end of -1 means the whole array. With no strong character, the result is 0.
    /// </summary>
    private static byte DetermineParagraphLevel(BidiClass[] types, int[] matchingPdi, int start, int end) {
        int first = ((start == -1) ? 0 : start);
        int limit = ((end == -1) ? types.Length : end);
        for (int index = first; index < limit; index++) {
            BidiClass type = types[index];
            switch (type) {
                case BidiClass.L:
                case BidiClass.AL:
                case BidiClass.R:
                    if (type == BidiClass.L) {
                        return 0;
                    }

                    return 1;
                case BidiClass.LRI:
                case BidiClass.RLI:
                case BidiClass.FSI:
                    // Jumps to the matching PDI so that isolate content is ignored. An unmatched
                    // initiator maps to types.Length, which ends the loop.
                    index = matchingPdi[index];
                    break;
            }
        }

        return 0;
    }

    /// <summary>
    /// Processes one character at a time against a stack that starts with the paragraph entry.
    /// Ordinary characters take the top entry's level and, under an override, its type. Embedding
    /// and isolate initiators push entries, and PDF, PDI and B pop or reset them.
    /// </summary>
    private static void DetermineExplicitLevels(byte paragraphLevel, BidiClass[] types, ref byte[] levels, int[] matchingPdi) {
        Stack<DirectionalStatus> stack = new Stack<DirectionalStatus>(127);
        DirectionalStatus status = default(DirectionalStatus);
        status.Level = paragraphLevel;
        status.Override = BidiClass.ON;
        status.IsIsolate = false;
        DirectionalStatus initial = status;
        stack.Push(initial);
        int overflowIsolates = 0;
        int overflowEmbeddings = 0;
        int validIsolates = 0;
        for (int index = 0; index < types.Length; index++) {
            BidiClass type = types[index];
            switch (type) {
                case BidiClass.LRE:
                case BidiClass.LRO:
                case BidiClass.RLE:
                case BidiClass.RLO:
                case BidiClass.LRI:
                case BidiClass.RLI:
                case BidiClass.FSI: {
                        // This test runs before FSI is resolved, so FSI is named alongside RLI and
                        // LRI, and all three take the enclosing level here.
                        bool isIsolate = type == BidiClass.RLI || type == BidiClass.LRI || type == BidiClass.FSI;
                        if (isIsolate) {
                            levels[index] = stack.Peek().Level;
                        }

                        // Decides FSI's direction from the first strong character between it and
                        // its matching PDI, then handles it as RLI or LRI.
                        if (type == BidiClass.FSI) {
                            type = (BidiResolver.DetermineParagraphLevel(types, matchingPdi, index + 1, matchingPdi[index]) == 1) ? BidiClass.RLI : BidiClass.LRI;
                        }

                        byte newLevel;
                        if (type == BidiClass.RLE || type == BidiClass.RLO || type == BidiClass.RLI) {
                            // LeastGreaterOdd maps 0 to 1 and 1 to 3, while LeastGreaterEven maps
                            // 0 to 2 and 1 to 2. So RLE at level 0 opens level 1, and LRE at level
                            // 1 opens level 2.
                            newLevel = (byte)BidiResolver.LeastGreaterOdd(stack.Peek().Level);
                        } else {
                            newLevel = (byte)BidiResolver.LeastGreaterEven(stack.Peek().Level);
                        }

                        // A new entry is pushed only while its level is at most 125 and no
                        // overflow is pending. Otherwise an isolate counts an isolate overflow, and
                        // an embedding counts an embedding overflow unless an isolate overflow is
                        // pending, so a matching later PDF or PDI decrements the counter instead
                        // of popping a real entry.
                        if (newLevel <= 125 && overflowIsolates == 0 && overflowEmbeddings == 0) {
                            if (isIsolate) {
                                validIsolates++;
                            }

                            BidiClass overrideType = ((type == BidiClass.RLO) ? BidiClass.R : ((type == BidiClass.LRO) ? BidiClass.L : BidiClass.ON));
                            status = default(DirectionalStatus);
                            status.Level = newLevel;
                            status.Override = overrideType;
                            status.IsIsolate = isIsolate;
                            stack.Push(status);
                        } else if (isIsolate) {
                            overflowIsolates++;
                        } else if (overflowIsolates == 0) {
                            overflowEmbeddings++;
                        }

                        break;
                    }
                // A PDI with open valid isolates pops every embedding above the nearest isolate
                // entry and then that entry, and clears pending embedding overflows. A PDI with no
                // open isolate leaves the stack untouched. Either way it takes the level of the
                // resulting top.
                case BidiClass.PDI:
                    if (overflowIsolates > 0) {
                        overflowIsolates--;
                    } else if (validIsolates != 0) {
                        overflowEmbeddings = 0;
                        while (!stack.Peek().IsIsolate) {
                            stack.Pop();
                        }

                        stack.Pop();
                        validIsolates--;
                    }

                    levels[index] = stack.Peek().Level;
                    break;
                case BidiClass.PDF:
                    if (overflowIsolates > 0) {
                        break;
                    }

                    if (overflowEmbeddings > 0) {
                        overflowEmbeddings--;
                        break;
                    }

                    // A PDF never closes an isolate and never removes the bottom paragraph entry.
                    if (!stack.Peek().IsIsolate && stack.Count > 1) {
                        stack.Pop();
                    }

                    break;
                // A paragraph separator resets all counters and the stack, and takes the paragraph
                // level itself.
                case BidiClass.B:
                    overflowEmbeddings = 0;
                    overflowIsolates = 0;
                    validIsolates = 0;
                    stack.Clear();
                    stack.Push(initial);
                    levels[index] = paragraphLevel;
                    break;
                default:
                    levels[index] = stack.Peek().Level;
                    if (stack.Peek().Override != BidiClass.ON) {
                        types[index] = stack.Peek().Override;
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Runs the weak-type passes in order over the sequence's private types. Each pass sees the
    /// results of the passes before it.
    /// </summary>
    private static void ResolveWeakTypes(this IsolatingRunSequence sequence) {
        for (int index = 0; index < sequence.Length; index++) {
            BidiClass type = sequence.Types[index];
            BidiClass previous = ((index == 0) ? sequence.StartType : sequence.Types[index - 1]);
            // Because types are rewritten in place, a chain of NSMs all take the type of the
            // character before the chain. After an isolate initiator or PDI they become ON.
            if (type == BidiClass.NSM) {
                bool isIsolate = previous == BidiClass.LRI || previous == BidiClass.RLI || previous == BidiClass.FSI || previous == BidiClass.PDI;
                if (isIsolate) {
                    previous = BidiClass.ON;
                }

                sequence.Types[index] = previous;
            }
        }

        // An EN whose nearest preceding strong character is AL becomes AN, so "AL 1 2" turns into
        // "AL AN AN". The search stops at the start of the sequence without consulting StartType.
        for (int index = 0; index < sequence.Length; index++) {
            if (sequence.Types[index] != BidiClass.EN) {
                continue;
            }

            for (int back = index - 1; back >= 0; back--) {
                BidiClass strong = sequence.Types[back];
                if (strong != BidiClass.R && strong != BidiClass.AL && strong != BidiClass.L) {
                    continue;
                }

                if (strong == BidiClass.AL) {
                    sequence.Types[index] = BidiClass.AN;
                }

                break;
            }
        }

        // AL is reduced to R only after the EN pass above has used it.
        for (int index = 0; index < sequence.Length; index++) {
            if (sequence.Types[index] == BidiClass.AL) {
                sequence.Types[index] = BidiClass.R;
            }
        }

        // Only a single separator with matching number types on both sides changes. For example,
        // "EN ES EN" gives "EN EN EN", and "AN CS AN" gives "AN AN AN". Edge positions are never
        // examined.
        for (int index = 1; index < sequence.Length - 1; index++) {
            BidiClass type = sequence.Types[index];
            BidiClass previous = sequence.Types[index - 1];
            BidiClass next = sequence.Types[index + 1];
            if (type == BidiClass.ES && previous == BidiClass.EN && next == BidiClass.EN) {
                sequence.Types[index] = BidiClass.EN;
            } else if (type == BidiClass.CS && ((previous == BidiClass.EN && next == BidiClass.EN) || (previous == BidiClass.AN && next == BidiClass.AN))) {
                sequence.Types[index] = previous;
            }
        }

        BidiClass[] terminators = new BidiClass[1] {
            BidiClass.ET
        };
        // A run of ET becomes EN when the character before or after the run is EN, using StartType
        // or EndType beyond the sequence ends. The loop then resumes after the run.
        for (int index = 0; index < sequence.Length; index++) {
            if (sequence.Types[index] != BidiClass.ET) {
                continue;
            }

            int runStart = index;
            int runEnd = BidiResolver.FindRunLimit(sequence, runStart, sequence.Length, terminators);
            BidiClass neighbour = ((runStart > 0) ? sequence.Types[runStart - 1] : sequence.StartType);
            if (neighbour != BidiClass.EN) {
                neighbour = ((runEnd < sequence.Length) ? sequence.Types[runEnd] : sequence.EndType);
            }

            if (neighbour == BidiClass.EN) {
                BidiResolver.SetTypes(sequence, runStart, runEnd, BidiClass.EN);
            }

            index = runEnd;
        }

        // Separators and terminators that no earlier pass absorbed become neutral ON.
        for (int index = 0; index < sequence.Length; index++) {
            BidiClass type = sequence.Types[index];
            if (type == BidiClass.ET || type == BidiClass.ES || type == BidiClass.CS) {
                sequence.Types[index] = BidiClass.ON;
            }
        }

        // An EN whose previous strong type is L, or StartType when none precedes it, becomes L.
        // This lets European numbers inside left-to-right text resolve with it.
        for (int index = 0; index < sequence.Length; index++) {
            if (sequence.Types[index] != BidiClass.EN) {
                continue;
            }

            BidiClass previousStrong = sequence.StartType;
            for (int back = index - 1; back >= 0; back--) {
                BidiClass type = sequence.Types[back];
                if (type == BidiClass.R || type == BidiClass.L || type == BidiClass.AL) {
                    previousStrong = type;
                    break;
                }
            }

            if (previousStrong == BidiClass.L) {
                sequence.Types[index] = BidiClass.L;
            }
        }
    }

    /// <summary>
    /// Builds per-character pair data for the whole span, indexed by absolute position, not by
    /// sequence position. The first code of each pair (40, 91, 123) gets pairType 1 and the second
    /// gets 2, and pairValue groups the two codes. RunLevelSetter.Z applies the result using
    /// sequence.Indices and the pre-override types.
    /// </summary>
    private static void ResolvePairedBrackets(this IsolatingRunSequence sequence, int[] codes, int offset, int length, BidiClass[] initialTypes) {
        byte[] pairTypes = new byte[length];
        int[] pairValues = new int[length];
        for (int i = 0; i < length; i++) {
            int code = codes[offset + i];
            byte pairType = 0;
            int pairValue = 0;
            switch (code) {
                case 40:
                case 41:
                    pairType = ((code == 40) ? ((byte)1) : ((byte)2));
                    pairValue = 1;
                    break;
                case 91:
                case 93:
                    pairType = ((code == 91) ? ((byte)1) : ((byte)2));
                    pairValue = 2;
                    break;
                case 123:
                case 125:
                    pairType = ((code == 123) ? ((byte)1) : ((byte)2));
                    pairValue = 3;
                    break;
            }

            pairTypes[i] = pairType;
            pairValues[i] = pairValue;
        }

        RunLevelSetter setter = new RunLevelSetter();
        setter.Z(sequence.Indices, initialTypes, sequence.Types, pairTypes, pairValues, sequence.StartType, sequence.Level);
    }

    /// <summary>
    /// Each maximal run of neutrals and isolate markers takes the direction of its neighbours when
    /// both agree. EN and AN count as R, and edges use StartType and EndType. Otherwise the run
    /// takes the embedding direction. For example, at level 0 "R WS R" gives R, while "R WS L"
    /// gives L.
    /// </summary>
    private static void ResolveNeutralTypes(this IsolatingRunSequence sequence) {
        BidiClass[] neutrals = new BidiClass[8] {
            BidiClass.B,
            BidiClass.S,
            BidiClass.WS,
            BidiClass.ON,
            BidiClass.LRI,
            BidiClass.RLI,
            BidiClass.FSI,
            BidiClass.PDI
        };
        for (int index = 0; index < sequence.Length; index++) {
            BidiClass type = sequence.Types[index];
            if (type != BidiClass.B && type != BidiClass.S && type != BidiClass.WS && type != BidiClass.ON && type != BidiClass.LRI && type != BidiClass.RLI && type != BidiClass.FSI && type != BidiClass.PDI) {
                continue;
            }

            BidiClass leading = BidiClass.L;
            BidiClass trailing = BidiClass.L;
            int runStart = index;
            int runEnd = BidiResolver.FindRunLimit(sequence, runStart, sequence.Length, neutrals);
            leading = ((runStart == 0) ? sequence.StartType : sequence.Types[runStart - 1]);
            if (leading == BidiClass.AN || leading == BidiClass.EN) {
                leading = BidiClass.R;
            }

            if (runEnd == sequence.Length) {
                trailing = sequence.EndType;
            } else {
                trailing = sequence.Types[runEnd];
                if (trailing == BidiClass.AN || trailing == BidiClass.EN) {
                    trailing = BidiClass.R;
                }
            }

            if (leading == trailing) {
                BidiResolver.SetTypes(sequence, runStart, runEnd, leading);
            } else {
                BidiClass embeddingDirection = BidiResolver.TypeForLevel(sequence.Level);
                BidiResolver.SetTypes(sequence, runStart, runEnd, embeddingDirection);
            }

            index = runEnd;
        }
    }

    /// <summary>
    /// At an even level, R rises by 1 and AN or EN by 2. At an odd level, L, AN and EN rise by 1.
    /// So an EN at level 0 ends at 2, and an L at level 1 ends at 2.
    /// </summary>
    private static void ResolveImplicitLevels(this IsolatingRunSequence sequence) {
        byte level = sequence.Level;
        sequence.Levels = new byte[sequence.Length];
        BidiResolver.Fill(ref sequence.Levels, sequence.Level);
        for (int i = 0; i < sequence.Length; i++) {
            BidiClass type = sequence.Types[i];
            if (!BidiResolver.IsOdd(level)) {
                if (type == BidiClass.R) {
                    sequence.Levels[i] += 1;
                } else if (type == BidiClass.AN || type == BidiClass.EN) {
                    sequence.Levels[i] += 2;
                }
            } else {
                switch (type) {
                    case BidiClass.L:
                    case BidiClass.AN:
                    case BidiClass.EN:
                        sequence.Levels[i] += 1;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Copies the sequence results back to absolute positions. A B keeps its original type,
    /// although its level is still overwritten.
    /// </summary>
    private static void ApplyLevelsAndTypes(this IsolatingRunSequence sequence, ref BidiClass[] types, ref byte[] levels) {
        for (int index = 0; index < sequence.Length; index++) {
            int position = sequence.Indices[index];
            if (types[position] != BidiClass.B) {
                types[position] = sequence.Types[index];
            }

            levels[position] = sequence.Levels[index];
        }
    }

    /// <summary>
    /// Matches each isolate initiator with its PDI by counting nesting depth. For example, "LRI x
    /// LRI y PDI PDI" gives matchingPdi[0]=5 and matchingPdi[2]=4. An unmatched initiator maps to
    /// types.Length. Other characters get -1, and initiators[] holds the reverse links, with -1 for
    /// unmatched PDIs.
    /// </summary>
    private static void DetermineMatchingIsolates(BidiClass[] types, out int[] matchingPdi, out int[] matchingInitiator) {
        int[] pdis = new int[types.Length];
        int[] initiators = new int[types.Length];
        for (int i = 0; i < types.Length; i++) {
            initiators[i] = -1;
        }

        for (int i = 0; i < types.Length; i++) {
            BidiClass type = types[i];
            if (type != BidiClass.LRI && type != BidiClass.RLI && type != BidiClass.FSI) {
                pdis[i] = -1;
                continue;
            }

            int depth = 1;
            bool found = false;
            for (int j = i + 1; j < types.Length; j++) {
                BidiClass next = types[j];
                if (next == BidiClass.LRI || next == BidiClass.RLI || next == BidiClass.FSI) {
                    depth++;
                    continue;
                }

                if (next != BidiClass.PDI) {
                    continue;
                }

                depth--;
                if (depth != 0) {
                    continue;
                }

                found = true;
                pdis[i] = j;
                initiators[j] = i;
                break;
            }

            if (!found) {
                pdis[i] = types.Length;
            }
        }

        matchingPdi = pdis;
        matchingInitiator = initiators;
    }

    /// <summary>
    /// Explicit embedding and override codes become BN once their effect is recorded in levels.
    /// </summary>
    private static void RemoveExplicitCodes(ref BidiClass[] types) {
        for (int i = 0; i < types.Length; i++) {
            BidiClass type = types[i];
            if (type == BidiClass.LRE || type == BidiClass.RLE || type == BidiClass.LRO || type == BidiClass.RLO) {
                types[i] = BidiClass.BN;
            }
        }
    }

    /// <summary>
    /// Groups consecutive indices that share a level. For example, levels 0 0 1 1 0 give
    /// [[0,1],[2,3],[4]]. An empty array gives an empty list.
    /// </summary>
    private static List<List<int>> DetermineLevelRuns(byte[] levels) {
        List<int> run = new List<int>();
        List<List<int>> runs = new List<List<int>>();
        // -1 never equals a stored level, so the first character always starts a run.
        sbyte currentLevel = -1;
        for (int i = 0; i < levels.Length; i++) {
            if (levels[i] != currentLevel) {
                if (currentLevel >= 0) {
                    runs.Add(run);
                    run = new List<int>();
                }

                currentLevel = (sbyte)levels[i];
            }

            run.Add(i);
        }

        if (run.Count > 0) {
            runs.Add(run);
        }

        return runs;
    }

    /// <summary>
    /// Inverse of DetermineLevelRuns: for each character index, records which run holds it.
    /// </summary>
    private static int[] MapRunsToCharacters(List<List<int>> levelRuns, int length) {
        int[] runForCharacter = new int[length];
        for (int i = 0; i < levelRuns.Count; i++) {
            for (int j = 0; j < levelRuns[i].Count; j++) {
                int index = levelRuns[i][j];
                runForCharacter[index] = i;
            }
        }

        return runForCharacter;
    }

    /// <summary>
    /// A run that begins with a matched PDI is skipped, because it was already appended to its
    /// initiator's sequence. Starting from any other run, runs are chained while the current last
    /// character is an initiator with a matched PDI.
    /// </summary>
    private static List<IsolatingRunSequence> DetermineIsolatingRunSequences(byte paragraphLevel, BidiClass[] types, byte[] levels, List<List<int>> levelRuns, int[] matchingInitiator, int[] matchingPdi, int[] runForCharacter) {
        List<IsolatingRunSequence> sequences = new List<IsolatingRunSequence>(levelRuns.Count);
        foreach (List<int> run in levelRuns) {
            int first = run[0];
            if (types[first] != BidiClass.PDI || matchingInitiator[first] == -1) {
                List<int> indices = new List<int>(run);
                int last = indices[indices.Count - 1];
                BidiClass lastType = types[last];
                bool isIsolate = lastType == BidiClass.RLI || lastType == BidiClass.LRI || lastType == BidiClass.FSI;
                int pdiIndex = matchingPdi[last];
                // Follows the PDI into the run that contains it and appends that whole run. An
                // unmatched initiator maps to types.Length, which stops the chain.
                while (isIsolate && pdiIndex != types.Length) {
                    int runIndex = runForCharacter[pdiIndex];
                    List<int> nextRun = levelRuns[runIndex];
                    indices.AddRange(nextRun);
                    last = indices[indices.Count - 1];
                    lastType = types[last];
                    isIsolate = lastType == BidiClass.RLI || lastType == BidiClass.LRI || lastType == BidiClass.FSI;
                    pdiIndex = matchingPdi[last];
                }

                sequences.Add(new IsolatingRunSequence(paragraphLevel, indices, types, levels));
            }
        }

        return sequences;
    }

    /// <summary>
    /// Copies types for the sequence's indices and takes the level of the first index as the
    /// sequence level.
    /// </summary>
    private static void InitSequence(this IsolatingRunSequence sequence, byte paragraphLevel, List<int> indices, BidiClass[] types, byte[] levels) {
        sequence.Length = indices.Count;
        sequence.Indices = indices.ToArray();
        sequence.Types = new BidiClass[indices.Count];
        for (int i = 0; i < sequence.Length; i++) {
            sequence.Types[i] = types[indices[i]];
        }

        byte level = levels[indices[0]];
        sequence.Level = level;
        // StartType is the direction of the higher of this level and the preceding character's
        // level, using the paragraph level at the start of the text. For example, sequence level 1
        // after level 0 gives R.
        int previousIndex = indices[0] - 1;
        byte previousLevel;
        previousLevel = ((previousIndex < 0) ? paragraphLevel : levels[previousIndex]);
        sequence.StartType = BidiResolver.TypeForLevel(Math.Max(level, previousLevel));
        BidiClass lastType = sequence.Types[sequence.Length - 1];
        int lastIndex = indices[sequence.Length - 1];
        byte lastLevel = levels[lastIndex];
        // When the sequence ends on a PDI or at the end of the text, the paragraph level is
        // compared with the last level to pick EndType.
        byte nextLevel = (byte)((indices[sequence.Length - 1] + 1 < types.Length && lastType != BidiClass.PDI) ? levels[lastIndex + 1] : paragraphLevel);
        sequence.EndType = BidiResolver.TypeForLevel(Math.Max(lastLevel, nextLevel));
    }

    /// <summary>
    /// Overwrites every entry; the ref is not needed because the array itself is modified.
    /// </summary>
    private static void Fill(ref byte[] levels, byte level) {
        for (int i = 0; i < levels.Length; i++) {
            levels[i] = level;
        }
    }

    /// <summary>
    /// Returns the first index from index onward whose type is outside validSet, or limit if all
    /// are inside.
    /// </summary>
    private static int FindRunLimit(this IsolatingRunSequence sequence, int index, int limit, BidiClass[] validSet) {
        while (index < limit) {
            BidiClass type = sequence.Types[index];
            bool found = false;
            for (int i = 0; i < validSet.Length; i++) {
                if (type == validSet[i]) {
                    found = true;
                    break;
                }
            }

            if (!found) {
                return index;
            }

            index++;
        }

        return limit;
    }

    /// <summary>
    /// Assigns type to positions [start, limit) of the sequence copy only; the shared array is
    /// updated later by ApplyLevelsAndTypes.
    /// </summary>
    private static void SetTypes(this IsolatingRunSequence sequence, int start, int limit, BidiClass type) {
        for (int i = start; i < limit; i++) {
            sequence.Types[i] = type;
        }
    }

    private static int LeastGreaterOdd(int level) {
        if (!BidiResolver.IsOdd(level)) {
            return level + 1;
        }

        return level + 2;
    }

    private static int LeastGreaterEven(int level) {
        if (BidiResolver.IsOdd(level)) {
            return level + 1;
        }

        return level + 2;
    }

    private static bool IsOdd(int level) {
        return (level & 1) != 0;
    }

    /// <summary>
    /// Even levels map to L and odd levels to R. Callers use this for sequence edges and embedding
    /// direction.
    /// </summary>
    private static BidiClass TypeForLevel(byte level) {
        if ((level & 1) == 0) {
            return BidiClass.L;
        }

        return BidiClass.R;
    }

    /// <summary>
    /// Because result is the same array as levels, the changes are visible through both.
    /// </summary>
    private static byte[] AssignLevelsToRemovedCharacters(byte paragraphLevel, BidiClass[] types, byte[] levels) {
        byte[] result = levels;
        for (int index = 0; index < result.Length; index++) {
            BidiClass type = types[index];
            // Segment and paragraph separators always take the paragraph level, whatever embedding
            // they were in.
            if (type == BidiClass.S || type == BidiClass.B) {
                result[index] = paragraphLevel;
            }

            // Walks back over an unbroken run of isolate initiators directly before each index and
            // resets them to the paragraph level. The walk stops at the first other type.
            for (int back = index - 1; back >= 0; back--) {
                type = types[back];
                if (type != BidiClass.LRI && type != BidiClass.RLI && type != BidiClass.FSI && type != BidiClass.FSI) {
                    break;
                }

                result[back] = paragraphLevel;
            }
        }

        return result;
    }
}

/// <summary>
/// Holds one nullable ObjectType value. GetInstance always returns the same static instance, though
/// the public constructor can still create separate ones.
/// </summary>
internal sealed class SharedState {
    private static readonly SharedState instance = new SharedState();

    private ObjectType? profile;

    public SharedState() {
    }

    public static SharedState GetInstance() {
        return instance;
    }

    public ObjectType? GetProfile() {
        return profile;
    }

    /// <summary>
    /// No synchronization is used, so concurrent callers of the shared instance see whichever value
    /// was written last.
    /// </summary>
    public void SetProfile(ObjectType? value) {
        profile = value;
    }
}
