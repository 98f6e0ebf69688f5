/// <summary>
/// A Collection of DoubleValue that adds nothing and can be constructed only within its assembly.
/// </summary>
sealed class ElementCollection2 : System.Collections.ObjectModel.Collection<DoubleValue>
{
    internal ElementCollection2()
    {
    }
}
