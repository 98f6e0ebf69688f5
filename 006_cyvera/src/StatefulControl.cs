/*
 * Abstract control element whose label, visibility and lock live as properties on the element
 * itself through PropertyAccessor. Its description is kept in a field and mirrored into flag 512
 * of a single OptionFlags object. GetState refreshes that object through UpdateState before
 * handing it out, and editability combines visibility with the subclass's CheckEditable.
 */
using System.Linq;

internal abstract class StatefulControl : BaseRequest, ILabeled, IDescribable {
	private readonly ChildCollection4 children;

	private readonly OptionFlags state;

	private string description;

	public StatefulControl(ContainerHandle handle, string localName, string namespaceUri, ElementFlags flags = ElementFlags.None)
		: base(handle, localName, namespaceUri, flags | ElementFlags.Control) {
		this.state = new OptionFlags();
		this.children = new ChildCollection4();
	}

	public string GetLabel() {
		return PropertyAccessor.GetString((ElementBase2)(object)this, CharsetKeywords.LabelKey);
	}

	public void Label(string value) {
		PropertyAccessor.SetString((ElementBase2)(object)this, CharsetKeywords.LabelKey, value, false);
	}

	public AncestorNode GetAncestor() {
		return this.FindAncestor();
	}

	/// <summary>
	/// Visible when the visible property is set, otherwise when HasUnresolvedLink returns true.
	/// </summary>
	public bool IsVisible3() {
		if (!PropertyAccessor.GetBool((ElementBase2)(object)this, CharsetKeywords.VisibleKey)) {
			return this.HasUnresolvedLink();
		}
		return true;
	}

	public void IsVisible2(bool value) {
		PropertyAccessor.SetBool((ElementBase2)(object)this, CharsetKeywords.VisibleKey, value);
	}

	public bool IsLocked() {
		return PropertyAccessor.GetBool((ElementBase2)(object)this, CharsetKeywords.LockedKey);
	}

	public void IsLocked(bool value) {
		PropertyAccessor.SetBool((ElementBase2)(object)this, CharsetKeywords.LockedKey, value);
	}

	public Container2 Container2() {
		return this.children;
	}

	/// <summary>
	/// Empty unless flag 512 is set, which ApplyDescriptionState does only for a non-empty
	/// description.
	/// </summary>
	public string GetDescription() {
		if (!this.state.Flag512()) {
			return string.Empty;
		}
		return this.description;
	}

	public bool CanEdit() {
		if (!this.IsVisible3()) {
			return this.CheckEditable();
		}
		return false;
	}

	/// <summary>
	/// The same OptionFlags instance is returned on every call, so callers see later changes.
	/// </summary>
	public Query GetState() {
		this.UpdateState(this.state);
		return this.state;
	}

	public override IContainerNode CloneNode(ContainerHandle handle, bool deep) {
		StatefulControl copy = (StatefulControl)base.CloneNode(handle, deep);
		((IDescribable)(object)copy).SetDescription(this.description);
		return (IContainerNode)(object)copy;
	}

	public bool IsStateMarked() {
		if (this.CanEdit()) {
			return this.GetState().IsMarked;
		}
		return false;
	}

	public void SetDescription(string value) {
		this.description = value;
		this.ApplyDescriptionState(this.state);
	}

	protected abstract bool CheckEditable();

	protected virtual bool HasUnresolvedLink() {
		// Only the first active ParentLink ancestor counts: the result is true when this element
		// is not contained in that link's first TextNode2 child.
		foreach (ParentLink link in NodeFinder.GetAncestors((Container)(object)this).OfType<ParentLink>()) {
			if (link.IsActive) {
				Container target = link.Children.FirstOrDefault((Container node) => node is TextNode2);
				return !NodeFinder.Contains((Container)(object)this, target);
			}
		}
		return false;
	}

	internal virtual void OnBeforeLayout(MultipartBuilder builder, LayoutRect rect) {
	}

	internal virtual void Invalidate() {
	}

	/// <summary>
	/// Overrides should call this base method to keep flag 512 in step with the description.
	/// </summary>
	protected virtual void UpdateState(OptionFlags flags) {
		this.ApplyDescriptionState(flags);
	}

	protected void ApplyDescriptionState(OptionFlags flags) {
		flags.SetFlag512(!string.IsNullOrEmpty(this.description));
	}
}
