/// <summary>
/// An ItemList of INamed items whose initial array is optional and defaults to null.
/// </summary>
internal sealed class NamedItemList : ItemList<INamed> {

    public NamedItemList(INamed[] items = null) : base(items) {
    }
}
