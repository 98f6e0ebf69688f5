/*
 * Keeps one piece of option text per item, either in the item's own one-element Opt array or at
 * the item's position in an Opt array found further up its dictionary chain. FindIndex supplies
 * that position from the Kids array of the node returned by GetFirstChild, and every reader and
 * writer branches on whether it is -1. ReadText and SetTitle read and write the text.
 * InitializeFromChildren pulls a shared entry into the item's own array, and TransferKeysTo pushes
 * it back to the shared array. CopyFrom carries Value, DefaultValue and the text over to another
 * item.
 */
using System;
using System.Linq;

internal abstract class ArrayValueNode : IStyleItem
{
    #region Constructors and Destructors

    private protected ArrayValueNode(PdfDictionary dictionary, string name)
        : base((dictionary))
    {
        // Binds Layer to this node under name; GetLayer returns this binding.
        this.Layer = new ValueBinding(this, name);
    }

    #endregion

    #region Public Methods and Operators

    public ValueBinding GetLayer()
    {
        return (ValueBinding)(this.Layer);
    }

    /// <summary>
    /// GetFlag and SetHidden both go through the locked state.
    /// </summary>
    public bool GetFlag()
    {
        return this.IsLocked();
    }

    public void SetHidden(bool value)
    {
        this.SetLocked(value);
    }

    /// <summary>
    /// Reads bit 2 of the flags, the same bit SetHidden2 writes.
    /// </summary>
    public bool ClearOwnArray()
    {
        return base.HasFlag(2);
    }

    public void SetHidden2(bool value)
    {
        this.SetFlag(value, 2);
    }

    /// <summary>
    /// GetText and ValidateName share the secondary value: ValidateName stores value as is, and
    /// GetText reads it back.
    /// </summary>
    public string GetText()
    {
        return (string)this.ReadSecondaryValue();
    }

    public void ValidateName(string value)
    {
        this.WriteSecondaryValue((object)value);
    }

    /// <summary>
    /// Returns null when GetFirstChild yields nothing and -1 when that node has no Kids array.
    /// Otherwise it returns this dictionary's position in Kids as reported by IndexOf. Callers fold
    /// null into -1 with GetValueOrDefault.
    /// </summary>
    private protected System.Nullable<int> FindIndex()
    {
        var parent = this.GetFirstChild();

        if (parent == null)
        {
            return null;
        }

        if (!(DictionaryAccess.GetIndirectValue(parent, PdfName.Kids, true, new[] { ObjectKind.Array }) is PdfArray kids))
        {
            return -1;
        }

        return kids.IndexOf(((ChangeTracker)this.Dictionary).GetData());
    }

    private protected string ReadText()
    {
        // An own Opt array wins even when its first element is not a string. In that case the
        // result is null and the shared array is not consulted.
        if (DictionaryAccess.GetIndirectValue(this.Dictionary, PdfName.Opt, true, new[] { ObjectKind.Array }) is PdfArray ownOptions)
        {
            return (ArrayAccess.GetIndirectValue(ownOptions, 0, true, new[] { ObjectKind.String }) is PdfString text) ? text.ToString() : null;
        }

        // Example: an item at position 2 in Kids whose first Opt found along the chain is [a, b,
        // c] reads c.
        var index = this.FindIndex().GetValueOrDefault(-1);

        if (index > -1)
        {
            var inherited = DictionaryAccess.EnumerateChain(Dictionary, false).Select<PdfDictionary, PdfObject>((PdfDictionary node) => { return DictionaryAccess.GetIndirectValue(node, PdfName.Opt, true, new[] { ObjectKind.Array }); });
            var arrays = inherited.OfType<PdfArray>();
            var first = arrays.FirstOrDefault();

            if (first is PdfArray parentOptions && ArrayAccess.GetIndirectValue(parentOptions, index, true, new[] { ObjectKind.String }) is PdfString inheritedText)
            {
                return inheritedText.ToString();
            }
        }

        return null;
    }

