/*
 * Declares the constructor of the aaz enumerator nested in ShapeTraversal. It only records the
 * starting state and the creating thread's managed id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class ShapeTraversal : aue
{
    private sealed partial class ShapeTraversalEnumerator : System.Collections.IEnumerator, System.Collections.IEnumerable, System.IDisposable, System.Collections.Generic.IEnumerable<aaz>, System.Collections.Generic.IEnumerator<aaz>
    {
        [DebuggerHidden()]
        public ShapeTraversalEnumerator(int initialState)
        {
            state = initialState;
            threadId = Environment.CurrentManagedThreadId;
        }
    }
}
