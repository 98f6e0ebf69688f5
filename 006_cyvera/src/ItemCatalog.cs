/*
 * Static catalog holding a lazily built read-only list of ItemHandle values for every item in the
 * default EntryCatalog, settable title and label strings, and a changed event. Handlers are added
 * and removed with a lock-free compare-and-swap loop, and RaiseChanged invokes whoever is
 * subscribed at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

internal static class ItemCatalog
{
    private static string title;
    private static string label;
    private static EventHandler<ChangedArgs> changed;

    /// <summary>
    /// The list is built on the first GetItems call; passing true makes Lazy thread-safe, so it is
    /// built only once, and the AsReadOnly wrapper throws NotSupportedException on any change.
    /// </summary>
    private static readonly Lazy<IList<ItemHandle>> items = new Lazy<IList<ItemHandle>>(
        () =>
            new List<ItemHandle>(
            EntryCatalog.GetDefaultCatalog().SelectMany(
                f => f.Items()).Select(
                    f => new ItemHandle(f))).AsReadOnly(),
        true);

    public static IList<ItemHandle> GetItems()
    {
        return items.Value;
    }

    public static string GetTitle()
    {
        return title;
    }

    public static void SetTitle(string value)
    {
        title = value;
    }

    public static string GetLabel()
    {
        return label;
    }

    public static void SetLabel(string value)
    {
        label = value;
    }

    public static void AddChangedHandler(EventHandler<ChangedArgs> handler)
    {
        EventHandler<ChangedArgs> expected;
        EventHandler<ChangedArgs> current = changed;
        do
        {
            // The handler is combined with a snapshot, and the result is published only if the
            // field still holds that snapshot; otherwise the loop retries with the newer value, so
            // concurrent adds are not lost.
            expected = current;
            EventHandler<ChangedArgs> combined = (EventHandler<ChangedArgs>)Delegate.Combine(expected, handler);
            current = Interlocked.CompareExchange(ref changed, combined, expected);
        }
        while ((object)current != (object)expected);
    }

    public static void RemoveChangedHandler(EventHandler<ChangedArgs> handler)
    {
        EventHandler<ChangedArgs> expected;
        EventHandler<ChangedArgs> current = changed;
        do
        {
            // This uses the same compare-and-swap loop as adding; removing a handler that is not
            // subscribed leaves the list as it was.
            expected = current;
            EventHandler<ChangedArgs> remaining = (EventHandler<ChangedArgs>)Delegate.Remove(expected, handler);
            current = Interlocked.CompareExchange(ref changed, remaining, expected);
        }
        while ((object)current != (object)expected);
    }

    internal static void RaiseChanged(object sender, ChangedArgs args)
    {
        // The field is read once, so a handler removed at the same moment may still run this time;
        // with no handlers nothing is called.
        changed?.Invoke(sender, args);
    }
}
