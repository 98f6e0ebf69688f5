/*
 * Describes one media query: an optional media type, an inverse flag, an exclusive flag, and a
 * list of feature conditions. WriteCss writes the keyword first, then the type, then the features
 * with a separator between them, and FeaturesText joins the features with that same separator.
 * Equals compares the flags, the type and the feature count first. It then requires each of the
 * other query's features to match one of these, so order does not matter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal sealed class ModifiedTypeName : wn, ICssNode
{
    readonly System.Collections.Generic.List<ComparisonKind> features;

    readonly string type;

    readonly bool isInverse;

    readonly bool isExclusive;

    public ModifiedTypeName(string type, bool isExclusive, bool isInverse) : this(type, isExclusive, isInverse, System.Linq.Enumerable.Empty<ComparisonKind>())
    {
    }

    public ModifiedTypeName(string type, bool isExclusive, bool isInverse, System.Collections.Generic.IEnumerable<ComparisonKind> features)
    {
        // The features are copied into a new list, so later changes to the sequence passed in do
        // not reach this instance.
        this.features = new System.Collections.Generic.List<ComparisonKind>(features);
        this.type = type;
        this.isExclusive = isExclusive;
        this.isInverse = isInverse;
    }

    public System.Collections.Generic.IEnumerable<ComparisonKind> Features
    {
        get { return features; }
    }

    public string Type
    {
        get { return type; }
    }

    public bool IsInverse
    {
        get { return this.isInverse; }
    }

    public bool IsExclusive
    {
        get { return this.isExclusive; }
    }

    public string FeaturesText
    {
        get { return string.Join(ResourceStringDecoder.GetString(508184669), System.Linq.Enumerable.Select(Features, p0 => SerializationExtensions.ToText((ICssNode)p0))); }
    }

    /// <summary>
    /// Determines whether the specified object is the same as the current object.
    /// </summary>
    /// <param name="obj">The object to compare with.</param>
    public override bool Equals(object obj)
    {
        ModifiedTypeName other = obj as ModifiedTypeName;
        if (other == null || other.IsInverse != IsInverse || other.IsExclusive != IsExclusive || !IntConverter.Z(other.Type, Type) || System.Linq.Enumerable.Count(other.Features) != System.Linq.Enumerable.Count(Features)) {
            return false;
        }

        bool result = true;
        using (System.Collections.Generic.IEnumerator<ComparisonKind> enumerator = other.Features.GetEnumerator()) {
            while (enumerator.MoveNext()) {
                ComparisonKind current = enumerator.Current;
                // Features are compared by both axFgZ() and axFgu() through IntConverter.Z, so [a,
                // b] equals [b, a].
                if (System.Linq.Enumerable.Count(Features, n0 => IntConverter.Z(n0.axFgZ(), current.axFgZ()) && IntConverter.Z(n0.axFgu(), current.axFgu())) != System.Linq.Enumerable.Count(other.Features, n0 => IntConverter.Z(n0.axFgZ(), current.axFgZ()) && IntConverter.Z(n0.axFgu(), current.axFgu()))) {
                    result = false;
                    break;
                }
            }
        }

        return result;
    }

    public override int GetHashCode()
    {
        return (isInverse ? 1 : 0) ^ (isExclusive ? 2 : 0) ^ (features.Count << 2);
    }

    /// <summary>
    /// Writes the CSS text to the text writer.
    /// </summary>
    /// <param name="output">The target output.</param>
    /// <param name="joiner">The text joiner.</param>
    public void WriteCss(System.IO.TextWriter output, ITextJoiner joiner)
    {
        int start = 0;
        bool hasType = !string.IsNullOrEmpty(type);
        bool hasFeatures = features.Count > 0;
        if (this.isInverse || this.isExclusive) {
            // When both flags are set, inverse wins and only Keyword.ng is written. The space
            // after the keyword appears only when a type or a feature follows.
            output.Write(this.isInverse ? Keyword.ng : Keyword.gg);
            if (hasType | hasFeatures) {
                output.Write(' ');
            }
        }
        if (hasType) {
            output.Write(type);
        } else if (hasFeatures) {
            // Without a type, the first feature is written bare and the loop starts at 1, so
            // features a and b give "a, separator, b". With a type, the output is "type,
            // separator, a, separator, b".
            start = 1;
            features[0].WriteCss(output, joiner);
        }

        for (int i = start; i < features.Count; i++) {
            output.Write(ResourceStringDecoder.GetString(508184669));
            features[i].WriteCss(output, joiner);
        }
    }
}
