/// <summary>
/// Base of the typed value holders: Kind names the value's type and GetValue/SetValue reach it
/// as an object. Written from its subclass IntArrayValue, which overrides all three.
/// </summary>
internal abstract class m6
{
    public abstract int Kind();

    public abstract object GetValue();

    public abstract void SetValue(object value);
}
