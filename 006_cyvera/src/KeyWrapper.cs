/// <summary>
/// Holds a reference to another INamed. Its own label is always Keyword.J, whatever the wrapped
/// object is, and a default instance returns null from Inner().
/// </summary>
internal struct KeyWrapper : Yy, INamed
{
    private readonly INamed inner;

    /// <summary>
    /// <para>
    /// Constructor.</para>
    /// </summary>
    /// <param name="inner">
    /// <para>An INamed object instance to reference.</para>
    ///</param>
    public KeyWrapper(INamed inner)
    {
        this.inner = inner;
    }

    /// <summary>
    /// <para>
    /// Gets the referenced INamed object instance.</para>
    /// </summary>
    public INamed Inner()
    {
        return inner;
    }

    public string GetLabel() => Keyword.J;
}
