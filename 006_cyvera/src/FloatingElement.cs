/// <summary>
/// A BaseRequest created with Defaults2.HA and ElementFlags.Floating, with no other members.
/// </summary>
sealed class FloatingElement : BaseRequest
{
    public FloatingElement(ContainerHandle parent, string name = null) : base(parent, Defaults2.HA, name, ElementFlags.Floating)
    {
    }
}
