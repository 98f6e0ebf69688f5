/*
 * Exception for parse errors, created with or without a message and carrying no extra data.
 */
using System;

internal sealed class ParseException2 : Exception
{
    public ParseException2()
    {
    }

    public ParseException2(string message)
        : base(message)
    {
    }
}
