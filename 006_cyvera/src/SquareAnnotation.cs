/// <summary>
/// Sealed BaseRequest built with Defaults2.G and the Special and Scoped flags.
/// </summary>
[Marker]
internal sealed class SquareAnnotation : BaseRequest
{
    public SquareAnnotation(ContainerHandle owner, string prefix = null) : base(owner, Defaults2.G, prefix, ElementFlags.Special | ElementFlags.Scoped)
    {
    }
}
