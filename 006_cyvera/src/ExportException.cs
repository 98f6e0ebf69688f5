/*
 * Exception for export failures, carrying either a default message from resources or one supplied
 * by the caller.
 */
using System;

internal sealed class ExportException : Exception
{
	public ExportException()
		: base(ResourceStringDecoder.GetString(508280214))
	{
	}

	public ExportException(string message)
		: base(message)
	{
	}
}
