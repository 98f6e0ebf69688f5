/// <summary>
/// Token with a fixed kind and source location, plus mutable text and a flag. KindIs holds only for
/// Text tokens whose text matches the given string through IntConverter.Z. IsTerminal is true for
/// every token except Text tokens that match either of two strings. HasNonWhitespace is true if any
/// character fails CharClass.p. ReadLeadingWhitespace removes and returns the leading run of
/// characters that pass it. SkipNewline drops the first character when IntConverter.Z(text, '\n',
/// 0) is true. IsEmpty tolerates null text, but HasNonWhitespace and ReadLeadingWhitespace read its
/// Length.
/// </summary>
internal class SourceToken
{
	private readonly XP kind;

	private readonly SourceLocation origin;

	private string text;

	private bool flag = false;

	public SourceToken(XP kind, SourceLocation origin, string text = null)
	{
		this.kind = kind;
		this.origin = origin;
		this.text = text;
	}

	public bool HasNonWhitespace()
	{
		for (int i = 0; i < this.text.Length; i++)
		{
			if (!CharClass.p(this.text[i]))
			{
				return true;
			}
		}
		return false;
	}

	public string GetText()
	{
		return this.text;
	}

	public void SetText(string text)
	{
		this.text = text;
	}

	public bool IsEmpty()
	{
		return string.IsNullOrEmpty(this.text);
	}

	public string GetTextValue()
	{
		return this.text;
	}

	public SourceLocation GetOrigin()
	{
		return this.origin;
	}

	public bool IsSpecialKind()
	{
		return this.kind == XP.Text || this.kind == XP.Para;
	}

	public bool IsZwText()
	{
		return this.KindIs(Defaults2.Bh);
	}

	public bool IsTerminal()
	{
		return (!this.KindIs(ResourceStringDecoder.GetString(508210067)) && !this.KindIs(ResourceStringDecoder.GetString(508209760))) || this.kind == XP.Para;
	}

	public XP GetKind()
	{
		return this.kind;
	}

	public bool GetFlag()
	{
		return this.flag;
	}

	internal void SetFlag(bool value)
	{
		this.flag = value;
	}

	public string ReadLeadingWhitespace()
	{
		int i = 0;
		for (i = 0; i < this.text.Length && CharClass.p(this.text[i]); i++)
		{
		}
		string result = this.text.Substring(0, i);
		this.text = this.text.Substring(i);
		return result;
	}

	public void SkipNewline()
	{
		if (IntConverter.Z(this.text, '\n', 0))
		{
			this.text = this.text.Substring(1);
		}
	}

	public nP AsInterface()
	{
		return (nP)(object)this;
	}

	public bool KindIs(string value)
	{
		return this.kind == XP.Text && IntConverter.Z(this.text, value);
	}
}
