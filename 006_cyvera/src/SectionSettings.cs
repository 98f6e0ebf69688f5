/*
 * Export options holding a mode, layout, alignment, level, visibility and an optional IBufferSink;
 * CreateModel returns a new sW. The constructor starts with layout BW.Continuous, level 2, no sink
 * and visible set.
 */
using System;

internal sealed class SectionSettings : ExportOptions
{
	private oW mode;

	private BW layout;

	private uZ alignment;

	private int level;

	private bool visible;

	private IBufferSink spacing;

	public SectionSettings()
	{
		this.SetMode(default(oW));
		this.SetLayout(BW.Continuous);
		this.SetAlignment(default(uZ));
		this.SetLevel(2);
		this.SetSpacing(null);
		this.SetVisible(true);
	}

	internal override IDocumentWriter CreateModel()
	{
		return new sW();
	}

	public oW GetMode()
	{
		return this.mode;
	}

	public void SetMode(oW value)
	{
		this.mode = value;
	}

	public BW GetLayout()
	{
		return this.layout;
	}

	public void SetLayout(BW value)
	{
		this.layout = value;
	}

	public uZ GetAlignment()
	{
		return this.alignment;
	}

	public void SetAlignment(uZ value)
	{
		this.alignment = value;
	}

	public int GetLevel()
	{
		return this.level;
	}

	/// <summary>
	/// Clamps into 1..9: 0 becomes 1, 12 becomes 9, and 5 stays 5.
	/// </summary>
	public void SetLevel(int value)
	{
		this.level = Math.Max(1, Math.Min(9, value));
	}

	public bool GetVisible()
	{
		return this.visible;
	}

	public void SetVisible(bool value)
	{
		this.visible = value;
	}

	public IBufferSink GetSpacing()
	{
		return this.spacing;
	}

	public void SetSpacing(IBufferSink value)
	{
		this.spacing = value;
	}
}
