/*
 * Wraps an int array behind m6 with Kind fixed at 3. GetValue, SetValue, GetItems, SetItems and
 * the public field all reach the same array reference, never a copy.
 */
using System.Runtime.CompilerServices;

internal sealed class IntArrayValue : m6
{
    public int[] Items;

    [SpecialName]
    public override int Kind()
    {
        return 3;
    }

    [SpecialName]
    public override object GetValue()
    {
        return Items;
    }

    [SpecialName]
    public override void SetValue(object value)
    {
        // The cast accepts an int[] or null and throws InvalidCastException for anything else.
        this.Items = (int[])value;
    }

    public int[] GetItems()
    {
        return Items;
    }

    public void SetItems(int[] items)
    {
        this.Items = items;
    }
}
