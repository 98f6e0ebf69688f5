/// <summary>
/// Creates one n8 and one uY at construction, and the getters return those same instances on every
/// call.
/// </summary>
internal sealed class ContainerPair
{
    private n8 primaryStore;
    private uY secondaryStore;

    internal ContainerPair()
    {
        primaryStore = new n8();
        this.secondaryStore = new uY();
    }

    public n8 GetPrimaryStore()
    {
        return primaryStore;
    }

    public uY GetSecondaryStore()
    {
        return this.secondaryStore;
    }
}
