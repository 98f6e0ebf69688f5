/*
 * Builds a descriptor string from up to four named parts, an optional prefix keyword and a join
 * mode. GetLabel joins their labels with a resource separator, and the getters return the parts as
 * given.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class CompositeDescriptor : KeyBase, INamed
{
    private readonly bool prefixed;
    private readonly INamed left;
    private readonly INamed right;
    private readonly INamed third;
    private readonly INamed fourth;
    private readonly RgbColor joinMode;

    public CompositeDescriptor(bool prefixed, INamed left, INamed right, INamed third, INamed fourth, RgbColor joinMode)
    {
        this.prefixed = prefixed;
        this.left = left;
        this.right = right;
        this.third = third;
        this.fourth = fourth;
        this.joinMode = joinMode;
    }

    [SpecialName]
    public string GetLabel()
    {
        // Labels are added in a fixed order: the prefix when set, then left and right (both must
        // be non-null), then third and fourth unless they are null or equal ColorValue2.bma, then
        // the join mode unless it is hcs. For example, a prefixed descriptor with no third or
        // fourth part and join mode hcs yields MA, left and right.
        List<string> parts = new List<string>();

        if (prefixed)
        {
            parts.Add(Keyword.MA);
        }

        parts.Add(left.GetLabel());
        parts.Add(right.GetLabel());

        if (third != null && !third.Equals(ColorValue2.bma))
        {
            parts.Add(third.GetLabel());
        }

        if (fourth != null && !fourth.Equals(ColorValue2.bma))
        {
            parts.Add(fourth.GetLabel());
        }

        if (joinMode != RgbColor.hcs)
        {
            parts.Add(joinMode.GetLabel());
        }

        return string.Join(ResourceStringDecoder.GetString(508186923), parts);
    }

    public RgbColor GetJoinMode()
    {
        return joinMode;
    }

    public INamed GetLeft()
    {
        return left;
    }

    public INamed GetRight()
    {
        return right;
    }

    public INamed GetThird()
    {
        return third;
    }

    public INamed GetFourth()
    {
        return fourth;
    }

    public bool IsPrefixed()
    {
        return prefixed;
    }
}
