internal sealed class FourPartComposite : INamed, ExpressionBase
{
	public FourPartComposite(INamed first, INamed second, INamed third, INamed fourth)
	{
		this.first = first;
		this.second = second;
		this.third = third;
		this.fourth = fourth;
	}

	public string Label
	{
		get
		{
			return Keywords2.M;
		}
	}

	public INamed[] Arguments
	{
		get
		{
			return new INamed[]
			{
				this.first,
				this.second,
				this.third,
				this.fourth
			};
		}
	}

	public string GetLabel()
	{
		return IntConverter.htg(this.Label, CollectionHelper.u<INamed>(this.Arguments, ResourceStringDecoder.GetString(508184828)));
	}

	public INamed GetFirst()
	{
		return this.first;
	}

	public INamed GetSecond()
	{
		return this.second;
	}

	public INamed GetThird()
	{
		return this.third;
	}

	public INamed GetFourth()
	{
		return this.fourth;
	}

	private readonly INamed first;

	private readonly INamed second;

	private readonly INamed third;

	private readonly INamed fourth;
}
