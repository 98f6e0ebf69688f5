/*
 * Marks a constructor or method with a version number and a legacy flag; overriding members do not
 * inherit it. Both values default to 0 and false and cannot change after construction, because
 * their setters are private.
 */
using System;

[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, Inherited = false)]
internal sealed class VersionAttribute : Attribute
{
    private int version;
    private bool legacy;

    public VersionAttribute(int version = 0, bool legacy = false)
    {
        SetVersion(version);
        SetLegacy(legacy);
    }

    public int GetVersion()
    {
        return version;
    }

    private void SetVersion(int value)
    {
        version = value;
    }

    public bool IsLegacy()
    {
        return legacy;
    }

    private void SetLegacy(bool value)
    {
        legacy = value;
    }
}