    private protected void SetTitle(string value)
    {
        // Rejects null and empty text. With a position, the text goes into the shared array and
        // any own Opt is dropped; without one, it becomes the item's own one-element Opt.
        if (string.IsNullOrEmpty(value))
        {
            throw ExceptionFactory.InvalidArgumentFormatted(new object[] { ResourceStringDecoder.GetString(508172735) });
        }

        var index = this.FindIndex().GetValueOrDefault(-1);

        if (index > -1)
        {
            var inherited = DictionaryAccess.EnumerateChain(Dictionary, false).Select<PdfDictionary, PdfObject>((PdfDictionary node) => { return DictionaryAccess.GetIndirectValue(node, PdfName.Opt, true, new[] { ObjectKind.Array }); });
            var arrays = inherited.OfType<PdfArray>();
            var options = arrays.FirstOrDefault();

            // With no shared array yet, one is created on the node returned by GetFirstChild.
            if (options == null)
            {
                options = PdfArray.Create();

                this.GetFirstChild()[PdfName.Opt] = options;
            }

            this.Dictionary.Remove(PdfName.Opt);

            // Pads the shared array with placeholders until position index exists; at index 3 with
            // one entry, three are appended and the last is then overwritten. The counter restarts
            // at 1 for each placeholder and rises until the formatted text matches no entry
            // already present.
            while (index >= options.Count)
            {
                PdfString placeholder;
                var counter = 0;

                do
                {
                    placeholder = PdfString.FromText(string.Format(ResourceStringDecoder.GetString(508164916), ++counter));
                }
                while (options.Any<PdfObject>(existing => placeholder.Equals(existing)));

                options.Add(placeholder);
            }

            options[index] = PdfString.FromText(value);
        }
        else
        {
            this.Dictionary[PdfName.Opt] = PdfArray.FromItems(new[] { PdfString.FromText(value) });
        }
    }

    #endregion

    #region Methods

    internal override void InitializeFromChildren()
    {
        // Acts only when the item has no own Opt and has a position. The entry at that position is
        // cut out of the shared array, shortening it by one, and kept as the item's own
        // one-element Opt only when it is a string.
        if (!this.Dictionary.ContainsKey((PdfName.Opt)))
        {
            var index = this.FindIndex().GetValueOrDefault(-1);

            if (index > -1)
            {
                var inherited = DictionaryAccess.EnumerateChain(Dictionary, false).Select<PdfDictionary, PdfObject>((PdfDictionary node) => { return DictionaryAccess.GetIndirectValue(node, PdfName.Opt, true, new[] { ObjectKind.Array }); });
                var options = inherited.OfType<PdfArray>().FirstOrDefault();

                if (options != null && index < options.Count)
                {
                    var entry = ArrayAccess.GetIndirectValue(options, index, true, new[] { ObjectKind.String });

                    options.RemoveAt(index);

                    if (entry is PdfString text)
                    {
                        this.Dictionary[PdfName.Opt] = PdfArray.FromItems(new[] { text });
                    }
                }
            }
        }

        base.InitializeFromChildren();
    }

