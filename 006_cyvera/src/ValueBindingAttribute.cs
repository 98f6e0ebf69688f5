/*
 * An attribute for methods and properties that records a d value given at construction. Because
 * SetTarget is private, GetTarget always returns that original value.
 */
using System;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
internal sealed class ValueBindingAttribute : Attribute
{
    #region Constructors (1)
    public ValueBindingAttribute(d target)
        
    {
        this.SetTarget(target);
    }
    #endregion
    #region Properties (2)

    public d GetTarget()
    {
        return this.target;
    }

    private void SetTarget(d target)
    {
        this.target = target;
    }

    #endregion Properties

    #region Fields (1)

    private d target;

    #endregion Fields
}
