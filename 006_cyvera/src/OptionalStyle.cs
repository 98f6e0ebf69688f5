/*
 * Holds ten optional style values, each null when unset, and gives them value equality, hashing
 * and copying. Equals compares the fields in declaration order and stops at the first mismatch.
 * GetHashCode passes HashCombiner.Z each field's HasValue hash followed by its value hash, in the
 * same order. Clone copies all ten fields into a new instance. All three methods must list the
 * same fields: a field added to the class has to be added to each of them, or equal instances
 * could hash differently and clones could lose values.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Equality does not call the base class Equals; only the ten fields below are compared.
/// </summary>
internal sealed class OptionalStyle : CacheEntry2 {
    /// <summary>
    /// Null means unset. An unset field matches only another unset field, never a set one, whatever
    /// that value is.
    /// </summary>
    public Alignment5? Anchor;
    public bool? IsVisible;
    public ArgbColor? LineCap;
    public int? Order;
    public Margins? Join;
    public double? Opacity;
    public double? Offset;
    public WeightedHandle? FillRule;
    public int? Index;
    public ChartItem? Blend;

    public OptionalStyle() { }

    /// <summary>Serves as the default hash function.</summary>
    public override int GetHashCode() { return HashCombiner.Z(new int[] { Anchor.HasValue.GetHashCode(), Anchor.GetHashCode(), IsVisible.HasValue.GetHashCode(), IsVisible.GetHashCode(), LineCap.HasValue.GetHashCode(), LineCap.GetHashCode(), Order.HasValue.GetHashCode(), Order.GetHashCode(), Join.HasValue.GetHashCode(), Join.GetHashCode(), Opacity.HasValue.GetHashCode(), Opacity.GetHashCode(), Offset.HasValue.GetHashCode(), Offset.GetHashCode(), FillRule.HasValue.GetHashCode(), FillRule.GetHashCode(), Index.HasValue.GetHashCode(), Index.GetHashCode(), Blend.HasValue.GetHashCode(), Blend.GetHashCode() }); }

    /// <summary>Determines whether the specified object is equal to the current object.</summary>
    public override bool Equals(object obj) {
        // The same reference is equal without any field being compared.
        if (this == obj) { return true; }
        // A null obj, or an object of another type, fails the as cast and falls through to return
        // false.
        OptionalStyle other = obj as OptionalStyle;
        if (other != null) {
            // leftInt and rightInt are reused for Order and then Index, and leftDouble and
            // rightDouble for Opacity and then Offset. Each pair is reassigned just before its
            // test.
            int? leftInt, rightInt;
            double? leftDouble, rightDouble;
            Alignment5? leftAnchor = Anchor;
            Alignment5? rightAnchor = other.Anchor;
            // Every test follows one rule: if exactly one side has a value, the result is false;
            // if neither has one, the fields match; otherwise the values are compared with ==. For
            // example, an unset Anchor against a set Anchor gives false.
            if (leftAnchor.HasValue == rightAnchor.HasValue ? !leftAnchor.HasValue || leftAnchor.GetValueOrDefault() == rightAnchor.GetValueOrDefault() : false) {
                bool? leftVisible = IsVisible;
                bool? rightVisible = other.IsVisible;
                if (leftVisible.HasValue == rightVisible.HasValue ? !leftVisible.HasValue || leftVisible.GetValueOrDefault() == rightVisible.GetValueOrDefault() : false) {
                    ArgbColor? leftCap = LineCap;
                    ArgbColor? rightCap = other.LineCap;
                    if (leftCap.HasValue == rightCap.HasValue ? !leftCap.HasValue || (leftCap.GetValueOrDefault() == rightCap.GetValueOrDefault()) : false) {
                        leftInt = Order;
                        rightInt = other.Order;
                        if (leftInt.HasValue == rightInt.HasValue ? !leftInt.HasValue || leftInt.GetValueOrDefault() == rightInt.GetValueOrDefault() : false) {
                            Margins? leftJoin = Join;
                            Margins? rightJoin = other.Join;
                            if (leftJoin.HasValue == rightJoin.HasValue ? !leftJoin.HasValue || leftJoin.GetValueOrDefault() == rightJoin.GetValueOrDefault() : false) {
                                leftDouble = Opacity;
                                rightDouble = other.Opacity;
                                // This uses double ==, so a NaN Opacity never equals another
                                // instance's NaN, and two such distinct objects are unequal. 0.0
                                // and -0.0 count as equal.
                                if (leftDouble.HasValue == rightDouble.HasValue ? !leftDouble.HasValue || leftDouble.GetValueOrDefault() == rightDouble.GetValueOrDefault() : false) {
                                    leftDouble = Offset;
                                    rightDouble = other.Offset;
                                    if (leftDouble.HasValue == rightDouble.HasValue ? !leftDouble.HasValue || leftDouble.GetValueOrDefault() == rightDouble.GetValueOrDefault() : false) {
                                        WeightedHandle? leftRule = FillRule;
                                        WeightedHandle? rightRule = other.FillRule;
                                        if (leftRule.HasValue == rightRule.HasValue ? !leftRule.HasValue || leftRule.GetValueOrDefault() == rightRule.GetValueOrDefault() : false) {
                                            leftInt = Index;
                                            rightInt = other.Index;
                                            if (leftInt.HasValue == rightInt.HasValue ? !leftInt.HasValue || leftInt.GetValueOrDefault() == rightInt.GetValueOrDefault() : false) {
                                                ChartItem? leftBlend = Blend;
                                                ChartItem? rightBlend = other.Blend;
                                                // The last field's comparison is returned directly,
                                                // so reaching this point means the other nine fields
                                                // matched.
                                                return leftBlend.HasValue == rightBlend.HasValue ? (!leftBlend.HasValue || leftBlend.GetValueOrDefault() == rightBlend.GetValueOrDefault()) : false;
                                            } else {
                                                return false;
                                            }
                                        } else {
                                            return false;
                                        }
                                    } else {
                                        return false;
                                    }
                                } else {
                                    return false;
                                }
                            } else {
                                return false;
                            }
                        } else {
                            return false;
                        }
                    } else {
                        return false;
                    }
                } else {
                    return false;
                }
            } else {
                return false;
            }
        } else {
            // Reached when obj is null or is not an OptionalStyle.
            return false;
        }
    }

    /// <summary>
    /// The fields are nullable values copied by assignment, so later assignments to the copy's
    /// fields do not affect this instance.
    /// </summary>
    public OptionalStyle Clone() {
        return new OptionalStyle {
            Anchor = Anchor,
            IsVisible = IsVisible,
            LineCap = LineCap,
            Order = Order,
            Join = Join,
            Opacity = Opacity,
            Offset = Offset,
            FillRule = FillRule,
            Index = Index,
            Blend = Blend
        };
    }
}
