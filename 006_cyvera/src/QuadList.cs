/*
 * Holds one to four values for the sides of a box and expands them in the CSS shorthand way. One
 * value serves all sides; two give top/bottom and right/left; three add a separate bottom; four
 * set each side. The indexer, Count and enumeration always present four sides. GetLabel shortens
 * the text again by dropping trailing values that repeat their counterparts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal class QuadList<T> : NodeBase2, INamed, IEnumerable<INamed>, IEnumerable where T : INamed {
    private readonly T[] values;

    public QuadList(T[] values = null) {
        // A null array becomes empty, and then every side is default(T).
        this.values = values ?? Array.Empty<T>();
    }

    public INamed this[int index] {
        get {
            switch (index) {
            case 0:
                return Top();
            case 1:
                return Right();
            case 2:
                return Bottom();
            case 3:
                return Left();
            default:
                // Indices outside 0 to 3 throw, however many values are stored.
                throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508173452));
            }
        }
    }

    /// <summary>
    /// Labels a b a b shorten to a b. The fourth equals the second, leaving a b a; then the third
    /// equals the first, leaving a b; the second differs, so two remain. Lists longer than four are
    /// joined in full.
    /// </summary>
    public string GetLabel() {
        int count = values.Length;
        string[] labels = new string[count];
        for (int i = 0; i < count; i++) {
            labels[i] = values[i].GetLabel();
        }

        // Each step runs only after the previous one has applied, so a a a b keeps all four
        // values, because its last label differs from the second.
        if (count == 4 && IntConverter.AreEqual(labels[3], labels[1])) {
            count = 3;
            labels = new string[] {
                labels[0],
                labels[1],
                labels[2]
            };
        }

        if (count == 3 && IntConverter.AreEqual(labels[2], labels[0])) {
            count = 2;
            labels = new string[] {
                labels[0],
                labels[1]
            };
        }

        if (count == 2 && IntConverter.AreEqual(labels[1], labels[0])) {
            count = 1;
            labels = new string[] {
                labels[0]
            };
        }

        return string.Join(ResourceStringDecoder.GetString(508186923), labels);
    }

    public T Top() {
        if (values.Length == 0) {
            return default(T);
        }

        return values[0];
    }

    public T Right() {
        if (values.Length <= 1) {
            return Top();
        }

        return values[1];
    }

    public T Bottom() {
        if (values.Length <= 2) {
            return Top();
        }

        return values[2];
    }

    /// <summary>
    /// Falls back to Right, not Top, so with two values left repeats right, and with three values
    /// left is the second value.
    /// </summary>
    public T Left() {
        if (values.Length <= 3) {
            return Right();
        }

        return values[3];
    }

    public int Count() {
        return 4;
    }

    IEnumerator<INamed> IEnumerable<INamed>.GetEnumerator() {
        yield return Top();
        yield return Right();
        yield return Bottom();
        yield return Left();
    }

    IEnumerator IEnumerable.GetEnumerator() {
        return ((IEnumerable<INamed>)this).GetEnumerator();
    }
}
