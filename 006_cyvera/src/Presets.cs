/*
 * Describes a four-part shorthand property whose parts are named top, right, bottom and left, in
 * that order. Its Resolver parses text with a wrapped general catalog provider. Combine builds a
 * QuadValue only when all four parts are present, and Split takes a QuadValue apart in the same
 * order. Empty is null, so no value is given here.
 */
using System;

internal static class Presets {
    public static string defaultTag = ResourceNames.BoxLabel;

    public static IContentProvider Instance = new Presets.Resolver();

    public static INamed Empty = null;

    public static Level Flags = Level.Shorthand;

    public static string[] Names = new string[] {
        ResourceNames.BoxTop,
        ResourceNames.BoxRight,
        ResourceNames.BoxBottom,
        ResourceNames.BoxLeft
    };

    private sealed class Resolver : ParserBase2, IContentProvider {
        public Resolver() {
        }

        private static readonly IContentProvider inner = CollectionHelper.Wrap(Catalog.General);

        public INamed Provide(StringSource source) {
            return inner.Provide(source);
        }

        /// <summary>
        /// Expects at least four entries in top, right, bottom, left order; a shorter array throws.
        /// If any part is null, the result is null rather than a partial value.
        /// </summary>
        public INamed Combine(INamed[] parts) {
            INamed top = parts[0];
            INamed right = parts[1];
            INamed bottom = parts[2];
            INamed left = parts[3];
            if (top != null && right != null && bottom != null && left != null) {
                return new QuadValue(new INamed[] {
                    top,
                    right,
                    bottom,
                    left
                });
            }

            return null;
        }

        /// <summary>
        /// Returns null for anything that is not a QuadValue, so callers must handle a value that
        /// cannot be split.
        /// </summary>
        public INamed[] Split(INamed value) {
            QuadValue quad = value as QuadValue;
            if (quad != null) {
                return new INamed[] {
                    quad.Top(),
                    quad.Right(),
                    quad.Bottom(),
                    quad.Left()
                };
            }

            return null;
        }
    }
}
