/// <summary>
/// Plain record of an integer value, a flag, parent and child links, start and end positions and
/// two payloads, with no behaviour of its own.
/// </summary>
internal partial class TreeNode2 {
    public int Value;

    public bool Flagged;

    public TreeNode2 Parent;

    public TreeNode2 Child;

    public NodePosition Start;

    public NodePosition End;

    public NodePayload Data;

    public NodePayload Extra;

    public TreeNode2() {
    }
}
