/// <summary>
/// A component element built on BaseRequest with the Component default and no flags, adding a lock
/// state.
/// </summary>
sealed class ComponentNode
    : BaseRequest
    , TextNode2
    , LayoutRect
    , IElement
    , Container
    , Settings
    , Element4
    , IParentNode
    , IChildNode
    , ISiblingNavigation
    , IStateNode
{
    public ComponentNode(ContainerHandle handle, string name = null)
        : base(handle, Defaults2.Component, name, ElementFlags.None)
    {
    }
    /// <summary>
    /// Null when the control is not a LockableControl.
    /// </summary>
    public LockState State
    {
        get { return (GetControl() as LockableControl)?.IsLocked; }
    }
}
