/*
 * Exception type with message and parameterless constructors and no added state.
 */
using System;

internal class TemplateException : Exception
{
    public TemplateException(string message) : base(message)
    {
    }

    public TemplateException()
    {
    }
}
