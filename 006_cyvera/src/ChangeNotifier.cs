/*
 * Holds four integer settings and an event whose handler list is updated without locks. Setting a
 * value does not raise the event. Callers call RaiseChanged once they finish updating, and each
 * subscriber then receives this instance with empty EventArgs.
 */
using System;
using System.Dynamic;
using System.Threading;

internal sealed class ChangeNotifier
{
    private int rows;

    private int columns;

    private int spacing;

    private int offset;

    private EventHandler changed;

    public void AddChanged(EventHandler handler)
    {
        // Compare-and-swap loop: the handler is combined into the list last seen, and the result
        // is published only if changed still holds that list. If another thread got in first,
        // CompareExchange returns the newer list and the loop retries with it.
        EventHandler eventHandler = changed, eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            EventHandler value = (EventHandler)Delegate.Combine(eventHandler2, handler);
            eventHandler = Interlocked.CompareExchange(ref changed, value, eventHandler2);
        } while (eventHandler != eventHandler2);
    }

    public void RemoveChanged(EventHandler handler)
    {
        EventHandler eventHandler = changed, eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            // Same retry loop, using Delegate.Remove. Removing a handler that is not in the list
            // leaves the list unchanged.
            EventHandler value = (EventHandler)Delegate.Remove(eventHandler2, handler);
            eventHandler = Interlocked.CompareExchange(ref changed, value, eventHandler2);
        } while (eventHandler != eventHandler2);
    }

    public int GetRows()
    {
        return rows;
    }

    public void SetRows(int value)
    {
        rows = value;
    }

    public int GetColumns()
    {
        return columns;
    }

    public void SetColumns(int value)
    {
        columns = value;
    }

    public int GetSpacing()
    {
        return spacing;
    }

    public void SetSpacing(int value)
    {
        spacing = value;
    }

    public int GetOffset()
    {
        return offset;
    }

    public void SetOffset(int value)
    {
        offset = value;
    }

    public void RaiseChanged()
    {
        // The null-conditional reads changed once, so nothing happens with no subscribers, and a
        // concurrent removal cannot clear it between the check and the call.
        changed?.Invoke(this, new EventArgs());
    }
}
