/*
 * An element whose begin and duration are stored as invariant-culture text properties, read and
 * written through PropertyAccessor.Z. GetProgress divides begin by duration.
 */
using System;
using System.Globalization;

internal sealed class TimedElement : BaseRequest, od, nw, IElement, Container, Settings, q0, IParentNode, IChildNode, P0, yS, UU {
    private readonly nC timing;

    /// <summary>
    /// Registers the element under the Defaults2.gh name and creates a separate nC timing object
    /// for each element.
    /// </summary>
    public TimedElement(ContainerHandle container, string name = null) : base(container, Defaults2.gh, name, ElementFlags.Z) {
        timing = new nC();
    }

    public bC GetTiming() {
        return timing;
    }

    public bool HasBegin() {
        // A missing or empty begin property counts as absent.
        return !string.IsNullOrEmpty(PropertyAccessor.Z(this, CharsetKeywords.I));
    }

    public double GetBegin() {
        return IntConverter.Z(PropertyAccessor.Z(this, CharsetKeywords.I), 0.0);
    }

    public void SetBegin(double value) {
        // Invariant formatting always writes a decimal point, so 1.5 is stored as 1.5 in every
        // culture.
        PropertyAccessor.Z(this, CharsetKeywords.I, value.ToString(NumberFormatInfo.InvariantInfo), false);
    }

    public double GetDuration() {
        return IntConverter.Z(PropertyAccessor.Z(this, CharsetKeywords.Zh), 1.0);
    }

    public void SetDuration(double value) {
        PropertyAccessor.Z(this, CharsetKeywords.Zh, value.ToString(NumberFormatInfo.InvariantInfo), false);
    }

    public double GetProgress() {
        if (!HasBegin()) {
            // -1 means no begin is set; the clamped ratio is never negative.
            return -1.0;
        }
        // The ratio is clamped to 0..1: begin 3 with duration 2 gives 1.5, returned as 1.0. A zero
        // begin with a zero duration gives NaN, which Math.Min and Math.Max pass through
        // unchanged.
        return Math.Max(Math.Min(GetBegin() / GetDuration(), 1.0), 0.0);
    }
}
