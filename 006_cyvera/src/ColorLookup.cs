/*
 * Reads colours from a PDF indexed colour space array. Element 1 is the base space, element 2 the
 * highest valid index, and element 3 the lookup table, held as a string or a stream. A single
 * component value picks a palette entry, that entry's run of bytes is scaled to 0..1, and the base
 * space converts those samples through its own TryGetValues. The table bytes are read once and
 * cached, while the base space and the highest index are read again from the array on every use.
 */
using System;
using System.IO;
using System.Linq;

internal sealed class ColorLookup : NumericValue {
    /// <summary>
    /// The constructor is private, so instances come only from FromNode.
    /// </summary>
    ColorLookup(PdfArray array) : base(array) {
    }
    /// <summary>
    /// Component values are palette indices, so the default range is 0 to 255.
    /// </summary>
    static readonly double[] sampleRange = new double[]{0, 255};
    byte[] lookupBytes;
    public override ColorFamily Family => ColorFamily.Indexed;
    public override int ChannelCount => 1;
    /// <summary>
    /// The base space may be a name, resolved through FromType, or an array, resolved through
    /// FromNode.
    /// </summary>
    public NumericValue GetContext() {
        PdfObject baseObject = ArrayAccess.C(NodeExtensions.ToBa(this), 1, new ObjectKind[]{ObjectKind.Name, ObjectKind.Array});
        PdfName name = baseObject as PdfName;
        if (name != null) {
            return NumericValue.FromType(name);
        }
        return NumericValue.FromNode((PdfArray)baseObject);
    }
    public int ReadNumber() {
        return ((PdfNumber)ArrayAccess.C(NodeExtensions.ToBa(this), 2, new ObjectKind[]{ObjectKind.Number})).Z();
    }
    byte[] ReadLookupBytes() {
        PdfObject lookup = ArrayAccess.C(NodeExtensions.ToBa(this), 3, new ObjectKind[]{ObjectKind.String, ObjectKind.Stream});
        PdfString text = lookup as PdfString;
        if (text != null) {
            return text.ToBytes();
        }
        // Any lookup that is not a string is read whole from its content stream into a buffer
        // sized to the stream length.
        using (Stream B = ((XmlBinaryContent)lookup).Open(default(OpenAccess), default(OpenShare))) {
            byte[] Y = new byte[B.Length];
            int filled = 0;
            while (filled < Y.Length) {
                int count = B.Read(Y, filled, Y.Length - filled);
                if (count <= 0) {
                    break;
                }
                filled += count;
            }
            return Y;
        }
    }
    internal double[] GetSample(int index) {
        if (null == lookupBytes) {
            lookupBytes = ReadLookupBytes();
        }
        // An empty table gives all-zero samples, one for each channel of the base space.
        if (0 == lookupBytes.Length) {
            return Enumerable.Repeat(0d, GetContext().ChannelCount).ToArray();
        }
        // The index is clamped to the range 0 to the highest index, then multiplied by the base
        // channel count to find its bytes. For example, with 3 channels, a highest index of 255
        // and index 2, bytes 6 to 8 are taken, and 255, 128, 0 become 1, 0.502, 0. An index of 300
        // uses 255, and an index of -4 uses 0.
        return lookupBytes.Skip(Math.Max(0, Math.Min(ReadNumber(), index)) * GetContext().ChannelCount).Take(GetContext().ChannelCount).Select(value => value / 255d).ToArray();
    }
    internal override bool TryGetValues(double[] values, out double first, out double second, out double third) {
        // Exactly one component is accepted. Any other count sets all outputs to NaN and reports
        // failure.
        if (values.Length != 1) {
            first = second = third = double.NaN;
            return false;
        }
        // The component is truncated to an int, so 2.9 selects entry 2.
        return GetContext().TryGetValues(GetSample((int)values[0]), out first, out second, out third);
    }
    /// <summary>
    /// The single zero component selects palette entry 0.
    /// </summary>
    internal override ColorEntry DefaultColor => new ColorEntry(this, null, Enumerable.Repeat(0d, ChannelCount).ToArray());
    internal override double[] DefaultRange => sampleRange;
    public static ColorLookup FromNode(PdfArray array) {
        return NodeExtensions.GetOrCreate(array, () => new ColorLookup(array));
    }
}
