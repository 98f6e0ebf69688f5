/// <summary>
/// A mutable string key/value pair. Both fields start null and the setters apply no checks.
/// </summary>
sealed class ConfigRecord
{
    string key;
    string value;

    public string GetKey()
    {
        return key;
    }
    public void SetKey(string v)
    {
        key = v;
    }
    public string GetValue()
    {
        return value;
    }
    public void SetValue(string w)
    {
        value = w;
    }
}
