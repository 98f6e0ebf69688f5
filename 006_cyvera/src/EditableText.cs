/// <summary>
/// A node holding editable character data.
/// </summary>
internal abstract class EditableText : NodeBase, ICharacterData, Container, Settings, INode, IChildNode, ISiblingElements
{
    /// <summary>
    /// Holds the character data; edits always store a new string in place of the old one.
    /// </summary>
    private string value;

    internal EditableText(ContainerHandle output, string defaultNamespacePrefix, NodeType nodeType) : this(output, defaultNamespacePrefix, nodeType, string.Empty)
    {
    }
    internal EditableText(ContainerHandle output, string defaultNamespacePrefix, NodeType nodeType, string value) : base(output, defaultNamespacePrefix, nodeType, ElementFlags.None)
    {
        this.value = value;
    }

    /// <summary>
    /// Walks the parent's children from last to first and returns the first IElement met after
    /// passing this node, which is the nearest element before it. Returns null when there is no
    /// parent or no such element.
    /// </summary>
    public IElement PreviousSibling()
    {
        NodeBase parent = this.GetParent();
        if (parent != null)
        {
            bool found = false;
            for (int i = parent.GetChildren().GetCount() - 1; i >= 0; i--)
            {
                if (parent.GetChildren()[i] == this)
                {
                    found = true;
                }
                else if (found && parent.GetChildren()[i] is IElement)
                {
                    return (IElement)parent.GetChildren()[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same search run forward: returns the first IElement after this node in child order, or null.
    /// </summary>
    public IElement NextSibling()
    {
        NodeBase parent = this.GetParent();
        if (parent != null)
        {
            int count = parent.GetChildren().GetCount();
            bool found = false;
            for (int i = 0; i < count; i++)
            {
                if (parent.GetChildren()[i] == this)
                {
                    found = true;
                }
                else if (found && parent.GetChildren()[i] is IElement)
                {
                    return (IElement)parent.GetChildren()[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Reading uses string indexing, so an out-of-range index throws. Writing ignores negative
    /// indexes. At or past the end it pads with spaces, so "ab" with index 4 and 'x' becomes "ab
    /// x"; otherwise it swaps one character. The setter assigns the field directly, so unlike
    /// ReplaceData it records no mutation and moves no ranges.
    /// </summary>
    internal char this[int index]
    {
        get
        {
            return value[index];
        }
        set
        {
            if (index >= 0)
            {
                if (index >= this.GetLength())
                {
                    this.value = string.Concat(this.value.PadRight(index), value.ToString());
                }
                else
                {
                    char[] chars = this.value.ToCharArray();
                    chars[index] = value;
                    this.value = new string(chars);
                }
            }
        }
    }

    public int GetLength()
    {
        return value.Length;
    }

    /// <summary>
    /// Node value and text content are the same string, and both setters route through SetText and
    /// therefore ReplaceData.
    /// </summary>
    public sealed override string GetNodeValue()
    {
        return GetText();
    }

    public sealed override void SetNodeValue(string value)
    {
        SetText(value);
    }

    public sealed override string GetTextContent()
    {
        return GetText();
    }

    public sealed override void SetTextContent(string value)
    {
        SetText(value);
    }

    /// <summary>
    ///		Gets the string of the node.
    /// </summary>
    public string GetText()
    {
        return value;
    }

    /// <summary>
    ///		Sets the string of the node.
    /// </summary>
    public void SetText(string value)
    {
        // Replacing the whole span from 0 makes a full overwrite go through the same mutation and
        // range updates as any other edit.
        ReplaceData(0, GetLength(), value);
    }

    /// <summary>
    /// A start past the end throws IndexSize, and a start equal to the length gives an empty
    /// string. A length that runs over the end is clipped, so "hello" with (3, 10) gives "lo".
    /// </summary>
    public string SubstringData(int startIndex, int length)
    {
        int arrLen = value.Length;
        if (startIndex > arrLen)
        {
            throw new DomException(DomError.IndexSize);
        }
        if (startIndex + length > arrLen)
        {
            return value.Substring(startIndex);
        }
        else
        {
            return value.Substring(startIndex, length);
        }
    }

    /// <summary>
    ///		Appends the string to the end of node value.
    /// </summary>
    public void AppendData(string value)
    {
        ReplaceData(this.value.Length, 0, value);
    }

    public void InsertData(int startIndex, string value)
    {
        ReplaceData(startIndex, 0, value);
    }

    public void RemoveText(int startIndex, int length)
    {
        ReplaceData(startIndex, length, string.Empty);
    }

    /// <summary>
    /// Validates the start, clips the length, splices the text and queues a mutation carrying the
    /// old text. It then adjusts live ranges whose start or end lies in this node.
    /// </summary>
    public void ReplaceData(int startIndex, int length, string newValue)
    {
        ContainerHandle handle = GetHandle();
        int arrLen = value.Length;
        if (startIndex > arrLen)
        {
            throw new DomException(DomError.IndexSize);
        }
        if (startIndex + length > arrLen)
        {
            length = arrLen - startIndex;
        }

        string oldValue = value;

        int nextStartIndex = startIndex + newValue.Length;
        // Inserts first, then removes the old span just after the new text. "hello" with (1, 3,
        // "EY") becomes "hEYello", and removing 3 characters at index 3 gives "hEYo".
        value = value.Insert(startIndex, newValue);
        if(length > 0)
        {
            value = value.Remove(nextStartIndex, length);
        }

        ComponentExtensions.UpdateStates(handle, TextMutation.Create(this, oldValue));

        // Boundaries inside the replaced span, above start and up to start + length, collapse to
        // start. This runs before the shift steps, so a collapsed offset equal to start fails
        // their tests whenever length is zero or more and is not shifted again.
        ComponentExtensions.ForEachWhere(
                    handle,
                    (ILiveRange range) => range.GetStartContainer() == this && range.GetStartOffset() > startIndex && !(range.GetStartOffset() > startIndex + length),
                    (ILiveRange range) => range.SetStart(this, startIndex));

        ComponentExtensions.ForEachWhere(
                    handle,
                    (ILiveRange range) => range.GetEndContainer() == this && range.GetEndOffset() > startIndex && !(range.GetEndOffset() > startIndex + length),
                    (ILiveRange range) => range.SetEnd(this, startIndex));

        // Boundaries after the span move by the net change: replacing 3 characters at index 1 with
        // 2 moves offset 5 to 4.
        ComponentExtensions.ForEachWhere(
                    handle,
                    (ILiveRange range) => range.GetStartContainer() == this && range.GetStartOffset() > startIndex + length,
                    (ILiveRange range) => range.SetStart(this, range.GetStartOffset() + newValue.Length - length));

        ComponentExtensions.ForEachWhere(
                    handle,
                    (ILiveRange range) => range.GetEndContainer() == this && range.GetEndOffset() > startIndex + length,
                    (ILiveRange range) => range.SetEnd(this, range.GetEndOffset() + newValue.Length - length));
    }

    /// <summary>
    /// Before, After, Replace and Remove delegate to ChildNodeOperations with this node as the
    /// reference point.
    /// </summary>
    public void Before(params Container[] nodes)
    {
        ChildNodeOperations.InsertBefore(this, nodes);
    }

    public void After(params Container[] nodes)
    {
        ChildNodeOperations.InsertAfter(this, nodes);
    }

    public void Replace(params Container[] nodes)
    {
        ChildNodeOperations.ReplaceWith(this, nodes);
    }

    public void Remove()
    {
        ChildNodeOperations.Remove(this);
    }
}
