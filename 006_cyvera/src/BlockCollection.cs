/*
 * Two lazy, single-pass sequences walk BlockCollection leaves from a starting node.
 * DownwardEnumerator steps with FindPreviousLeaf and UpwardEnumerator with FindNextLeaf, both
 * passing the same option flag at every step. Each class is both the sequence and its enumerator.
 * The public fields owner, includeSelfArgument and optionArgument hold the start and the settings,
 * and GetEnumerator copies them into the private fields the walk reads. A walk ends at the first
 * null from its step method, and neither sequence can be reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class BlockCollection : BlockNode, ContainerNode2, IDocumentContext, Enumerable2
{
    private sealed class DownwardEnumerator : IEnumerable<BlockCollection>, IEnumerable, IEnumerator<BlockCollection>, IDisposable, IEnumerator
    {
        /// <summary>
        /// Here -2 lets GetEnumerator hand out this object itself, 0 is ready before the first
        /// MoveNext, 1 means a node has been yielded, and -1 means running or finished.
        /// </summary>
        private int state;
        /// <summary>
        /// Recorded so that GetEnumerator reuses this object only on the thread that created it.
        /// </summary>
        private readonly int initialThreadId;
        private BlockCollection current;
        public BlockCollection owner;
        public bool includeSelfArgument;
        private bool includeSelf;
        public bool optionArgument;
        private bool option;
        private BlockCollection node;

        [DebuggerHidden]
        public DownwardEnumerator(int state)
        {
            this.state = state;
            this.initialThreadId = Environment.CurrentManagedThreadId;
        }

        [DebuggerHidden]
        void IDisposable.Dispose()
        {
            // Disposing drops the walk position and goes back to -2; MoveNext returns false from
            // that state.
            this.node = null;
            this.state = -2;
        }

        bool IEnumerator.MoveNext()
        {
            int state = this.state;
            if (state != 0)
            {
                if (state != 1)
                {
                    return false;
                }
                this.state = -1;
                // Each later step starts from the node yielded last, so the sequence follows
                // FindPreviousLeaf until it returns null.
                this.node = this.node.FindPreviousLeaf(this.option);
            }
            else
            {
                this.state = -1;
                // With includeSelf set, owner itself comes first; otherwise the walk starts at
                // owner's previous leaf, and an owner with none gives an empty sequence.
                this.node = (this.includeSelf ? this.owner : this.owner.FindPreviousLeaf(this.option));
            }
            if (this.node != null)
            {
                this.current = this.node;
                this.state = 1;
                return true;
            }
            // State stays at -1, so every later MoveNext also returns false.
            return false;
        }

        [DebuggerHidden]
        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        [DebuggerHidden]
        IEnumerator<BlockCollection> IEnumerable<BlockCollection>.GetEnumerator()
        {
            DownwardEnumerator enumerator;
            // Only the first call on the creating thread, while state is -2, reuses this object;
            // any other call gets a fresh enumerator with the same owner, so separate enumerations
            // never share a position.
            if (this.state == -2 && this.initialThreadId == Environment.CurrentManagedThreadId)
            {
                this.state = 0;
                enumerator = this;
            }
            else
            {
                enumerator = new DownwardEnumerator(0);
                enumerator.owner = this.owner;
            }
            // Settings are copied at this point, so changing the public argument fields later only
            // affects enumerators obtained afterwards.
            enumerator.includeSelf = this.includeSelfArgument;
            enumerator.option = this.optionArgument;
            return enumerator;
        }

        [DebuggerHidden]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<BlockCollection>)this).GetEnumerator();
        }

        BlockCollection IEnumerator<BlockCollection>.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }
    }

    /// <summary>
    /// Uses the same state machine as DownwardEnumerator, but each step calls FindNextLeaf instead
    /// of FindPreviousLeaf.
    /// </summary>
    private sealed class UpwardEnumerator : IEnumerable<BlockCollection>, IEnumerable, IEnumerator<BlockCollection>, IDisposable, IEnumerator
    {
        private int state;
        private readonly int initialThreadId;
        private BlockCollection current;
        public BlockCollection owner;
        public bool includeSelfArgument;
        private bool includeSelf;
        public bool optionArgument;
        private bool option;
        private BlockCollection node;

        [DebuggerHidden]
        public UpwardEnumerator(int state)
        {
            this.state = state;
            this.initialThreadId = Environment.CurrentManagedThreadId;
        }

        [DebuggerHidden]
        void IDisposable.Dispose()
        {
            this.node = null;
            this.state = -2;
        }

        bool IEnumerator.MoveNext()
        {
            int state = this.state;
            if (state != 0)
            {
                if (state != 1)
                {
                    return false;
                }
                this.state = -1;
                this.node = this.node.FindNextLeaf(this.option);
            }
            else
            {
                this.state = -1;
                // With includeSelf set, owner comes first, followed by its next leaves in order.
                this.node = (this.includeSelf ? this.owner : this.owner.FindNextLeaf(this.option));
            }
            if (this.node != null)
            {
                this.current = this.node;
                this.state = 1;
                return true;
            }
            return false;
        }

        [DebuggerHidden]
        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        [DebuggerHidden]
        IEnumerator<BlockCollection> IEnumerable<BlockCollection>.GetEnumerator()
        {
            UpwardEnumerator enumerator;
            if (this.state == -2 && this.initialThreadId == Environment.CurrentManagedThreadId)
            {
                this.state = 0;
                enumerator = this;
            }
            else
            {
                enumerator = new UpwardEnumerator(0);
                enumerator.owner = this.owner;
            }
            enumerator.includeSelf = this.includeSelfArgument;
            enumerator.option = this.optionArgument;
            return enumerator;
        }

        [DebuggerHidden]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<BlockCollection>)this).GetEnumerator();
        }

        BlockCollection IEnumerator<BlockCollection>.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }
    }
}
