/*
 * Wraps a Separation-style colour-space array. Element 1 gives the component count, element 2
 * gives the space that colours are finally expressed in, and element 3 gives the function that
 * maps tint components into that space. Conversion evaluates the function on the given components
 * and hands the result to the element-2 space.
 */
using System.Linq;
using System.Runtime.CompilerServices;

internal sealed class AlternatingVector : NumericValue {
    private AlternatingVector(PdfArray array) : base(array) {
    }

    [SpecialName]
    public override ColorFamily GetFamily() {
        return ColorFamily.Separation;
    }

    public NumericValue GetContext() {
        PdfObject entry = ArrayAccess.GetIndirectValue(NodeExtensions.ToBa(this), 2, new ObjectKind[]{ ObjectKind.Name, ObjectKind.Array
        });
        PdfName name = entry as PdfName;
        if (name == null) {
            return NumericValue.FromNode((PdfArray)entry);
        }

        return NumericValue.FromType(name);
    }

    [SpecialName]
    public override int GetComponentCount() {
        // A single name at element 1 means one component; an array of names gives one component
        // per entry.
        PdfArray names = ArrayAccess.GetIndirectValue(NodeExtensions.ToBa(this), 1, new ObjectKind[]{ ObjectKind.Name, ObjectKind.Array
        }) as PdfArray;
        if (names == null) {
            return 1;
        }

        return names.Count;
    }

    public ColorTransform ToKeyedTable() {
        return ColorTransform.Create((ChangeTracker)ArrayAccess.GetIndirectValue(NodeExtensions.ToBa(this), 3, new ObjectKind[]{ ObjectKind.Dictionary, ObjectKind.Stream
        }));
    }

    [SpecialName]
    internal override ColorEntry CreateDefaultColor() {
        return new ColorEntry(this, null, (from _ in Enumerable.Repeat(1d, this.GetComponentCount())
                                           select _).ToArray());
    }

    [SpecialName]
    internal override double[] AlternatingValues() {
        // Produces a 0 to 1 pair per component, so two components give 0, 1, 0, 1.
        return (from i in Enumerable.Range(0, this.GetComponentCount() * 2)
                select (double)(i % 2)).ToArray();
    }

    internal override bool TryGetValues(double[] components, out double first, out double second, out double third) {
        // A component count that does not match sets all three outputs to NaN and reports failure
        // without evaluating the function.
        if (components.Length != this.GetComponentCount()) {
            first = (second = (third = double.NaN));
            return false;
        }

        return this.GetContext().TryGetValues(ToKeyedTable().Evaluate(components), out first, out second, out third);
    }

    public static AlternatingVector FromNode(PdfArray array) {
        return NodeExtensions.GetOrCreate(array, () => new AlternatingVector(array));
    }
}
