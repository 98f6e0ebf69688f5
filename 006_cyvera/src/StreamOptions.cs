/*
 * Holds output stream settings whose defaults and allowed values depend on the MapKind fixed at
 * construction. Setters clamp the numeric values and throw NotSupportedException for values the
 * mode does not accept. Clone copies every field as it is.
 */
using System;

internal sealed class StreamOptions
{
	#region Fields

	private MapKind m_mode;
	/// <summary>
	/// Starts at 0, the bottom of the 0-4 range.
	/// </summary>
	private int m_quality;
	private FlushPolicy m_flush;
	private StreamStrategy m_strategy;
	private ParagraphStyle m_compression;
	private int m_blockCount;

	#endregion

	#region ctor

	internal StreamOptions(MapKind mode)
	{
		this.m_mode = mode;

		// Vertical mode starts with flush None and compression Kern; every other mode starts with
		// Mixed for both.
		if (mode == MapKind.Vertical)
		{
			m_flush = FlushPolicy.None;
			m_compression = ParagraphStyle.Kern;
		}
		else
		{
			m_flush = FlushPolicy.Mixed;
			m_compression = ParagraphStyle.Mixed;
		}

		m_strategy = StreamStrategy.None;
		this.m_blockCount = 1;
	}

	#endregion

	#region Properties

	internal MapKind GetMode()
	{
		return this.m_mode;
	}

	/// <summary>
	/// Gets the level. Supported are the values from 0 to 4.
	/// </summary>
	public int GetQuality()
	{
		return this.m_quality;
	}

	/// <summary>
	/// Sets the level. The value is clamped to the range from 0 to 4.
	/// </summary>
	public void SetQuality(int value)
	{
		// Out-of-range values are clamped rather than rejected: 7 becomes 4 and -2 becomes 0.
		this.m_quality = Math.Max(0, Math.Min(4, value));
	}

	public FlushPolicy GetFlush()
	{
		return this.m_flush;
	}

	public void SetFlush(FlushPolicy value)
	{
		// Vertical mode accepts only Glyphs or None; every other mode accepts only Mixed or
		// Outline.
		if (this.m_mode == MapKind.Vertical)
		{
			if (value != FlushPolicy.Glyphs && value != FlushPolicy.None)
			{
				throw new NotSupportedException();
			}
		}
		else if (value != FlushPolicy.Mixed && value != FlushPolicy.Outline)
		{
			throw new NotSupportedException();
		}

		this.m_flush = value;
	}

	public StreamStrategy GetStrategy()
	{
		return this.m_strategy;
	}

	public void SetStrategy(StreamStrategy value)
	{
		// Only Horizontal mode rejects OverRight; every other value is accepted in any mode.
		if (this.m_mode == MapKind.Horizontal)
		{
			if (value == StreamStrategy.OverRight)
			{
				throw new NotSupportedException();
			}
		}

		this.m_strategy = value;
	}

	public ParagraphStyle GetCompression()
	{
		return this.m_compression;
	}

	public void SetCompression(ParagraphStyle value)
	{
		// The allowed compression values are the same in every mode.
		switch (value)
		{
			case ParagraphStyle.Combine:
			case ParagraphStyle.Kern:
			case ParagraphStyle.Mixed:
			case ParagraphStyle.Clip:
			case ParagraphStyle.Stretch:
			case ParagraphStyle.Fit:
				break;
			default:
				throw new NotSupportedException();
		}

		this.m_compression = value;
	}

	/// <summary>
	/// Gets the number of blocks.
	/// </summary>
	public int GetBlockCount()
	{
		return this.m_blockCount;
	}

	/// <summary>
	/// Sets the number of blocks; at least 1.
	/// </summary>
	public void SetBlockCount(int value)
	{
		// Values below 1 are raised to 1, so 0 or -5 becomes 1.
		this.m_blockCount = Math.Max(1, value);
	}

	#endregion

	#region Methods

	internal StreamOptions Clone()
	{
		return (StreamOptions)MemberwiseClone();
	}
	#endregion
}
