/// <summary>
/// Passes the optional item array, null by default, straight to the ElementPair base.
/// </summary>
internal sealed class ItemCollection4 : ElementPair<INamed> {
	public ItemCollection4(INamed[] items = null)
		: base(items) {
	}
}
