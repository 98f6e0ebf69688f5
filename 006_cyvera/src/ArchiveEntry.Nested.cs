/*
 * Reads entries lazily from sourceUri and returns one ArchiveEntry per MoveNext call. The first
 * call creates a bxt reader and lower-cases the string from reader.snc(4, ASCII encoding name).
 * That string must equal bsb.rku(56471129); the call then reads an entry count and that many
 * offsets with snh. Each call positions the reader at the next offset and builds an entry, reading
 * its three sections unless skipData is set. The same reader is kept across calls, and
 * FinallyReader runs when the check fails, the count is not positive or the offsets run out.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

internal sealed partial class ArchiveEntry
{
    private sealed partial class ArchiveEntryEnumerator : System.Collections.IEnumerator, System.Collections.IEnumerable, System.IDisposable, System.Collections.Generic.IEnumerable<ArchiveEntry>, System.Collections.Generic.IEnumerator<ArchiveEntry>
    {
        /// <summary>
        /// Only stores the starting state and the creating thread's managed id; the reader and
        /// offsets are set up on the first MoveNext.
        /// </summary>
        [DebuggerHidden()]
        public ArchiveEntryEnumerator(int initialState)
        {
            state = initialState;
            threadId = Environment.CurrentManagedThreadId;
        }

        bool System.Collections.IEnumerator.MoveNext()
        {
            // Set just before each return. If an exception leaves the try block while it is still
            // false, the finally disposes the enumerator.
            bool finished = false;
            try
            {
                switch (state)
                {
                    case 0:
                        {
                            state = -1;
                            reader = new bxt(sourceUri, !skipData);
                            // The state becomes -3 only once the bxt reader has been constructed.
                            state = -3;
                            // A mismatch ends enumeration with no entries. Only the read string is
                            // lower-cased, not the value it is compared with.
                            if (!reader.snc(4, Encoding.ASCII.EncodingName).ToLower().Equals(bsb.rku(56471129)))
                            {
                                FinallyReader();
                                finished = true;
                                return false;
                            }

                            reader.snd(4);
                            entryCount = reader.snh();
                            // A count of zero or less yields no entries.
                            if (entryCount <= 0)
                            {
                                FinallyReader();
                                finished = true;
                                return false;
                            }

                            List<int> offsets = new List<int>();
                            // Collects exactly entryCount snh results in order, and entry i later
                            // uses offset i; a count of 3 gives an array of three offsets.
                            while (offsets.Count < entryCount)
                            {
                                offsets.Add(reader.snh());
                            }

                            entryOffsets = offsets.ToArray();

                            entryIndex = 0;
                            break;
                        }

                    case 1:
                        {
                            state = -3;
                            // Each resume moves to the next offset index. With 3 entries, calls 2
                            // and 3 reach indexes 1 and 2, and call 4 reaches 3 and ends.
                            entryIndex = entryIndex + 1;
                            break;
                        }

                    // Any state other than 0 and 1 ends enumeration at once.
                    default:
                        {
                            finished = true;
                            return false;
                        }
                }

                if (entryIndex < entryCount)
                {
                    reader.snc(entryOffsets[entryIndex]);
                    string name;
                    // A null or empty namePrefix gives unnamed entries; otherwise the index is
                    // appended, so prefix "e" gives "e0", "e1" and so on.
                    if (string.IsNullOrEmpty(namePrefix))
                    {
                        name = null;
                    }
                    else
                    {
                        name = string.Concat(namePrefix, entryIndex.ToString());
                    }

                    ArchiveEntry entry = new ArchiveEntry(reader, name);
                    // Every entry gets its own Uri, its offset and the shared settings, whether or
                    // not skipData is set.
                    entry.sourceLocation = new Uri(sourceUri);
                    entry.entryOffset = entryOffsets[entryIndex];
                    entry.settings = settings;
                    // With skipData set, the reader was created with false and no sections are
                    // read here, so isLoaded is not set by this method.
                    if (!skipData)
                    {
                        reader.snc(entryOffsets[entryIndex]);
                        entry.ReadFirstSection(reader);
                        entry.ReadSecondSection(reader);
                        entry.ReadThirdSection(reader);
                        entry.isLoaded = true;
                    }

                    current = entry;
                    // State 1 sends the next MoveNext through the increment branch.
                    state = 1;
                    finished = true;
                    return true;
                }

                // Past the last index the offsets are dropped and the reader is finished.
                entryOffsets = null;
                FinallyReader();
                finished = true;
                return false;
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
