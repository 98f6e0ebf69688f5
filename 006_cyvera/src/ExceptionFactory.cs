/*
 * Creates exception objects for callers to throw, taking every message from ResourceStringDecoder.
 * Most out-of-range builders share an argument layout: args[0] is cast to string as the parameter
 * name, args[1] is the reported actual value, and the whole array goes to string.Format so that
 * placeholders index the same positions. OutOfRangeWithList and InvalidOperationJoined switch from
 * one format string to a joined list when given more arguments.
 */
using System;
using System.Text;

internal static class ExceptionFactory
{
    public static ArgumentOutOfRangeException OutOfRangeWithValue(object[] args)
    {
        // A non-string args[0] makes the cast throw InvalidCastException before any exception is
        // built.
        return new ArgumentOutOfRangeException((string)args[0], args[1], string.Format(ResourceStringDecoder.GetString(508151725), args));
    }

    public static ArgumentOutOfRangeException OutOfRangeWithLimit(object[] args)
    {
        return new ArgumentOutOfRangeException((string)args[0], args[1], string.Format(ResourceStringDecoder.GetString(508151397), args));
    }

    public static ArgumentOutOfRangeException OutOfRangeWithBounds(object[] args)
    {
        return new ArgumentOutOfRangeException((string)args[0], args[1], string.Format(ResourceStringDecoder.GetString(508151371), args));
    }

    public static ArgumentOutOfRangeException OutOfRangeWithList(object[] args)
    {
        // Exactly three arguments use one format string; any other length builds a list.
        if (args.Length == 3)
        {
            return new ArgumentOutOfRangeException((string)args[0], args[1], string.Format(ResourceStringDecoder.GetString(508151357), args));
        }
        // Example with five args (name, value, x, y, z): prefix + x + separator + y, then the tail
        // format applied to z. With two args the loop is empty and the tail format gets args[1].
        StringBuilder stringBuilder = new StringBuilder(ResourceStringDecoder.GetString(508151321));
        // Items run from args[2] to the second-to-last, and the separator goes only between items.
        for (int i = 2; i < args.Length - 1; i++)
        {
            if (i > 2)
            {
                stringBuilder.Append(ResourceStringDecoder.GetString(508184828));
            }
            stringBuilder.Append(args[i]);
        }
        stringBuilder.Append(string.Format(ResourceStringDecoder.GetString(508151537), args[args.Length - 1]));
        return new ArgumentOutOfRangeException((string)args[0], args[1], stringBuilder.ToString());
    }

    public static ArgumentOutOfRangeException OutOfRangeWithCount(object[] args)
    {
        return new ArgumentOutOfRangeException((string)args[0], args[1], string.Format(ResourceStringDecoder.GetString(508151488), args));
    }

    public static ArgumentOutOfRangeException OutOfRangeWithIndex(object[] args)
    {
        return new ArgumentOutOfRangeException((string)args[0], args[1], string.Format(ResourceStringDecoder.GetString(508151465), args));
    }

