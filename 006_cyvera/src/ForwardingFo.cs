/// <summary>
/// Base decorator over an IMetricSet. Every query and mutation is passed on to the wrapped Inner
/// instance, so a subclass overrides only the members whose behavior it changes. The two ApplySize
/// overloads are the only members that touch local state: after the inner call returns, they
/// refresh CachedValue from GetStatus(). Because GetStatus is virtual, a subclass override of it
/// decides what gets cached.
/// </summary>
internal abstract class ForwardingFo : IMetricSet
{
    /// <summary>
    /// Holds the GetStatus() result read right after the most recent ApplySize call. Other mutators
    /// such as SetOffset leave it untouched, and nothing in this class reads it.
    /// </summary>
    protected internal int CachedValue;

    /// <summary>
    /// The wrapped instance that receives every call. The constructor stores it without a null
    /// check, so a null here shows up as a NullReferenceException on the first call passed through.
    /// </summary>
    protected internal IMetricSet Inner;

    protected internal ForwardingFo(IMetricSet inner)
    {
        this.Inner = inner;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetSize()
    {
        return this.Inner.GetSize();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetOffset()
    {
        return this.Inner.GetOffset();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetCapacity()
    {
        return this.Inner.GetCapacity();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetStatus()
    {
        return this.Inner.GetStatus();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetFlags()
    {
        return this.Inner.GetFlags();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int GetMode()
    {
        return this.Inner.GetMode();
    }

    public virtual int GetSize(int index)
    {
        return this.Inner.GetSize(index);
    }

    public virtual int GetOffset(int index)
    {
        return this.Inner.GetOffset(index);
    }

    public virtual int GetCapacity(int index)
    {
        return this.Inner.GetCapacity(index);
    }

    public virtual int GetStatus(int index)
    {
        return this.Inner.GetStatus(index);
    }

    public virtual int GetFlags(int index)
    {
        return this.Inner.GetFlags(index);
    }

    public virtual int GetMode(int index)
    {
        return this.Inner.GetMode(index);
    }

    public virtual int GetSize(int first, int second, int third)
    {
        return this.Inner.GetSize(first, second, third);
    }

    public virtual int GetOffset(int first, int second, int third)
    {
        return this.Inner.GetOffset(first, second, third);
    }

    public virtual int GetSize(int first, int second)
    {
        return this.Inner.GetSize(first, second);
    }

    public virtual int SetOffset(int first, int second)
    {
        return this.Inner.SetOffset(first, second);
    }

    public virtual void ApplySize(int first, int second)
    {
        this.Inner.ApplySize(first, second);
        // The status is read after the inner ApplySize so that the cache reflects the state that
        // call produced, not the state before it.
        this.CachedValue = GetStatus();
    }

    public virtual void ApplySize()
    {
        this.Inner.ApplySize();
        // Same order as the two-argument overload: mutate first, then cache the new status.
        this.CachedValue = GetStatus();
    }

    public virtual Rect GetBuffer(Rect rect)
    {
        return this.Inner.GetBuffer(rect);
    }

    public virtual int GetCapacity(int first, int second)
    {
        return this.Inner.GetCapacity(first, second);
    }

    public virtual int GetStatus(int first, int second)
    {
        return this.Inner.GetStatus(first, second);
    }

    public virtual int GetLimit(int index)
    {
        return this.Inner.GetLimit(index);
    }

    public virtual int GetThreshold(int index)
    {
        return this.Inner.GetThreshold(index);
    }

    public virtual Rect SetBuffer(Rect rect)
    {
        return this.Inner.SetBuffer(rect);
    }

    public virtual int GetLimit()
    {
        return this.Inner.GetLimit();
    }
}
