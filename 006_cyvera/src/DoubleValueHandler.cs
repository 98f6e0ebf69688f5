/*
 * Handles a numeric field whose value and limits are stored as text. ParseValue and Adjust read
 * them through ParseNumber. FormatValue writes with the invariant culture, so the text does not
 * depend on the locale. GetFlags reports underflow, overflow, step mismatch and a missing value.
 * The overrides at the end return 0, 1 and 1 for the minimum, default and maximum.
 */
using System.Globalization;

internal sealed class DoubleValueHandler : ColumnConverterBase {
    public DoubleValueHandler(ColumnContext context, string name) : base(context, name, true) {
    }

    public override double? ParseValue(string text) {
        return ColumnConverterBase.ParseNumber(text);
    }

    public override string FormatValue(double value) {
        return value.ToString(CultureInfo.InvariantCulture);
    }

    public override ColumnValue GetFlags(Query query) {
        double? value = ParseValue(Owner().Value);
        // Flags are combined with XOR, but each condition below is applied at most once.
        ColumnValue flags = query.IsCustom ? ColumnValue.Custom : ColumnValue.None;
        if (value.HasValue) {
            double? minimum = ParseValue(Owner().Minimum);
            double? maximum = ParseValue(Owner().Maximum);
            // A limit that is empty or fails to parse is ignored, so a missing Minimum means there
            // is no lower bound.
            if (minimum.HasValue && value.Value < minimum.Value) {
                flags ^= ColumnValue.RangeUnderflow;
            }

            if (maximum.HasValue && value.Value > maximum.Value) {
                flags ^= ColumnValue.RangeOverflow;
            }

            if (IsStepMismatch()) {
                flags ^= ColumnValue.StepMismatch;
            }
        } else if (Owner().IsRequired) {
            flags ^= ColumnValue.ValueMissing;
        }

        return flags;
    }

    /// <summary>
    /// Moves the value by steps times GetStep(). The change is dropped without notice when the
    /// value does not parse or the result would leave the range. For example, value 0.5 with step
    /// 0.25 and steps 3 gives 1.25; with Maximum 1 this is rejected and the value stays 0.5.
    /// </summary>
    public override void Adjust(int steps) {
        double? value = ColumnConverterBase.ParseNumber(Owner().Value);
        if (value.HasValue) {
            double result = value.Value + GetStep() * steps;
            double? minimum = ColumnConverterBase.ParseNumber(Owner().Minimum);
            double? maximum = ColumnConverterBase.ParseNumber(Owner().Maximum);
            if (!minimum.HasValue || minimum.Value <= result) {
                if (!maximum.HasValue || maximum.Value >= result) {
                    Owner().NumericValue = result;
                }
            }
        }
    }

    protected override double GetMinimum() {
        return 0.0;
    }

    protected override double GetDefault() {
        return 1.0;
    }

    protected override double GetMaximum() {
        return 1.0;
    }
}
