/*
 * Yields SourceToken values read one at a time from a PP reader over the source. The reader is
 * built with the given transform, or Y3.duq when none is given, and configured with options if
 * any. States: -2 is a fresh enumerable, 0 is ready to start, 1 means a token was just yielded,
 * and -1 means running. The token whose kind is (XP)5 is still yielded, and the next MoveNext
 * returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal static partial class ResultSequences
{
    private sealed partial class ResultEnumerator : IEnumerable<SourceToken>, IEnumerable, IEnumerator<SourceToken>, IDisposable, IEnumerator
    {
        /// <summary>
        /// The thread id lets GetEnumerator hand back this same instance only on the creating
        /// thread.
        /// </summary>
        [DebuggerHidden]
        public ResultEnumerator(int state)
        {
            this.state = state;
            this.initialThreadId = Environment.CurrentManagedThreadId;
        }

        [DebuggerHidden]
        void IDisposable.Dispose()
        {
            this.reader = null;
            this.token = null;
            this.state = -2;
        }

        bool IEnumerator.MoveNext()
        {
            switch (this.state)
            {
                case 0:
                    {
                        // The reader is created on the first MoveNext, not in GetEnumerator, so
                        // nothing is read until enumeration starts.
                        this.state = -1;
                        IStringTransform sharedResources = this.transform ?? Y3.duq;
                        this.reader = new PP(this.source, sharedResources);
                        this.token = null;
                        if (this.options != null)
                        {
                            this.reader.Z(this.options);
                        }
                        break;
                    }
                case 1:
                    this.state = -1;
                    // The stop check looks at the token yielded last, so the end token itself
                    // reaches the caller.
                    if (this.token.GetKind() == (XP)5)
                    {
                        return false;
                    }
                    break;
                default:
                    return false;
            }
            this.token = this.reader.ihl();
            this.current = this.token;
            this.state = 1;
            return true;
        }

        SourceToken IEnumerator<SourceToken>.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        [DebuggerHidden]
        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        [DebuggerHidden]
        IEnumerator<SourceToken> IEnumerable<SourceToken>.GetEnumerator()
        {
            ResultSequences.ResultEnumerator enumerator;
            // An unused instance on its creating thread is reused as its own enumerator; any other
            // call gets a fresh one at state 0. Both copy the stored arguments, so every
            // enumeration starts from the original source.
            if (this.state == -2 && this.initialThreadId == Environment.CurrentManagedThreadId)
            {
                this.state = 0;
                enumerator = this;
            }
            else
            {
                enumerator = new ResultSequences.ResultEnumerator(0);
            }
            enumerator.source = this.sourceArgument;
            enumerator.transform = this.transformArgument;
            enumerator.options = this.optionsArgument;
            return enumerator;
        }

        [DebuggerHidden]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<SourceToken>)this).GetEnumerator();
        }
    }
}
