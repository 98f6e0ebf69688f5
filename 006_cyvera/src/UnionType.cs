/*
 * Holds a left and right operand, a member list copied into an array, and a flag, and renders them
 * as one combined label.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class UnionType : KeyBase, INamed
{
    readonly INamed left;

    readonly INamed right;

    readonly INamed[] members;

    readonly bool isUnion;

    public UnionType(INamed left, INamed right, IEnumerable<INamed> members, bool isUnion)
    {
        this.left = left;
        this.right = right;
        this.members = members.ToArray<INamed>();
        this.isUnion = isUnion;
    }

    public INamed Left()
    {
        return left;
    }

    public INamed Right()
    {
        return right;
    }

    public INamed[] Members()
    {
        return members;
    }

    public bool IsUnion()
    {
        return isUnion;
    }

    public string GetLabel()
    {
        string label;
        string leftLabel = left?.GetLabel();
        string rightLabel = right?.GetLabel();
        string keyword = Keyword.Union;
        string memberList = CollectionHelper.Join(this.members, ResourceStringDecoder.GetString(508186923));
        // The label is the Union keyword, plus Distinct when the flag is set, plus the joined
        // members when there are any. This label takes the left side's place when the left has no
        // label, and otherwise replaces the right. A labelled left therefore always drops the
        // right operand's own label.
        label = this.isUnion ? keyword + ResourceStringDecoder.GetString(508186923) + Keyword.Distinct : keyword;
        if (!string.IsNullOrEmpty(memberList))
        {
            label = label + ResourceStringDecoder.GetString(508186923) + memberList;
        }
        if (string.IsNullOrEmpty(leftLabel))
        {
            leftLabel = label;
        }
        else
        {
            rightLabel = label;
        }
        return leftLabel + ResourceStringDecoder.GetString(508184642) + rightLabel;
    }
}
