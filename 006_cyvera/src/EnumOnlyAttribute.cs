using System;

[AttributeUsage(AttributeTargets.Enum)]
internal sealed class EnumOnlyAttribute : Attribute
{
    public EnumOnlyAttribute()
    {
    }
}