    private protected override void TransferKeysTo(PdfDictionary target)
    {
        base.TransferKeysTo((target));

        // For an item with a position, the item gives up its own Opt and appends its text to the
        // end of the shared array rather than at its position. The shared array is created on
        // target when none is found. An item without string text appends a new unique placeholder
        // instead.
        if (this.FindIndex().GetValueOrDefault(-1) > -1)
        {
            PdfString value = null;

            if (DictionaryAccess.GetIndirectValue(this.Dictionary, PdfName.Opt, true, new[] { ObjectKind.Array }) is PdfArray ownOptions)
            {
                Dictionary.Remove(PdfName.Opt);

                value = ArrayAccess.GetIndirectValue(ownOptions, 0, true, new[] { ObjectKind.String }) as PdfString;
            }

            var inherited = DictionaryAccess.EnumerateChain(Dictionary, false).Select<PdfDictionary, PdfObject>((PdfDictionary node) => { return DictionaryAccess.GetIndirectValue(node, PdfName.Opt, true, new[] { ObjectKind.Array }); });
            var options = inherited.OfType<PdfArray>().FirstOrDefault();

            if (options == null)
            {
                options = PdfArray.Create();
                target[PdfName.Opt] = options;
            }

            if (value == null)
            {
                var counter = 0;

                do
                {
                    value = PdfString.FromText(string.Format(ResourceStringDecoder.GetString(508164916), ++counter));
                }
                while (options.Any<PdfObject>(existing => value.Equals(existing)));
            }

            options.Add(value);
        }
    }

    private protected override void CopyFrom(Element3 source)
    {
        base.CopyFrom((source));

        // Takes the first Value and DefaultValue found along the source's chain. Each is copied
        // into this item's document when it is a ChangeTracker and stored as is otherwise.
        var document = ((ChangeTracker)Dictionary).EnsureWritable();

        var values = DictionaryAccess.EnumerateChain(NodeExtensions.ToKa((ObjectBase)source), true).Select<PdfDictionary, PdfObject>((PdfDictionary node) => { return DictionaryAccess.GetIndirectValue(node, PdfName.Value, true, System.Array.Empty<ObjectKind>()); });
        var value = values.OfType<PdfObject>().FirstOrDefault();

        if (value != null)
        {
            NodeExtensions.ToKa((ObjectBase)this)[PdfName.Value] = (value) is ChangeTracker ? ScopeExtensions.ApplyScope((ChangeTracker)value, document).CopyWithFlag(false) : value;
        }

        var defaults = DictionaryAccess.EnumerateChain(NodeExtensions.ToKa((ObjectBase)source), true).Select<PdfDictionary, PdfObject>((PdfDictionary node) => { return DictionaryAccess.GetIndirectValue(node, PdfName.DefaultValue, true, System.Array.Empty<ObjectKind>()); });
        var defaultValue = defaults.OfType<PdfObject>().FirstOrDefault();

        if (defaultValue != null)
        {
            NodeExtensions.ToKa((ObjectBase)this)[PdfName.DefaultValue] = (defaultValue) is ChangeTracker ? ScopeExtensions.ApplyScope((ChangeTracker)defaultValue, document).CopyWithFlag(false) : defaultValue;
        }

        // The source's own Opt array is copied whole. Failing that, the string at the source's
        // position in its shared array becomes this item's own one-element Opt. The cast requires
        // the source to be an ArrayValueNode.
        if (DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa((ObjectBase)source), PdfName.Opt, true, new[] { ObjectKind.Array }) is PdfArray sourceOptions)
        {
            Dictionary[PdfName.Opt] = ScopeExtensions.ApplyScope((ChangeTracker)sourceOptions, document).CopyWithFlag(false);
        }
        else if (((ArrayValueNode)source).FindIndex().GetValueOrDefault(-1) is int sourceIndex && sourceIndex > -1)
        {
            var inherited = DictionaryAccess.EnumerateChain(NodeExtensions.ToKa((ObjectBase)source), false).Select<PdfDictionary, PdfObject>((PdfDictionary node) => { return DictionaryAccess.GetIndirectValue(node, PdfName.Opt, true, new[] { ObjectKind.Array }); });

            if (inherited.OfType<PdfArray>().FirstOrDefault() is PdfArray parentOptions && sourceIndex < parentOptions.Count && ArrayAccess.GetIndirectValue(parentOptions, sourceIndex, true, new[] { ObjectKind.String }) is PdfString text)
            {
                this.Dictionary[PdfName.Opt] = PdfArray.FromItems(new[] { text });
            }
        }
    }
    #endregion
}
