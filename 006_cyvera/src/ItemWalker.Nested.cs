/*
 * Turns a sequence of ElementNode items into a flat sequence, expanding containers recursively.
 * For each item from source, kinds 10 and 11 run walker.EnumerateItems over their afpb() or aejy()
 * children with the same flag, and every inner result is passed through. Kinds 12 and 14 to 16 are
 * mapped through prn(true). Kind 13 is mapped the same way only when flag is false and naa() is 3;
 * otherwise a new bmd holding a space is used. Any other kind is skipped, and each mapped item
 * also takes the original's nab() value when there is one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class ItemWalker : SyntaxItem, gq
{
    private sealed partial class ItemWalkerEnumerator : System.Collections.IEnumerator, System.Collections.IEnumerable, System.IDisposable, System.Collections.Generic.IEnumerator<ElementNode>, System.Collections.Generic.IEnumerable<ElementNode>
    {
        /// <summary>
        /// Only records the starting state and the creating thread's managed id.
        /// </summary>
        [DebuggerHidden()]
        public ItemWalkerEnumerator(int initialState)
        {
            state = initialState;
            threadId = Environment.CurrentManagedThreadId;
        }

        bool System.Collections.IEnumerator.MoveNext()
        {
            // Set before each return; if an exception escapes while it is false, the finally
            // disposes the enumerator.
            bool finished = false;
            try
            {
                ItemWalker walker = owner;
                // Tracks whether an inner walk is running: 0 means none, 1 a kind-11 walk and 2 a
                // kind-10 walk. It also selects which cleanup runs when that walk ends.
                int innerYield = 0;
                switch (state)
                {
                    case 0:
                        {
                            state = -1;
                            // State -3 marks that the outer enumerator has been obtained.
                            outerEnumerator = source.GetEnumerator();
                            state = -3;
                            break;
                        }

                    // States 1 and 2 resume inside an inner walk. State 3 resumes the outer loop
                    // after a mapped item.
                    case 1:
                        {
                            state = -4;
                            innerYield = 1;
                            break;
                        }

                    case 2:
                        {
                            state = -5;
                            innerYield = 2;
                            break;
                        }

                    case 3:
                        {
                            state = -3;
                            break;
                        }

                    default:
                        {
                            finished = true;
                            return false;
                        }
                }

                while (true)
                {
                    // Inner results are returned unchanged, since the recursive call has already
                    // mapped them.
                    if (innerYield != 0)
                    {
                        if (innerEnumerator.MoveNext())
                        {
                            current = innerEnumerator.Current;
                            state = innerYield;
                            finished = true;
                            return true;
                        }

                        // An exhausted inner walk gets the cleanup for its kind, and the loop then
                        // takes the next outer item.
                        if (innerYield == 1)
                        {
                            FinallyInner();
                        }
                        else
                        {
                            FinallyInner2();
                        }

                        innerEnumerator = null;
                        innerYield = 0;
                        continue;
                    }

                    // When source ends, the outer enumerator is finished and the sequence ends.
                    if (!outerEnumerator.MoveNext())
                    {
                        FinallyOuter();
                        outerEnumerator = null;
                        finished = true;
                        return false;
                    }

                    ElementNode item = outerEnumerator.Current;
                    bji kind = item.ebc();
                    ElementNode copy;
                    // The switch works on kind minus 10, so case 0 is kind 10 and case 6 is kind
                    // 16. Kinds below 10 or above 16 reach default and are dropped.
                    switch ((int)kind - 10)
                    {
                        case 0:
                            {
                                innerEnumerator = walker.EnumerateItems((IEnumerable<ElementNode>)((dfn)item).afpb(), flag).GetEnumerator();
                                state = -5;
                                innerYield = 2;
                                continue;
                            }

                        case 1:
                            {
                                innerEnumerator = walker.EnumerateItems((IEnumerable<ElementNode>)((bys)item).aejy(), flag).GetEnumerator();
                                state = -4;
                                innerYield = 1;
                                continue;
                            }

                        case 3:
                            {
                                // With flag false and naa() equal to (alm)3 the item goes through
                                // prn(true). Otherwise a bmd made from walker.jxs() and ' '
                                // replaces it.
                                if (!flag && ((axp)item).naa() == (alm)3)
                                {
                                    copy = item.prn(true);
                                }
                                else
                                {
                                    copy = new bmd(walker.jxs(), ' ');
                                }

                                break;
                            }

                        case 2:
                        case 4:
                        case 5:
                        case 6:
                            {
                                copy = item.prn(true);
                                break;
                            }

                        default:
                            {
                                continue;
                            }
                    }

                    // When the source item has a nab() value, lai() is called on the result's
                    // nab() before it takes format.qmv().
                    boy format = item.nab();
                    if (format != null)
                    {
                        boy target = copy.nab();
                        target.lai();
                        target.qmv(format.qmv());
                    }

                    // Source [kind 12, kind 10 holding one kind-14 child, kind 7] yields the first
                    // item's prn(true) result, then the child's result through recursion, and
                    // skips the last.
                    current = copy;
                    state = 3;
                    finished = true;
                    return true;
                }
            }
            finally
            {
                if (!finished)
                {
                    ((System.IDisposable)this).Dispose();
                }
            }
        }
    }
}
