/// <summary>
/// Wraps another PlaneView and forwards every property and method to Inner. A subclass overrides
/// only the members it changes and inherits pass-through for the rest. Inner must be non-null,
/// since every member dereferences it. SetBoth and Reset forward first, then refresh cachedValue
/// from EighthValue. Because EighthValue is virtual, a subclass's override decides what is cached,
/// and it reads the inner state after the change. Until either method runs, cachedValue stays 0,
/// since the constructor does not set it.
/// </summary>
internal abstract class BaseDecoder : PlaneView
{
    protected internal int cachedValue;
    protected internal PlaneView Inner;
    protected internal BaseDecoder(PlaneView inner)
    {
        this.Inner = inner;
    }
    public virtual int FirstValue
    {
        get
        {
            return this.Inner.FirstValue;
        }
    }
    public virtual int SecondValue
    {
        get
        {
            return this.Inner.SecondValue;
        }
    }
    public virtual int ThirdValue
    {
        get
        {
            return this.Inner.ThirdValue;
        }
    }
    public virtual int FourthValue
    {
        get
        {
            return this.Inner.FourthValue;
        }
    }
    public virtual int FifthValue
    {
        get
        {
            return this.Inner.FifthValue;
        }
    }
    public virtual int SixthValue
    {
        get
        {
            return this.Inner.SixthValue;
        }
    }
    public virtual int SeventhValue
    {
        get
        {
            return this.Inner.SeventhValue;
        }
    }
    public virtual int EighthValue
    {
        get
        {
            return this.Inner.EighthValue;
        }
    }
    public virtual int NinthValue
    {
        get
        {
            return this.Inner.NinthValue;
        }
    }
    public virtual int TenthValue
    {
        get
        {
            return this.Inner.TenthValue;
        }
    }
    public virtual int EleventhValue
    {
        get
        {
            return this.Inner.EleventhValue;
        }
    }
    public virtual int TwelfthValue
    {
        get
        {
            return this.Inner.TwelfthValue;
        }
    }
    public virtual int MapFirst(int value)
    {
        return this.Inner.MapFirst(value);
    }
    public virtual int MapSecond(int value)
    {
        return this.Inner.MapSecond(value);
    }
    public virtual int CombineFirst(int first, int second)
    {
        return this.Inner.CombineFirst(first, second);
    }
    public virtual int CombineSecond(int first, int second)
    {
        return this.Inner.CombineSecond(first, second);
    }
    public virtual int MapThird(int value)
    {
        return this.Inner.MapThird(value);
    }
    public virtual int MapFourth(int value)
    {
        return this.Inner.MapFourth(value);
    }
    public virtual int MapFifth(int value)
    {
        return this.Inner.MapFifth(value);
    }
    public virtual void SetBoth(int first, int second)
    {
        this.Inner.SetBoth(first, second);
        this.cachedValue = EighthValue;
    }
    public virtual void Reset()
    {
        this.Inner.Reset();
        this.cachedValue = EighthValue;
    }
    public virtual Rect MapRect(Rect rect)
    {
        return this.Inner.MapRect(rect);
    }
    public virtual int MapSixth(int value)
    {
        return this.Inner.MapSixth(value);
    }
    public virtual int MapSeventh(int value)
    {
        return this.Inner.MapSeventh(value);
    }
    public virtual Rect UnmapRect(Rect rect)
    {
        return this.Inner.UnmapRect(rect);
    }
    public virtual int ComputeValue()
    {
        return this.Inner.ComputeValue();
    }
}
