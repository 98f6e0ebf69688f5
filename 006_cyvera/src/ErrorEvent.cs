/*
 * Event node whose tagged properties report a file name, line, column and exception. All four are
 * set together by Initialize, because the setters are private. Message is read from the stored
 * exception, so Initialize must have been given a non-null error before Message is read.
 */
using System;

[Tag("ErrorEvent")]
internal sealed class ErrorEvent : ElementNode
{
	private string fileName;

	private int lineNumber;

	private int columnNumber;

	private Exception error;

	[Tag("message")]
	public string Message => this.Error.Message;

	[Tag("filename")]
	public string FileName
	{
		get
		{
			return this.fileName;
		}
		private set
		{
			this.fileName = value;
		}
	}

	[Tag("lineno")]
	public int LineNumber
	{
		get
		{
			return this.lineNumber;
		}
		private set
		{
			this.lineNumber = value;
		}
	}

	[Tag("colno")]
	public int ColumnNumber
	{
		get
		{
			return this.columnNumber;
		}
		private set
		{
			this.columnNumber = value;
		}
	}

	[Tag("error")]
	public Exception Error
	{
		get
		{
			return this.error;
		}
		private set
		{
			this.error = value;
		}
	}

	public void Initialize(string fileName, int lineNumber, int columnNumber, Exception error)
	{
		this.FileName = fileName;
		this.LineNumber = lineNumber;
		this.ColumnNumber = columnNumber;
		this.Error = error;
	}
}
