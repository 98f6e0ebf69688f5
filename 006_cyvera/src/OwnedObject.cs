internal abstract partial class OwnedObject : ObjectBase {
    /// <summary>
    /// A given owner is told about this object during construction; a null owner leaves it
    /// unregistered.
    /// </summary>
    private protected OwnedObject(ObjectOwner owner) {
        this.owner = owner;
        if (this.owner != null)
            this.owner.Register(this);
    }
    /// <summary>
    /// No owner gives null; an owner that is not a ChangeTracker makes the cast throw.
    /// </summary>
    public Document2 GetContext() => ((ChangeTracker)Owner())?.GetDocument();
    internal override ObjectOwner Owner() => owner;
}
