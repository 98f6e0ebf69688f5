/*
 * Holds up to seven optional named parts and builds a single label from the parts that are
 * present.
 */
using System.Text;

internal sealed class CompoundType : KeyBase, INamed
{
    private readonly INamed first;
    private readonly INamed second;
    private readonly INamed third;
    private readonly INamed fourth;
    private readonly INamed fifth;
    private readonly INamed sixth;
    private readonly INamed seventh;

    public CompoundType(INamed first, INamed second, INamed third, INamed fourth, INamed fifth, INamed sixth, INamed seventh)
    {
        this.first = first;
        this.second = second;
        this.third = third;
        this.fourth = fourth;
        this.fifth = fifth;
        this.sixth = sixth;
        this.seventh = seventh;
    }

    public INamed First()
    {
        return first;
    }

    public INamed Second()
    {
        return second;
    }

    public INamed Third()
    {
        return third;
    }

    public INamed Fourth()
    {
        return fourth;
    }

    public INamed Fifth()
    {
        return fifth;
    }

    public INamed Sixth()
    {
        return sixth;
    }

    public INamed Seventh()
    {
        return seventh;
    }

    /// <summary>
    /// Joins the labels of the non-null parts in order with single spaces and never starts with a
    /// space. third is added only when second is present, and it follows second directly after a
    /// decoded separator instead of a space. E.g. first a, second b, third c and fifth e give a b,
    /// the separator, c, a space, then e.
    /// </summary>
    public string GetLabel()
    {
        // The builder comes from StringBuilderHelper and must go back through ToStringAndRelease,
        // which also produces the result.
        StringBuilder builder = StringBuilderHelper.Acquire();
        if (first != null)
        {
            if (builder.Length > 0)
            {
                builder.Append(' ');
            }
            builder.Append(first.GetLabel());
        }
        if (second != null)
        {
            if (builder.Length > 0)
            {
                builder.Append(' ');
            }
            builder.Append(second.GetLabel());
            if (third != null)
            {
                builder.Append(ResourceStringDecoder.GetString(508184642));
                builder.Append(third.GetLabel());
            }
        }
        if (fourth != null)
        {
            if (builder.Length > 0)
            {
                builder.Append(' ');
            }
            builder.Append(fourth.GetLabel());
        }
        if (fifth != null)
        {
            if (builder.Length > 0)
            {
                builder.Append(' ');
            }
            builder.Append(fifth.GetLabel());
        }
        if (sixth != null)
        {
            if (builder.Length > 0)
            {
                builder.Append(' ');
            }
            builder.Append(sixth.GetLabel());
        }
        if (seventh != null)
        {
            if (builder.Length > 0)
            {
                builder.Append(' ');
            }
            builder.Append(seventh.GetLabel());
        }
        return StringBuilderHelper.ToStringAndRelease(builder);
    }
}
