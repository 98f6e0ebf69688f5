/// <summary>
/// A touch event that carries three touch lists and four modifier keys under their tagged names.
/// The tagged constructor passes every argument to InitTouchEvent, with false, zero and null as
/// defaults. InitTouchEvent hands type, bubbles, cancelable, view and detail to Z, then stores the
/// lists and the keys. The keys are assigned in a different order from the parameters, but each
/// argument still goes to its matching property. The parameterless constructor leaves every list
/// null and every key false.
/// </summary>
[Tag("TouchEvent")]
internal sealed class TouchEvent : nS
{
    [Tag("touches")]
    public ITouchList Touches { get; private set; }
    [Tag("targetTouches")]
    public ITouchList TargetTouches { get; private set; }
    [Tag("changedTouches")]
    public ITouchList ChangedTouches { get; private set; }
    [Tag("altKey")]
    public bool AltKey { get; private set; }
    [Tag("metaKey")]
    public bool MetaKey { get; private set; }
    [Tag("ctrlKey")]
    public bool CtrlKey { get; private set; }
    [Tag("shiftKey")]
    public bool ShiftKey { get; private set; }

    public TouchEvent() { }

    [ConstructorOnly]
    [Version(1, true)]
    public TouchEvent(string type, bool bubbles = false, bool cancelable = false, StyleHost view = null, int detail = 0, ITouchList touches = null, ITouchList targetTouches = null, ITouchList changedTouches = null, bool ctrlKey = false, bool altKey = false, bool shiftKey = false, bool metaKey = false) {
        InitTouchEvent(type, bubbles, cancelable, view, detail, touches, targetTouches, changedTouches, ctrlKey, altKey, shiftKey, metaKey);
    }

    [Tag("initTouchEvent")]
    public void InitTouchEvent(string type, bool bubbles, bool cancelable, StyleHost view, int detail, ITouchList touches, ITouchList targetTouches, ITouchList changedTouches, bool ctrlKey, bool altKey, bool shiftKey, bool metaKey) {
        Z(type, bubbles, cancelable, view, detail);
        this.Touches = touches;
        this.TargetTouches = targetTouches;
        this.ChangedTouches = changedTouches;
        this.CtrlKey = ctrlKey;
        this.ShiftKey = shiftKey;
        this.MetaKey = metaKey;
        this.AltKey = altKey;
    }
}
