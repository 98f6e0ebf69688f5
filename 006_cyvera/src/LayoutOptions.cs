/// <summary>
/// Holds the layout options.
/// </summary>
internal sealed class LayoutOptions
{
	#region Static members

	/// <summary>
	/// GetDefault always returns this same mutable instance, so setters called on it affect every
	/// caller that uses it.
	/// </summary>
	private static readonly LayoutOptions s_default = new LayoutOptions();

	#endregion

	#region Fields

	private QuadBounds? m_alignment;
	private ColorValue m_lineMetrics;
	private double? m_cachedHeight;
	private char[] m_newline;
	private Direction m_wrapMode;
	private TokenLimitMode m_tokenLimit;

	#endregion

	#region ctor

	public LayoutOptions()
	{
		// The newline sequence defaults to the platform's Environment.NewLine.
		m_newline = System.Environment.NewLine.ToCharArray();

		// Goes through the setter so that the null check and the cache reset also apply to the
		// default.
		SetLineMetrics(ColorValue.U);
		SetWrapMode(default(Direction));
		SetTokenLimit(TokenLimitMode.Digits6);
	}

	#endregion

	#region Properties

	/// <summary>
	/// Gets an preset instance with the default values.
	/// </summary>
	public static LayoutOptions GetDefault() => s_default;

	public QuadBounds? GetAlignment()
	{
		return m_alignment;
	}

	public void SetAlignment(QuadBounds? value)
	{
		m_alignment = value;
	}

	public ColorValue GetLineMetrics()
	{
		return m_lineMetrics;
	}

	/// <param name="value">The specified value must not be null.</param>
	public void SetLineMetrics(ColorValue value)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException(ResourceStringDecoder.GetString(508157480));
		}

		m_lineMetrics = value;
		// The cached height is computed from the line metrics, so it is reset whenever they
		// change.
		m_cachedHeight = null;
	}

	internal double GetCachedHeight()
	{
		if (!m_cachedHeight.HasValue)
		{
			// Computed on first use from the current line metrics with the argument 32, then
			// cached until SetLineMetrics runs again.
			var fontFace = m_lineMetrics.Z();
			m_cachedHeight = fontFace.Z().u(32);
		}

		return m_cachedHeight.GetValueOrDefault(0);
	}

	/// <summary>
	/// Gets (or sets) the new line character sequences.
	/// </summary>
	public string GetNewline()
	{
		// A new string is made on every call. GetNewlineChars instead returns the stored array
		// itself, so changes to that array change these options.
		return new string(this.m_newline);
	}

	/// <summary>
	/// Gets (or sets) the new line character sequences.
	/// </summary>
	/// <param name="value">The specified value must not be null.</param>
	public void SetNewline(string value)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException(ResourceStringDecoder.GetString(508157491)); 
		}

		// Stores a new char array copied from the string.
		this.m_newline = value.ToCharArray();
	}

	internal char[] GetNewlineChars()
	{
		return this.m_newline;
	}

	public Direction GetWrapMode()
	{
		return this.m_wrapMode;
	}

	public void SetWrapMode(Direction value)
	{
		this.m_wrapMode = value;
	}

	public TokenLimitMode GetTokenLimit()
	{
		return m_tokenLimit;
	}

	public void SetTokenLimit(TokenLimitMode value)
	{
		m_tokenLimit = value;
	}
	#endregion
}