    public static ArgumentOutOfRangeException OutOfRangeNamed(object[] args)
    {
        // The parameter name is fixed here and args[0] is the actual value, unlike the builders
        // above.
        return new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508151454), args[0], ResourceStringDecoder.GetString(508150122));
    }

    public static ArgumentOutOfRangeException OutOfRangeNamedMinimum(object[] args)
    {
        // Uses the same fixed parameter name as OutOfRangeNamed; only the message differs.
        return new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508151454), args[0], ResourceStringDecoder.GetString(508150103));
    }

    public static NotSupportedException NotSupported()
    {
        return new NotSupportedException(ResourceStringDecoder.GetString(508150244));
    }

    public static InvalidOperationException InvalidOperationWithArgs(object[] args)
    {
        // Uses the same format resource as InvalidArgumentFormatted but produces an
        // InvalidOperationException.
        return new InvalidOperationException(string.Format(ResourceStringDecoder.GetString(508150203), args));
    }

    public static InvalidOperationException InvalidOperation()
    {
        return new InvalidOperationException(ResourceStringDecoder.GetString(508150163));
    }

    public static ArgumentException InvalidArgument()
    {
        return new ArgumentException(ResourceStringDecoder.GetString(508149848));
    }

    public static ArgumentException InvalidArgumentNoMessage()
    {
        return new ArgumentException(ResourceStringDecoder.GetString(508149783));
    }

    public static ArgumentException InvalidArgumentEmpty()
    {
        return new ArgumentException(ResourceStringDecoder.GetString(508150012));
    }

    public static ArgumentException InvalidArgumentNull()
    {
        return new ArgumentException(ResourceStringDecoder.GetString(508149983));
    }

    public static ArgumentException InvalidArgumentWithName(object[] args)
    {
        // The message is fixed; args[0] only supplies the parameter name, which ArgumentException
        // reports alongside the message.
        return new ArgumentException(ResourceStringDecoder.GetString(508149946), (string)args[0]);
    }

    public static ArgumentException InvalidArgumentDuplicate()
    {
        return new ArgumentException(ResourceStringDecoder.GetString(508150638));
    }

    public static ArgumentException InvalidArgumentFormattedWithName(object[] args)
    {
        // args[0] serves both as a format argument and as the parameter name.
        return new ArgumentException(string.Format(ResourceStringDecoder.GetString(508150577), args), (string)args[0]);
    }

    public static InvalidOperationException InvalidOperationFormattedA(object[] args)
    {
        return new InvalidOperationException(string.Format(ResourceStringDecoder.GetString(508150767), args));
    }

    public static InvalidOperationException InvalidOperationFormattedB(object[] args)
    {
        return new InvalidOperationException(string.Format(ResourceStringDecoder.GetString(508150747), args));
    }

    public static InvalidOperationException InvalidOperationState()
    {
        return new InvalidOperationException(ResourceStringDecoder.GetString(508150658));
    }

    public static ArgumentException InvalidArgumentRange()
    {
        return new ArgumentException(ResourceStringDecoder.GetString(508150339));
    }

    public static ArgumentException InvalidArgumentLength()
    {
        return new ArgumentException(ResourceStringDecoder.GetString(508150306));
    }

    public static NotSupportedException NotSupportedFormatted(object[] args)
    {
        return new NotSupportedException(string.Format(ResourceStringDecoder.GetString(508150275), args));
    }

    public static ArgumentException InvalidArgumentFormatted(object[] args)
    {
        // Shares its format string with InvalidOperationWithArgs.
        return new ArgumentException(string.Format(ResourceStringDecoder.GetString(508150203), args));
    }

    public static ArgumentException InvalidArgumentFormattedAlternate(object[] args)
    {
        return new ArgumentException(string.Format(ResourceStringDecoder.GetString(508150483), args));
    }

    public static InvalidOperationException InvalidOperationFormattedC(object[] args)
    {
        return new InvalidOperationException(string.Format(ResourceStringDecoder.GetString(508150459), args));
    }

    public static InvalidOperationException InvalidOperationFormattedD(object[] args)
    {
        return new InvalidOperationException(string.Format(ResourceStringDecoder.GetString(508150428), args));
    }

    public static InvalidOperationException InvalidOperationJoined(object[] args)
    {
        // Two arguments use one format; longer arrays build a list with the same separator and
        // tail format as OutOfRangeWithList.
        if (args.Length == 2)
        {
            return new InvalidOperationException(string.Format(ResourceStringDecoder.GetString(508153161), args));
        }
        // Example with four args (a, b, c, d): the prefix is formatted with a, then b + separator
        // + c follow, then the tail format is applied to d.
        StringBuilder stringBuilder = new StringBuilder(string.Format(ResourceStringDecoder.GetString(508153120), args[0]));
        for (int i = 1; i < args.Length - 1; i++)
        {
            if (i > 1)
            {
                stringBuilder.Append(ResourceStringDecoder.GetString(508184828));
            }
            stringBuilder.Append(args[i]);
        }
        stringBuilder.Append(string.Format(ResourceStringDecoder.GetString(508151537), args[args.Length - 1]));
        return new InvalidOperationException(stringBuilder.ToString());
    }

    public static InvalidOperationException InvalidOperationFormattedE(object[] args)
    {
        return new InvalidOperationException(string.Format(ResourceStringDecoder.GetString(508153139), args));
    }

    public static InvalidOperationException InvalidOperationFormattedF(object[] args)
    {
        return new InvalidOperationException(string.Format(ResourceStringDecoder.GetString(508153111), args));
    }

    public static InvalidOperationException InvalidOperationMissing()
    {
        return new InvalidOperationException(ResourceStringDecoder.GetString(508153287));
    }

    public static InvalidOperationException InvalidOperationClosed()
    {
        return new InvalidOperationException(ResourceStringDecoder.GetString(508153255));
    }

    public static InvalidOperationException InvalidOperationEmpty()
    {
        return new InvalidOperationException(ResourceStringDecoder.GetString(508152873));
    }

    public static InvalidOperationException InvalidOperationNotFound()
    {
        return new InvalidOperationException(ResourceStringDecoder.GetString(508153056));
    }
}
