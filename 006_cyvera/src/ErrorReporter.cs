/*
 * Sends a MessageReporter's message to Diagnostics against the reader context's owner and its
 * location. ReportAndThrow records it as an error, aborts the parser and throws; Report records it
 * as a warning and returns.
 */
using System;

internal sealed class ErrorReporter : MessageReporter
{
	public ErrorReporter(ReaderContext context)
	{
		this.context = context;
	}

	public override void ReportAndThrow()
	{
		string text = base.GetMessage();
		Diagnostics.Error(this.context.GetOwner(), this.context.GetOwner().Location, ResourceStringDecoder.GetString(508245739), ResourceStringDecoder.GetString(508245753), text);
		// The parser is aborted before the throw, so parsing is already stopped even if a caller
		// catches the exception.
		this.context.Parser.Abort();
		throw new Exception(text);
	}

	public override void Report()
	{
		string text = base.GetMessage();
		Diagnostics.Warning(this.context.GetOwner(), this.context.GetOwner().Location, ResourceStringDecoder.GetString(508245739), ResourceStringDecoder.GetString(508245753), text);
	}

	private ReaderContext context;
}
