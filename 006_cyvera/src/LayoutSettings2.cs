/// <summary>
/// Holds mutable layout settings as plain getter and setter pairs with no validation. It starts
/// from non-zero defaults for padding (32), spacing (60), firstValue (16), secondValue (96), z
/// (16.0) and thirdFlag (true). Through IMeasureSource it exposes PositionX and PositionY as
/// doubles and zValue as the z value.
/// </summary>
internal sealed class LayoutSettings2 : Rule2, IMeasureSource
{
	public LayoutSettings2()
	{
	}

	/// <summary>
	/// Host is null until SetHost is called, and nothing in this class reads it.
	/// </summary>
	public jT Host()
	{
		return this.host;
	}

	public void SetHost(jT value)
	{
		this.host = value;
	}

	public int Padding()
	{
		return this.padding;
	}

	public void SetPadding(int value)
	{
		this.padding = value;
	}

	public int MinWidth()
	{
		return this.minWidth;
	}

	public void SetMinWidth(int value)
	{
		this.minWidth = value;
	}

	public int MaxWidth()
	{
		return this.maxWidth;
	}

	public void SetMaxWidth(int value)
	{
		this.maxWidth = value;
	}

	public int Spacing()
	{
		return this.spacing;
	}

	public void SetSpacing(int value)
	{
		this.spacing = value;
	}

	public bool FirstFlag()
	{
		return this.firstFlag;
	}

	public void SetFirstFlag(bool value)
	{
		this.firstFlag = value;
	}

	public bool SecondFlag()
	{
		return this.secondFlag;
	}

	public void SetSecondFlag(bool value)
	{
		this.secondFlag = value;
	}

	public bool ThirdFlag()
	{
		return this.thirdFlag;
	}

	public void SetThirdFlag(bool value)
	{
		this.thirdFlag = value;
	}

	public int FirstValue()
	{
		return this.firstValue;
	}

	public void SetFirstValue(int value)
	{
		this.firstValue = value;
	}

	public int SecondValue()
	{
		return this.secondValue;
	}

	public void SetSecondValue(int value)
	{
		this.secondValue = value;
	}

	public int PositionY()
	{
		return this.positionY;
	}

	public void SetPositionY(int value)
	{
		this.positionY = value;
	}

	public int PositionX()
	{
		return this.positionX;
	}

	public void SetPositionX(int value)
	{
		this.positionX = value;
	}

	/// <summary>
	/// X and Y are the integer positions widened to double, so PositionX 7 reads back as 7.0. Z is
	/// stored separately as a double.
	/// </summary>
	public double GetX()
	{
		return this.PositionX();
	}

	public double GetY()
	{
		return this.PositionY();
	}

	public double GetZ()
	{
		return this.zValue;
	}

	public void SetZ(double value)
	{
		this.zValue = value;
	}

	private jT host;

	private int padding = 32;

	private int minWidth;

	private int maxWidth;

	private int spacing = 60;

	private bool firstFlag;

	private bool secondFlag;

	private bool thirdFlag = true;

	private int positionY;

	private int firstValue = 16;

	private int positionX;

	private int secondValue = 96;

	private double zValue = 16.0;
}
