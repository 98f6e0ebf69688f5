/*
 * Lazy enumerators over the relatives of a TreeNode2. Each one follows one link repeatedly from
 * owner until the link returns null. State 0 picks the first node, which is owner itself when
 * includeSelf is set, and state 1 follows the link from the last node returned. State -1 is stored
 * before each step, so a link getter that throws leaves the enumerator returning false afterwards.
 * SiblingEnumerator alone returns owner as a separate step and uses state 2 for later siblings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal abstract partial class TreeNode2
{
    private sealed partial class SiblingEnumerator : System.Collections.IEnumerator, System.Collections.IEnumerable, System.IDisposable, System.Collections.Generic.IEnumerable<TreeNode2>, System.Collections.Generic.IEnumerator<TreeNode2>
    {
        /// <summary>
        /// Records only the starting state and the creating thread's managed id; owner and
        /// includeSelf are read in MoveNext.
        /// </summary>
        [DebuggerHidden()]
        public SiblingEnumerator(int initialState)
        {
            state = initialState;
            threadId = Environment.CurrentManagedThreadId;
        }

        /// <summary>
        /// Yields owner first when includeSelf is set, then owner.NextSibling and each NextSibling
        /// after it.
        /// </summary>
        bool System.Collections.IEnumerator.MoveNext()
        {
            int currentState = state;
            TreeNode2 source = owner;
            switch (currentState)
            {
                case 0:
                    {
                        state = -1;
                        if (includeSelf)
                        {
                            // State 1 records that owner was just returned, so the next call
                            // starts from owner.NextSibling; node is still unset at this point.
                            current = source;
                            state = 1;
                            return true;
                        }

                        // Without includeSelf the first result is owner.NextSibling, so a last
                        // child yields nothing.
                        node = source.NextSibling;
                        break;
                    }

                case 1:
                    {
                        state = -1;
                        node = source.NextSibling;
                        break;
                    }

                case 2:
                    {
                        state = -1;
                        // Continues from the last sibling returned. For siblings A, B and C with
                        // owner A and includeSelf false, the calls yield B, then C, then false.
                        node = node.NextSibling;
                        break;
                    }

                default:
                    {
                        return false;
                    }
            }

            // A null link ends the sequence and leaves state -1, so later calls also return false.
            if (node != null)
            {
                current = node;
                state = 2;
                return true;
            }

            return false;
        }
    }

    private sealed partial class AncestorEnumerator : System.Collections.IEnumerator, System.Collections.IEnumerable, System.IDisposable, System.Collections.Generic.IEnumerable<TreeNode2>, System.Collections.Generic.IEnumerator<TreeNode2>
    {
        [DebuggerHidden()]
        public AncestorEnumerator(int initialState)
        {
            state = initialState;
            threadId = Environment.CurrentManagedThreadId;
        }

        /// <summary>
        /// Walks GetParent() upward, nearest ancestor first, until it returns null.
        /// </summary>
        bool System.Collections.IEnumerator.MoveNext()
        {
            int currentState = state;
            TreeNode2 source = owner;
            switch (currentState)
            {
                case 0:
                    {
                        state = -1;
                        node = includeSelf ? source : source.GetParent();
                        break;
                    }

                case 1:
                    {
                        // node holds the last node returned, so each resume follows exactly one
                        // more link from it.
                        state = -1;
                        node = node.GetParent();
                        break;
                    }

                default:
                    {
                        return false;
                    }
            }

            if (node != null)
            {
                current = node;
                state = 1;
                return true;
            }

            return false;
        }
    }

    private sealed partial class PreviousSiblingEnumerator : System.Collections.IEnumerator, System.Collections.IEnumerable, System.IDisposable, System.Collections.Generic.IEnumerable<TreeNode2>, System.Collections.Generic.IEnumerator<TreeNode2>
    {
        [DebuggerHidden()]
        public PreviousSiblingEnumerator(int initialState)
        {
            state = initialState;
            threadId = Environment.CurrentManagedThreadId;
        }

        /// <summary>
        /// Follows GetPrevious() from owner, not PreviousSibling; with includeSelf the first result
        /// is owner.
        /// </summary>
        bool System.Collections.IEnumerator.MoveNext()
        {
            int currentState = state;
            TreeNode2 source = owner;
            switch (currentState)
            {
                case 0:
                    {
                        state = -1;
                        node = includeSelf ? source : source.GetPrevious();
                        break;
                    }

                case 1:
                    {
                        state = -1;
                        node = node.GetPrevious();
                        break;
                    }

                default:
                    {
                        return false;
                    }
            }

            if (node != null)
            {
                current = node;
                state = 1;
                return true;
            }

            return false;
        }
    }

    private sealed partial class ChildEnumerator : System.Collections.IEnumerator, System.Collections.IEnumerable, System.IDisposable, System.Collections.Generic.IEnumerable<TreeNode2>, System.Collections.Generic.IEnumerator<TreeNode2>
    {
        [DebuggerHidden()]
        public ChildEnumerator(int initialState)
        {
            state = initialState;
            threadId = Environment.CurrentManagedThreadId;
        }

        /// <summary>
        /// Follows FirstChild repeatedly, one node per level and never the siblings of those nodes.
        /// For root, first child A and A's first child A1, it yields A then A1.
        /// </summary>
        bool System.Collections.IEnumerator.MoveNext()
        {
            int currentState = state;
            TreeNode2 source = owner;
            switch (currentState)
            {
                case 0:
                    {
                        state = -1;
                        node = includeSelf ? source : source.FirstChild;
                        break;
                    }

                case 1:
                    {
                        state = -1;
                        node = node.FirstChild;
                        break;
                    }

                default:
                    {
                        return false;
                    }
            }

            if (node != null)
            {
                current = node;
                state = 1;
                return true;
            }

            return false;
        }
    }

    private sealed partial class NextSiblingEnumerator : System.Collections.IEnumerator, System.Collections.IEnumerable, System.IDisposable, System.Collections.Generic.IEnumerable<TreeNode2>, System.Collections.Generic.IEnumerator<TreeNode2>
    {
        [DebuggerHidden()]
        public NextSiblingEnumerator(int initialState)
        {
            state = initialState;
            threadId = Environment.CurrentManagedThreadId;
        }

        /// <summary>
        /// Steps through PreviousSibling links from owner, nearest first. With siblings A, B and
        /// owner C, it yields B then A.
        /// </summary>
        bool System.Collections.IEnumerator.MoveNext()
        {
            int currentState = state;
            TreeNode2 source = owner;
            switch (currentState)
            {
                case 0:
                    {
                        state = -1;
                        node = includeSelf ? source : source.PreviousSibling;
                        break;
                    }

                case 1:
                    {
                        state = -1;
                        node = node.PreviousSibling;
                        break;
                    }

                default:
                    {
                        return false;
                    }
            }

            if (node != null)
            {
                current = node;
                state = 1;
                return true;
            }

            return false;
        }
    }

    private sealed partial class OwnerChainEnumerator : System.Collections.IEnumerator, System.Collections.IEnumerable, System.IDisposable, System.Collections.Generic.IEnumerable<TreeNode2>, System.Collections.Generic.IEnumerator<TreeNode2>
    {
        [DebuggerHidden()]
        public OwnerChainEnumerator(int initialState)
        {
            state = initialState;
            threadId = Environment.CurrentManagedThreadId;
        }

        /// <summary>
        /// Follows GetOwnerNode() upward from owner until it returns null.
        /// </summary>
        bool System.Collections.IEnumerator.MoveNext()
        {
            int currentState = state;
            TreeNode2 source = owner;
            switch (currentState)
            {
                case 0:
                    {
                        state = -1;
                        node = includeSelf ? source : source.GetOwnerNode();
                        break;
                    }

                case 1:
                    {
                        state = -1;
                        node = node.GetOwnerNode();
                        break;
                    }

                default:
                    {
                        return false;
                    }
            }

            if (node != null)
            {
                current = node;
                state = 1;
                return true;
            }

            return false;
        }
    }

    private sealed partial class DescendantEnumerator : System.Collections.IEnumerator, System.Collections.IEnumerable, System.IDisposable, System.Collections.Generic.IEnumerable<TreeNode2>, System.Collections.Generic.IEnumerator<TreeNode2>
    {
        [DebuggerHidden()]
        public DescendantEnumerator(int initialState)
        {
            state = initialState;
            threadId = Environment.CurrentManagedThreadId;
        }

        /// <summary>
        /// Each step calls GetNextDescendant() on the last node returned, so the order and the
        /// stopping point come from that method; the walk ends at its first null.
        /// </summary>
        bool System.Collections.IEnumerator.MoveNext()
        {
            int currentState = state;
            TreeNode2 source = owner;
            switch (currentState)
            {
                case 0:
                    {
                        state = -1;
                        node = includeSelf ? source : source.GetNextDescendant();
                        break;
                    }

                case 1:
                    {
                        state = -1;
                        node = node.GetNextDescendant();
                        break;
                    }

                default:
                    {
                        return false;
                    }
            }

            if (node != null)
            {
                current = node;
                state = 1;
                return true;
            }

            return false;
        }
    }
}
