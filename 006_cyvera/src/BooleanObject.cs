/*
 * Represents a PDF boolean through two shared instances, obtained from ForTrue, ForFalse or
 * FromBool, and writes each one as the true or false name.
 */
using System;

sealed class BooleanObject
    : ValueBase
{
    private readonly bool value;
    private BooleanObject(bool value)
    {
        this.value = value;
    }
    public override ObjectKind GetOwner
    {
        get { return ObjectKind.Boolean; }
    }
    public static BooleanObject ForFalse()
    {
        return falseInstance;
    }
    public static BooleanObject ForTrue()
    {
        return trueInstance;
    }
    public bool GetValue()
    {
        return value;
    }
    /// <summary>
    /// Created once during static initialisation; the constructor is private, so these are the only
    /// two instances.
    /// </summary>
    private static readonly BooleanObject falseInstance = new BooleanObject(false);
    private static readonly BooleanObject trueInstance = new BooleanObject(true);

    internal override bool IsReference { get { return false; } }
    internal override bool IsDirect { get { return false; } }

    /// <summary>
    /// Any two BooleanObjects holding the same value are equal; the reference check is only a
    /// shortcut.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!(obj is BooleanObject))
        {
            return false;
        }

        if ((object)this == obj)
        {
            return true;
        }
        return ((BooleanObject)obj).GetValue() == GetValue();
    }

    public override int GetHashCode()
    {
        return GetValue().GetHashCode();
    }

    public override string ToString()
    {
        return GetValue().ToString();
    }
    internal override void WriteTo(ContentWriter writer)
    {
        if (GetValue())
        {
            PdfName.True.WriteTo(writer);
            return;
        }

        PdfName.False.WriteTo(writer);
    }

    internal static BooleanObject FromBool(bool flag)
    {
        return flag ? ForTrue() : ForFalse();
    }
}
