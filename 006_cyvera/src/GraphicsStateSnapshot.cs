/*
 * Lists, one at a time, the tracked graphics-state keys whose values differ between two snapshots,
 * with Default's value standing in where a snapshot holds none. ChangedKeyEnumerator is both the
 * sequence and its cursor: MoveNext walks TrackedKeys with an index kept between calls, and state
 * records where to resume. GetEnumerator either reuses the instance or clones it, then takes the
 * target from targetArgument.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal sealed partial class GraphicsStateSnapshot : IEquatable<GraphicsStateSnapshot>
{
    #region Methods

    private sealed class ChangedKeyEnumerator
        : IEnumerable<PdfName>
        , IEnumerator<PdfName>
        , IDisposable
        , IEnumerator
        , IEnumerable
    {
        /// <summary>
        /// 0 means not started, 1 paused after yielding current, -1 running or finished, and -2
        /// available for reuse by GetEnumerator.
        /// </summary>
        int state;

        PdfName current;

        /// <summary>
        /// The creating thread; GetEnumerator reuses this instance only on that thread.
        /// </summary>
        int threadId;

        PdfName[] keys;

        int index;

        public GraphicsStateSnapshot source;

        GraphicsStateSnapshot target;

        /// <summary>
        /// Argument kept on the sequence. Each GetEnumerator copies it into target, so a reused or
        /// cloned cursor always compares against it.
        /// </summary>
        public GraphicsStateSnapshot targetArgument;

        [System.Diagnostics.DebuggerHidden]
        public ChangedKeyEnumerator(int state)
        {
            this.state = state;
            this.threadId = Environment.CurrentManagedThreadId;
        }

        [System.Diagnostics.DebuggerHidden]
        void IDisposable.Dispose()
        {
            this.keys = null;
            this.state = (-2);
        }

        bool IEnumerator.MoveNext()
        {
            // State 0 starts at the first key, and state 1 steps past the key just returned. Keys
            // without accessors are skipped.
            switch (this.state)
            {
                case 0:
                    this.state = (-1);
                    this.keys = (GraphicsStateSnapshot.TrackedKeys);
                    this.index = (0);
                    break;
                case 1:
                    this.state = (-1);
                    this.index++;
                    break;
                default:
                    return (false);
            }

            while (this.index < (this.keys.Length))
            {
                var key = (this.keys[this.index]);

                if (GraphicsStateSnapshot.Accessors.TryGetValue((key), out var accessors))
                {
                    var defaultValue = (accessors.Item1(GraphicsStateSnapshot.Default));
                    var ownValue = (accessors.Item1(this.source));
                    var otherValue = (accessors.Item1(this.target));

                    // A key counts as changed when source lacks it and target has it, even if
                    // target's value equals the default. It also counts when the two differ once
                    // missing values are replaced by the default. A source equal to the default
                    // with target missing is not reported.
                    if ((ownValue == null && otherValue != null) || !Object.Equals((ownValue ?? defaultValue), (otherValue ?? defaultValue)))
                    {
                        this.current = key;
                        this.state = (1);

                        return (true);
                    }
                }

                this.index++;
            }

            // State stays -1, so later calls return false.
            this.keys = null;

            return (false);
        }

        PdfName IEnumerator<PdfName>.Current
        {
            [System.Diagnostics.DebuggerHidden]
            get
            {
                return ((this.current));
            }
        }

        [System.Diagnostics.DebuggerHidden]
        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        Object IEnumerator.Current
        {
            [System.Diagnostics.DebuggerHidden]
            get
            {
                return (this.current);
            }
        }

        [System.Diagnostics.DebuggerHidden]
        IEnumerator<PdfName> IEnumerable<PdfName>.GetEnumerator()
        {
            ChangedKeyEnumerator enumerator;

            // Reuses itself only when state is -2 on the creating thread; otherwise it hands out a
            // fresh cursor carrying the same source.
            if (this.state == -2 && this.threadId == Environment.CurrentManagedThreadId)
            {
                this.state = 0;
                enumerator = this;
            }
            else
            {
                enumerator = new GraphicsStateSnapshot.ChangedKeyEnumerator(0);
                enumerator.source = this.source;
            }

            enumerator.target = this.targetArgument;

            return enumerator;
        }

        [System.Diagnostics.DebuggerHidden]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((this as IEnumerable<PdfName>).GetEnumerator());
        }
    }

    #endregion
}
