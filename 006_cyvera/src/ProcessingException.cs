/*
 * Exception that carries only a message, passed unchanged to the base Exception.
 */
using System;

internal sealed class ProcessingException : Exception
{
	public ProcessingException(string message)
		: base(message)
	{
	}
}
