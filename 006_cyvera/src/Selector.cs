/*
 * Holds seven INamed parts and builds one label from them. First to fifth are each added when
 * non-null, with a space before any that follows earlier text. Sixth is added after a decoded
 * separator string. Last always closes the label, after a space when anything precedes it.
 */
using System.Text;

internal sealed class Selector : KeyBase, INamed
{
    private readonly INamed last;

    private readonly INamed sixth;

    private readonly INamed fifth;

    private readonly INamed fourth;

    private readonly INamed first;

    private readonly INamed second;

    private readonly INamed third;

    public Selector(INamed first, INamed second, INamed third, INamed fourth, INamed fifth, INamed sixth, INamed last)
    {
        this.first = first;
        this.second = second;
        this.third = third;
        this.fourth = fourth;
        this.fifth = fifth;
        this.sixth = sixth;
        this.last = last;
    }

    public INamed GetLast()
    {
        return this.last;
    }

    public INamed GetSixth()
    {
        return this.sixth;
    }

    public INamed GetFifth()
    {
        return this.fifth;
    }

    public INamed GetFourth()
    {
        return this.fourth;
    }

    public INamed GetFirst()
    {
        return this.first;
    }

    public INamed GetSecond()
    {
        return this.second;
    }

    public INamed GetThird()
    {
        return this.third;
    }

    public string GetLabel()
    {
        // The builder comes from StringBuilderHelper and is turned into the result by
        // StringBuilderHelper.Z.
        StringBuilder stringBuilder = StringBuilderHelper.irm();
        if (this.first != null)
        {
            if (stringBuilder.Length > 0)
            {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append(this.first.GetLabel());
        }
        if (this.second != null)
        {
            if (stringBuilder.Length > 0)
            {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append(this.second.GetLabel());
        }
        if (this.third != null)
        {
            if (stringBuilder.Length > 0)
            {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append(this.third.GetLabel());
        }
        if (this.fourth != null)
        {
            if (stringBuilder.Length > 0)
            {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append(this.fourth.GetLabel());
        }
        if (this.fifth != null)
        {
            if (stringBuilder.Length > 0)
            {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append(this.fifth.GetLabel());
        }
        if (this.sixth != null)
        {
            // Unlike the earlier parts, sixth gets the decoded separator with no length check, so
            // with no earlier parts the label starts with that separator.
            stringBuilder.Append(ResourceStringDecoder.GetString(508184642));
            stringBuilder.Append(this.sixth.GetLabel());
        }
        // last is dereferenced unconditionally, so it must never be null. With only last set, the
        // result is its label alone; with first and last, it is first's label, a space, then
        // last's label.
        if (stringBuilder.Length > 0)
        {
            stringBuilder.Append(' ');
        }
        stringBuilder.Append(this.last.GetLabel());
        return StringBuilderHelper.Z(stringBuilder);
    }
}
